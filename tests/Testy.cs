/*
 * Drives the whole program end to end: each test gets a fresh temporary current folder and starts
 * the program's entry point on its own STA thread. It then polls Application.OpenForms for the
 * form it expects and fills or clicks it through Control.Invoke on that form's thread. Dialogs
 * must be answered in the order the program opens them, because each wait looks for one visible
 * form by type name. Checks read the step label, the progress bar and the written files.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace NGG_konwerter.Tests
{
    /// <summary>
    /// Runs the program as a user does, under the Vista stand-in, in a temporary current folder,
    /// and answers its dialogs from the test thread.
    /// </summary>
    public class Testy : IDisposable
    {
        /// <summary>
        /// A random name under the temp folder, so that runs never share files; as the current
        /// folder, it is where the conversion test expects Kontakty.txt.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string poprzedni = Environment.CurrentDirectory;
        private static readonly string Profil = @"C:\Users\" + Environment.UserName + @"\AppData\Roaming\Nowe Gadu-Gadu\";

        public Testy()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // Mono's file dialogs open on the desktop folder and stop on an error where it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public void Dispose()
        {
            // Restores the previous current folder first, so the process is no longer inside the
            // folder that is then deleted with all its contents.
            Environment.CurrentDirectory = poprzedni;
            Directory.Delete(folder, true);
        }

        private static Thread Uruchom()
        {
            // Runs the program's entry point on a separate thread, which leaves the test thread
            // free to answer its modal dialogs; the apartment must be set to STA before Start for
            // the WinForms dialogs.
            Thread program = new Thread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null));
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            return program;
        }

        private static Form Czekaj(string typ)
        {
            // Polls up to 200 times at 100 ms, about 20 seconds; because the Sleep sits in the
            // increment, the first check happens at once.
            for (int i = 0; i < 200; i++, Thread.Sleep(100))
                try
                {
                    foreach (Form okno in Application.OpenForms)
                        if (okno.GetType().Name == typ && okno.Visible)
                            return okno;
                }
                catch (InvalidOperationException)
                {
                    // The program's threads opened or closed a form meanwhile.
                }
            throw new TimeoutException(typ);
        }

        private static T Wykonaj<T>(Control kontrolka, Func<T> akcja)
        {
            // Invoke runs the delegate on the thread that created the control and blocks until it
            // returns; the boxed result is cast back to T.
            return (T)kontrolka.Invoke(akcja);
        }

        /// <summary>Types the text, if any, into the number box or file name box, then accepts.</summary>
        private static void Kliknij(Form okno, string tekst = null)
        {
            Wykonaj(okno, () =>
            {
                // Only a MaskedTextBox or an editable drop-down combo receives the text; with no
                // text nothing is typed and only the accept button is pressed.
                foreach (Control pole in okno.Controls)
                    if (tekst != null && (pole is MaskedTextBox || (pole as ComboBox)?.DropDownStyle == ComboBoxStyle.DropDown))
                        pole.Text = tekst;
                // The cast throws unless the form's AcceptButton is set and is a Button.
                Nacisnij((Button)okno.AcceptButton);
                return 0;
            });
        }

        private static void Anuluj(Form okno)
        {
            // Relies on the form having a CancelButton that is a Button, otherwise the cast
            // throws.
            Wykonaj(okno, () => { Nacisnij((Button)okno.CancelButton); return 0; });
        }

        /// <summary>
        /// Focuses the button first, as a mouse click does, so that a text box's caret is gone
        /// before the dialog closes (Mono draws carets across threads unsafely).
        /// </summary>
        private static void Nacisnij(Button przycisk)
        {
            przycisk.Focus();
            przycisk.PerformClick();
        }

        /// <summary>Waits for the text to appear on the step label, then checks that it is there.</summary>
        private static void CzekajNaInformacje(Form1 okno, string tekst)
        {
            // Find with true also searches nested controls, and [0] throws if the label is
            // missing.
            Func<string> informacje = () => Wykonaj(okno, () => okno.Controls.Find("lb_Informacje", true)[0].Text);
            // Waits up to about 10 seconds, then asserts once more, so that a timeout fails with
            // the label's actual text.
            for (int i = 0; i < 100 && !informacje().Contains(tekst); i++)
                Thread.Sleep(100);
            Assert.Contains(tekst, informacje());
        }

        private static int Postep(Form1 okno)
        {
            return Wykonaj(okno, () => ((ProgressBar)okno.Controls.Find("pb_postep", true)[0]).Value);
        }

        [Fact]
        public void CheckOs_pod_Vista_daje_folder_profilu()
        {
            int system;
            string sciezka;
            // Form1 is created but never shown; the test expects true, the code 2 and the Profil
            // path.
            Assert.True(new Form1().CheckOs(out system, out sciezka));
            Assert.Equal(2, system);
            Assert.Equal(Profil, sciezka);
        }

        [Fact]
        public void Start_i_anulowanie_wyboru_pliku()
        {
            Thread program = Uruchom();
            Form1 okno = (Form1)Czekaj("Form1");
            // The placeholder icon from Form1.resx is blank, unlike the default one.
            Assert.Equal(0, Wykonaj(okno, () => okno.Icon.ToBitmap().GetPixel(8, 8).A));
            Form komunikat = Czekaj("Komunikat");
            // 20 is the bar's value while step 2 waits for the number.
            Assert.Equal(20, Postep(okno));
            CzekajNaInformacje(okno, "2. Trwa zbieranie informacji od użytkownika...");

            // Number 5 has no profile folder, so a message box and then a file dialog follow;
            // cancelling that dialog sets the bar back to 0, and the program thread must end
            // within 10 seconds.
            Kliknij(komunikat, "5");
            Kliknij(Czekaj("MessageBoxForm"));
            Anuluj(Czekaj("DialogForm"));
            CzekajNaInformacje(okno, "program za chwile sam się wyłączy");
            Assert.Equal(0, Postep(okno));
            Assert.True(program.Join(10000));
        }

        [Fact]
        public void Numer_konwersja_i_zapis()
        {
            // Writes four groups and four contacts into the list for number 1000, so that no open
            // dialog appears and the only DialogForm is the save dialog.
            File.WriteAllText(Path.Combine(folder, Profil + @"1000\ContactList.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><ContactBook><Groups>" +
                "<Group><Id>0</Id><Name>Pozostałe</Name></Group><Group><Id>1</Id><Name>Ignorowani</Name></Group>" +
                "<Group><Id>2</Id><Name>Rodzina</Name></Group><Group><Id>3</Id><Name>Praca</Name></Group></Groups><Contacts>" +
                "<Contact><Guid>a</Guid><GGNumber>1001</GGNumber><ShowName>Mama</ShowName><MobilePhone>600100200</MobilePhone>" +
                "<HomePhone>221234567</HomePhone><Email>mama@przyklad.example</Email><FirstName>Halina</FirstName>" +
                "<LastName>Kowalska</LastName><Groups><GroupId>2</GroupId></Groups></Contact>" +
                "<Contact><Guid>b</Guid><GGNumber>1002</GGNumber><ShowName>Spam</ShowName><Groups><GroupId>1</GroupId></Groups></Contact>" +
                "<Contact><Guid>c</Guid><GGNumber>1003</GGNumber><ShowName>Ola</ShowName><FirstName>Ola</FirstName><Groups><GroupId>0</GroupId></Groups></Contact>" +
                "<Contact><Guid>d</Guid><GGNumber>1004</GGNumber><ShowName>Szef</ShowName><FirstName>Łukasz</FirstName>" +
                "<LastName>Żółć</LastName><Groups><GroupId>3</GroupId></Groups></Contact></Contacts></ContactBook>");
            Uruchom();
            Form1 okno = (Form1)Czekaj("Form1");
            Kliknij(Czekaj("Komunikat"), "1000");
            // Accepting without typing keeps the suggested name, which the check below expects to
            // be Kontakty.txt.
            Kliknij(Czekaj("DialogForm"));
            CzekajNaInformacje(okno, "5. Zapis pliku... Wykonano.\n\n Zakończono prace...");
            Wykonaj(okno, () => { okno.Close(); return 0; });
            // Expected windows-1250 bytes with lines ending in \n\r: the header lists groups with
            // group 0 in angle brackets and group 1 left out, a group-1 contact becomes an "i"
            // line holding only its number, and a group-0 contact gets an empty group field.
            Assert.Equal(Encoding.GetEncoding("windows-1250").GetBytes(
                "GG70ExportString,;Rodzina,;Praca,;<Pozostałe>,;\n\r" +
                "Halina;Kowalska;;Mama;600100200;Rodzina;1001;mama@przyklad.example;0;;0;;0;221234567\n\r" +
                "i;;;;;;1002\n\r" +
                "Ola;;;Ola;;;1003;;0;;0;;0;\n\r" +
                "Łukasz;Żółć;;Szef;;Praca;1004;;0;;0;;0;\n\r"), File.ReadAllBytes(Path.Combine(folder, "Kontakty.txt")));
        }

        [Fact]
        public void Brak_profilu_wybor_pliku_anulowanie_zapisu_i_o_programie()
        {
            string lista = Path.Combine(folder, "lista.xml");
            File.WriteAllText(lista, "<?xml version=\"1.0\" encoding=\"utf-8\"?><ContactBook><Groups><Group><Id>0</Id><Name>Pozostałe</Name></Group></Groups><Contacts><Contact><Guid>a</Guid><GGNumber>1001</GGNumber><Groups><GroupId>0</GroupId></Groups></Contact></Contacts></ContactBook>");
            Uruchom();
            Form1 okno = (Form1)Czekaj("Form1");
            Kliknij(Czekaj("Komunikat"), "5");
            Kliknij(Czekaj("MessageBoxForm"));
            // Here the first file dialog opens lista.xml from its typed path, and the second one,
            // the save dialog, is cancelled; the bar still ends at 100 and lista.xml stays the
            // only file.
            Kliknij(Czekaj("DialogForm"), lista);
            Anuluj(Czekaj("DialogForm"));
            CzekajNaInformacje(okno, "5. Zapis pliku... Anulowano.");
            Assert.Equal(100, Postep(okno));
            Assert.Equal(new[] { lista }, Directory.GetFiles(folder));

            // button1 opens the about box; once OK is pressed, the test expects the box to be
            // disposed.
            Wykonaj(okno, () => { Nacisnij((Button)okno.Controls.Find("button1", true)[0]); return 0; });
            Form oProgramie = Czekaj("AboutBox1");
            Kliknij(oProgramie);
            Assert.True(oProgramie.IsDisposed);
            Wykonaj(okno, () => { okno.Close(); return 0; });
        }
    }
}
