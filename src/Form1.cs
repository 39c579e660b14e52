/*
 * Converts a contact list read from an XML file into a semicolon-separated text export and shows
 * progress in a small window. The constructor builds the controls and starts Ruszamy on its own
 * STA thread once the form is shown. Ruszamy picks a profile folder by OS version and asks for a
 * number in a Komunikat dialog. If the resulting XML file is missing, it keeps asking for another
 * file until one exists or the user cancels. It then reads the groups into a Grupy object, walks
 * the contacts, and saves a header plus one record per contact. Each finished step appends a
 * status text and adds 20 to the bar through Invoke.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Threading;

namespace NGG_konwerter
{
    public class Form1 : Form
    {
        /// <summary>
        /// Set by CheckOs: 1 for OS version 5.1 or 5.2, 2 for 6.0, and 0 for any other version.
        /// </summary>
        public int system;
        /// <summary>
        /// Starts as the profile folder from CheckOs. It is then extended with the number and
        /// ContactList.xml, or replaced by a file chosen in the open dialog, and is the file the
        /// conversion reads.
        /// </summary>
        public string path = null;
        /// <summary>
        /// The thread running Ruszamy; it is created in the constructor and started from the Shown
        /// event.
        /// </summary>
        private System.Threading.Thread Job;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Disposes the designer container only on an explicit dispose and when it exists, then
        /// lets the base Form release the window and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Progress bar and labels...
        /// <summary>
        /// Builds two group boxes. The upper one holds the about text and the button that opens the
        /// about box; the lower one holds the progress bar and the status label that Ruszamy
        /// appends to. Layout is suspended while controls are added and resumed at the end, so
        /// positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.gb_postęp = new System.Windows.Forms.GroupBox();
            this.pb_postep = new System.Windows.Forms.ProgressBar();
            this.lb_Informacje = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.gb_postęp.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_postęp
            // 
            this.gb_postęp.AutoSize = true;
            this.gb_postęp.Controls.Add(this.pb_postep);
            this.gb_postęp.Controls.Add(this.lb_Informacje);
            this.gb_postęp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gb_postęp.Location = new System.Drawing.Point(12, 122);
            this.gb_postęp.Name = "gb_postęp";
            this.gb_postęp.Size = new System.Drawing.Size(460, 100);
            this.gb_postęp.TabIndex = 1;
            this.gb_postęp.TabStop = false;
            this.gb_postęp.Text = "Postęp pracy:";
            // 
            // pb_postep
            // 
            this.pb_postep.Location = new System.Drawing.Point(9, 25);
            this.pb_postep.Name = "pb_postep";
            this.pb_postep.Size = new System.Drawing.Size(445, 23);
            this.pb_postep.Step = 1;
            this.pb_postep.TabIndex = 1;
            // 
            // lb_Informacje
            // 
            this.lb_Informacje.AutoSize = true;
            this.lb_Informacje.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lb_Informacje.Location = new System.Drawing.Point(7, 51);
            this.lb_Informacje.Name = "lb_Informacje";
            this.lb_Informacje.Size = new System.Drawing.Size(35, 13);
            this.lb_Informacje.TabIndex = 0;
            this.lb_Informacje.Text = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 104);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "O programie:";
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.button1.Location = new System.Drawing.Point(349, 69);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(105, 29);
            this.button1.TabIndex = 1;
            this.button1.Text = "O programie...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(448, 44);
            this.label1.TabIndex = 0;
            this.label1.Text = "Program napisany przez Jana \"Jasiek\" Kowalskiego w celu konwersji kontaktów z " +
                "pliku *.xml Gadu Gadu wersji 8 do pliku *.txt Gadu Gadu wersji 7.x\r\nStrona programu" +
                " : www.przyklad.example";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(484, 234);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gb_postęp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NGG Konwerter ";
            this.gb_postęp.ResumeLayout(false);
            this.gb_postęp.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.GroupBox gb_postęp;
        private System.Windows.Forms.ProgressBar pb_postep;
        private System.Windows.Forms.Label lb_Informacje;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        #region Sprawdzanie systemu...
        public bool CheckOs(out int system, out string Path)
        {
            string CurrentUserName = System.Environment.UserName.ToString();
            Version OsVersion = System.Environment.OSVersion.Version;
            if (OsVersion.Major == 5 && (OsVersion.Minor == 1 || OsVersion.Minor == 2))
            {
                system = 1;
                Path = @"C:\Documents and Settings\" + CurrentUserName + @"\Dane aplikacji\Nowe Gadu-Gadu\";
                return true;
            }
            else if (OsVersion.Major == 6 && OsVersion.Minor == 0)
            {
                system = 2;
                Path = @"C:\Users\" + CurrentUserName + @"\AppData\Roaming\Nowe Gadu-Gadu\";
                return true;
            }
            else
            {
                system = 0;
                Path = string.Empty;
                return false;
            }
        }
        #endregion
        #region Form Code...
        /// <summary>
        /// Builds the form and prepares the conversion thread without starting it.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // Clears the designer's placeholder text, because every status message is appended to
            // whatever the label already holds.
            lb_Informacje.ResetText();
            // The conversion starts once the form is shown and its window handle exists, on its
            // own thread, so every control access from Ruszamy must go through Invoke.
            Job = new System.Threading.Thread(()=>Ruszamy());
            // Must be set before Start, since the apartment state cannot change once the thread
            // runs; the open and save file dialogs shown by Ruszamy need an STA thread.
            Job.SetApartmentState(System.Threading.ApartmentState.STA);
            // A background thread ends with the program when the main window is closed, even
            // while it waits in one of its dialogs, so it never reaches the disposed controls.
            Job.IsBackground = true;
            this.Shown += delegate { Job.Start(); };

        }
        /// <summary>
        /// Runs on the UI thread through Invoke and appends instead of replacing, so the label
        /// builds up a log of all steps.
        /// </summary>
        public void Zmien_tekst_informacji(string tekst)
        {
            this.lb_Informacje.Text += tekst;
        }
        /// <summary>
        /// Matches Zmien_tekst_informacji so the method can be passed to Control.Invoke from the
        /// worker thread.
        /// </summary>
        public delegate void ZmianaTekstuInformacji(string tekst);
        /// <summary>
        /// Adds to the current value rather than setting it: five steps of 20 take the bar from 0
        /// to its default maximum of 100, and a negative amount moves it back.
        /// </summary>
        public void ZmienWartoscPostepu(int value)
        {
            this.pb_postep.Value += value;
        }
        public delegate void ZmianaPostepuProgressBar(int value);
        #endregion
        #region Converter code...
        /// <summary>
        /// Runs the conversion in five reported steps: detect settings, get the number, locate the
        /// file, convert, and save. Dialogs are shown directly from this thread, while the label
        /// and bar are touched only through Invoke.
        /// </summary>
        public void Ruszamy()
        {
            lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { "1. Trwa wykrywanie ustawień programu..." });
            // CheckOs writes straight into the form's system and path fields; false skips to the
            // unsupported-system message at the end.
            if (CheckOs(out system,out path))
            {
                pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20});
                lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Wykonano.\n2. Trwa zbieranie informacji od użytkownika..." });
                Komunikat kom = new Komunikat();
                kom.ShowDialog();
                // The number typed into mtb_Numer_GG is read after ShowDialog returns, whatever
                // the result, and before the dialog is disposed; the expected file is <profile
                // folder><number>\ContactList.xml.
                path += kom.mtb_Numer_GG.Text.ToString() + @"\ContactList.xml";
                kom.Dispose();
                pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20 });
                lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Wykonano.\n3. Trwa konfigurowanie i przygotowanie do konwersji pliku kontaktów..." });
                // Repeats only after the file is missing and the user picks another one; every
                // other path leaves through break or the exit calls.
                while (true)//--> aby gdy wykryje że nie istnieje taki user jak był podany to pozwoli na dalszą pracę.
                {
                    if (File.Exists(path))
                    {
                        // CloseInput makes closing the reader also close the StreamReader.
                        // XPathDocument holds the whole file in memory, so the reader can be
                        // closed before navigating.
                        XmlReader reader = XmlReader.Create(new StreamReader(path), new XmlReaderSettings { CloseInput = true });
                        XPathDocument document = new XPathDocument(reader);
                        reader.Close();
                        XPathNavigator nav = document.CreateNavigator();
                        Grupy grupy = new Grupy();
                        string wynik = null;
                        string wynik2 = null;
                        string nazwa_grupy = null;
                        string id_grupy = null;
                        XPathNodeIterator iterator;
                        pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20 });
                        lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Wykonano.\n4. Trwa konwersja z *.XML do *.TXT..." });
                        {//dodoawanie grup, przechodzi przez cały plik kontaktów, w poszukiwaniu grup z elementów "Name" i "Id" po czym przypisuja odpowiednie dla grupy wartosci do nowo stworzonych obectów tej klasy.
                            wynik = "GG70ExportString,;";
                            // The union also matches every Id anywhere in the document, and
                            // results arrive in document order. An Id is kept until the next group
                            // Name pairs with it, and a Name with no Id before it is added with a
                            // null id.
                            iterator = nav.Select("/ContactBook/Groups/Group//Name | //Id");
                            while (iterator.MoveNext())
                            {
                                if (iterator.Current.LocalName.ToString() == "Name")
                                {
                                    nazwa_grupy = iterator.Current.Value.ToString();
                                    // The two built-in groups are registered for lookup but kept
                                    // out of the header list.
                                    if (iterator.Current.Value != "Ignorowani" && iterator.Current.Value != "Pozostałe")
                                        wynik += iterator.Current.Value.ToString() + ",;";
                                    grupy.AddGroup(nazwa_grupy, id_grupy);
                                    nazwa_grupy = null;
                                    // Cleared so the next group cannot reuse this Id.
                                    id_grupy = null;
                                }
                                else if (iterator.Current.LocalName.ToString() == "Id")
                                {
                                    id_grupy = iterator.Current.Value.ToString();
                                    continue;
                                }
                            }
                            // With groups Praca and Pozostałe the header becomes
                            // GG70ExportString,;Praca,;<Pozostałe>,; followed by \n\r.
                            wynik += "<Pozostałe>,;\n\r";
                            //dodawanie grup
                        }
                        // Only Guid is limited to contacts; the other names match anywhere, so
                        // each value is assigned to the contact whose Guid came before it in
                        // document order. A later element of the same name overwrites an earlier
                        // one, so with several GroupId elements the last one decides the group.
                        iterator = nav.Select("//ContactBook/Contacts/Contact//Guid | //HomePhone | //Email | //GGNumber |  //MobilePhone | //ShowName | //LastName | //FirstName  | //Groups//GroupId");
                        string Guid = null;
                        string Numergg = null;
                        string Login = null;
                        string Domowy = null;
                        string Komorka = null;
                        string Email = null;
                        string Imie = null;
                        string Nazwisko = null;
                        string Grupa = null;
                        // Adds the contact gathered so far to the records.
                        void DopiszKontakt()
                        {
                            // Guid is null until the first contact is seen, so the first call
                            // writes nothing and a file without contacts yields no records.
                            if (Guid != null)
                            {
                                if (Grupa != "Pozostałe" && Grupa != "Ignorowani")
                                {
                                    // Null fields concatenate as empty text. A contact with first
                                    // name I, last name N, show name S, number 123, group Praca
                                    // and nothing else gives I;N;;S;;Praca;123;;0;;0;;0; and \n\r.
                                    // A contact without a GroupId has a null Grupa and also takes
                                    // this branch, with an empty group column.
                                    wynik2 += Imie + @";" + Nazwisko + @";;" + Login + @";" + Komorka + @";" + Grupa + @";" + Numergg + @";" + Email + @";0;;0;;0;" + Domowy + "\n\r";
                                }
                                else if (Grupa == "Pozostałe")
                                {
                                    // Same layout as above, with the group column left empty.
                                    wynik2 += Imie + @";" + Nazwisko + @";;" + Login + @";" + Komorka + @";;" + Numergg + @";" + Email + @";0;;0;;0;" + Domowy + "\n\r";
                                }
                                else if (Grupa == "Ignorowani")
                                    wynik2 += @"i;;;;;;" + Numergg + "\n\r";
                            }
                        }
                        while (iterator.MoveNext())
                        {
                            if (iterator.Current.LocalName.ToString() == "Guid")
                            {
                                // A contact's fields are written when the next contact's Guid is
                                // seen, and the last contact's after the loop.
                                if (Guid != iterator.Current.Value.ToString())
                                {//--> jeśli GUID kontaktów się nie zgadzają 
                                    DopiszKontakt();
                                    Guid = iterator.Current.Value.ToString();
                                    // Every field is cleared, so a contact missing an element does
                                    // not inherit the previous contact's value.
                                    Numergg = null;
                                    Login = null;
                                    Domowy = null;
                                    Komorka = null;
                                    Email = null;
                                    Imie = null;
                                    Nazwisko = null;
                                    Grupa = null;
                                }//jeśli GUID kontaktów się nie zgadzaja <--
                            }
                            if (iterator.Current.LocalName.ToString() == "GGNumber")
                            {
                                Numergg = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "ShowName")
                            {
                                Login = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "MobilePhone")
                            {
                                Komorka = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "HomePhone")
                            {
                                Domowy = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "Email")
                            {
                                Email = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "FirstName")
                            {
                                Imie = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "LastName")
                            {
                                Nazwisko = iterator.Current.Value.ToString();
                            }
                            if (iterator.Current.LocalName.ToString() == "GroupId")
                            {
                                // The id is translated to a group name here, and DopiszKontakt
                                // compares that name against Pozostałe and Ignorowani.
                                Grupa = grupy.GetGroupNameById(iterator.Current.Value.ToString());
                            }

                        }
                        // Writes the last contact, which no following Guid would flush.
                        DopiszKontakt();
                        pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20 });
                        lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Wykonano.\n5. Zapis pliku..." });
                        SaveFileDialog dialog = new SaveFileDialog();
                        dialog.FileName = "Kontakty.txt";
                        dialog.Filter = "txt files (*.txt)|*.txt";
                        dialog.InitialDirectory = Environment.CurrentDirectory;
                        dialog.RestoreDirectory = true;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // Overwrites any existing file, since append is false, and writes the
                            // header and records together in windows-1250.
                            StreamWriter writer = new StreamWriter(dialog.FileName.ToString(), false, Encoding.GetEncoding("windows-1250"));
                            writer.Write(wynik + wynik2);
                            writer.Close();
                            wynik2 = null;
                            pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20 });
                            lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Wykonano.\n\n Zakończono prace...\n\nDziękuje za skorzystanie z mojego programu.\nJan 'Jasiek' Kowalski" });
                        }
                        else 
                        {
                            // A cancelled save still fills the bar to 100 and ends the work with
                            // nothing written.
                            pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20 });
                            lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Anulowano.\n\n Zakończono prace...\n\nDziękuje za skorzystanie z mojego programu.\nJan 'Jasiek' Kowalski" });
                        }
                        dialog.Dispose();
                        break;
                    }
                    else
                    {
                        MessageBox.Show("Podałeś błędny numer Gadu-Gadu - taki profil nie istnieje. Podaj ścieżke do pliku z archiwum.", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OpenFileDialog dialog = new OpenFileDialog();
                        dialog.Filter = "XML files (*.xml)|*.xml";
                        dialog.Multiselect = false;
                        dialog.RestoreDirectory = true;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // The chosen file replaces the whole path, and the loop checks it
                            // again from the top.
                            path = dialog.FileName.ToString();
                            continue;
                        }
                        else
                        {
                            pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { 20 });
                            lb_Informacje.Invoke(new ZmianaTekstuInformacji(Zmien_tekst_informacji), new object[] { " Anulowano.\n\n Zakończono prace, program za chwile sam się wyłączy.\n\nDziękuje za skorzystanie z mojego programu.\nJan 'Jasiek' Kowalski" });
                            // The bar is at 40 on entry and reaches 60 with the step above; this
                            // returns it to 0 before shutdown.
                            pb_postep.Invoke(new ZmianaPostepuProgressBar(ZmienWartoscPostepu), new object[] { -60 });
                            // Leaves three seconds to read the message before the application is
                            // asked to exit from this worker thread.
                            System.Threading.Thread.Sleep(3000);
                            Application.ExitThread();
                            Application.Exit();
                            break;
                        }
                    }
                }
            }
            else
            {
                // Reached when CheckOs returns false; the program is asked to exit once the
                // message box closes with OK.
                if (MessageBox.Show("Jeśli wyświetlił Ci się ten komunikat oznacza to, że masz inny system operacyjny niż Windows Xp lub Windows Vista.\nProgram zakończy swoje działąnie automatycznie po zaakceptowaniu komunikatu.", "Komunikat", MessageBoxButtons.OK, MessageBoxIcon.Error) ==  DialogResult.OK)
                {
                    Application.ExitThread();
                    Application.Exit();
                }
            }
        }
        #endregion
        /// <summary>
        /// Opens a new modeless about box on each click.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            AboutBox1 oProgramie = new AboutBox1();
            oProgramie.Show();
        }
    }
}
