using System.Collections.Generic;

namespace NGG_konwerter
{
    /// <summary>
    /// Groups of the contact list: each group's name kept under its Id, so that a contact's
    /// GroupId can be turned back into the group name.
    /// </summary>
    public class Grupy
    {
        private Dictionary<string, string> nazwy = new Dictionary<string, string>();
        public void AddGroup(string nazwa, string id)
        {
            nazwy[id] = nazwa;
        }
        public string GetGroupNameById(string id)
        {
            string nazwa;
            nazwy.TryGetValue(id, out nazwa);
            return nazwa;
        }
    }
}
