/*
 * Enables visual styles, then runs the Windows Forms message loop on the STA main thread with
 * Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace NGG_konwerter
{
    internal static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla programu.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
