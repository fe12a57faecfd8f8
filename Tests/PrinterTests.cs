using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Rejestrator;
using Srednicomierz;
using Srednicomierz.Bledy;
using Srednicomierz.Pomiary;
using Srednicomierz.ROD;
using Srednicomierz.Wydruki;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The printer's stand-in: a socat pseudo-terminal whose bytes land in a file.
    /// </summary>
    public class PrinterTests : IDisposable
    {
        /// <summary>
        /// Padded address of the Obszar row (1, '123', 'a', 5).
        /// </summary>
        private const string Abc = "123   -a   -05";
        private readonly string _pty;
        private readonly string _out;
        private readonly Process _socat;

        public PrinterTests()
        {
            // The band (29, 15, 30) makes tree "2" of Trees fail the height check. The Drukarka
            // codes are marked so a test can see which one a document sends.
            string dir = Brakarz.Install(
                "INSERT INTO Obszar VALUES (1, '123', 'a', 5, 'SO', 30)",
                "INSERT INTO Wysokosc VALUES (29, 15, 30)",
                "INSERT INTO Wykonawca VALUES (5, 77, 'ZUL', 1)",
                "INSERT INTO Drukarka VALUES ('SP-2000', '<m>', 80, '<s>', 65, '<d>', 40)");
            _pty = Path.Combine(dir, "printer");
            _out = Path.Combine(dir, "printed.txt");
            // -u copies one way only, from the pseudo-terminal linked at _pty into the appended
            // file.
            _socat = Process.Start("socat", "-u pty,raw,echo=0,link=" + _pty + " OPEN:" + _out + ",creat,append");
            // Waits at most 50 × 50 ms = 2.5 s for socat to create the link.
            for (int i = 0; i < 50 && !File.Exists(_pty); i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            // Only socat stops; the folder stays.
            _socat.Kill();
        }

        /// <summary>
        /// What reaches the printer, one byte a character. The port is first opened here, so a
        /// printer that can't be reached fails the test rather than raising the warning box.
        /// </summary>
        internal string Print(Action<Printer> print, Printers model = Printers.SP_2000)
        {
            // WriteTimeout makes a blocked write fail after 2 s instead of hanging the test.
            var port = new SerialPort(_pty, 9600) { WriteTimeout = 2000 };
            port.Open();
            port.Close();
            print(new Printer(port, 0, 2, 1, model, new RejestratorProxy()));
            // Gives socat time to write the bytes to the file before it is read.
            Thread.Sleep(300);
            return Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(_out));
        }

        private static List<Piersnica> Trees()
        {
            // Two trees of status R in group B and one of status P in group C, so documents print
            // two groups. Tree "2" is the faulty one.
            var obszar = new Obszar(Abc, StandingTreesStatus.R);
            var bledy = new List<BladBase>();
            return new List<Piersnica>
            {
                new Piersnica(ref obszar, "B", "SO", 30, 21.5m, 0, ref bledy, "1", StandingTreesStatus.R, obszar.Oid),
                new Piersnica(ref obszar, "B", "SO", 29, 50, 0, ref bledy, "2", StandingTreesStatus.R, obszar.Oid),
                new Piersnica(ref obszar, "C", "SO", 30, 0, 0, ref bledy, "3", StandingTreesStatus.P, obszar.Oid)
            };
        }

        [Fact]
        public void NotesPrintTheDiaryByGroupSpeciesAndClassInThePrintersCodePage()
        {
            string printed = Print(p => p.PrintDocument("", Trees(), DocumentKind.Notes));
            // Notes open with the second code of the Drukarka row and end lines with "\n\r".
            Assert.StartsWith("<s>\n\r", printed);
            Assert.Contains("Raptularz terenowy", printed);
            Assert.Contains("Adres le\u009eny: 123   -a   -05   Grupa: R\u0091bne", printed);
            Assert.Contains("|    27-30|  29|   0|    0|    0|   0|   2|   0|21|  |  |  |  |", printed);
            Assert.Contains("Grupa: Przedr\u0091bne", printed);
            Assert.Contains("|    27-30|  29|   0|    0|    0|   0|   0|   1|  |  |  |  |  |", printed);
        }

        [Fact]
        public void SummaryCountsTreesByAddressSpeciesAndGroup()
        {
            string printed = Print(p => p.PrintDocument(Abc, Trees(), DocumentKind.Summary));
            // Two R trees and one P tree, summed to 3 below.
            Assert.Contains("|  123   -a   -05|  SO|     R\u0091bne|     2|     1|", printed);
            Assert.Contains("|  123   -a   -05|  SO|Przedr\u0091bne|     1|     1|", printed);
            Assert.Contains("Suma |     3|", printed);
        }

        [Fact]
        public void ErrorsPrintTheFaultyTreesOfTheAddress()
        {
            string printed = Print(p => p.PrintDocument(Abc, Trees(), DocumentKind.Errors));
            Assert.Contains("Adres le\u009eny: 123   -a   -05", printed);
            Assert.Contains("Wysoko\u009e\u008d poza zakresem", printed);
            Assert.Contains("SO      29         Wysoko", printed);
        }

        [Fact]
        public void HtmlReportPrintsEachCaptionAndItsTable()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<html><body><B>Pierśnica poza zakresem</B><BR><BR><TABLE width=\"100%\"><tr><td>Numer</td><td>Gatunek</td></tr><tr><td>7</td><td>SO</td></tr></TABLE></body></html>");
            string printed = Print(p => p.PrintHTML(file));
            Assert.Contains("Pier\u009enica poza zakresem\n\r\n\r", printed);
            // Cells are padded to fixed widths, so "Numer" takes 15 characters.
            Assert.Contains("Numer          Gatunek                                      \n\r", printed);
            Assert.Contains("7              SO", printed);
        }

        [Fact]
        public void AnIsoPrinterGetsTheLettersInIso88592()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<html><body><B>Świerk śródleśny</B><BR><BR><TABLE><tr><td>7</td></tr></TABLE></body></html>");
            // The _iso model gets ISO 8859-2 bytes instead of the code page SP_2000 gets.
            Assert.Contains("\u00a6wierk \u00b6r\u00f3dle\u00b6ny", Print(p => p.PrintHTML(file), Printers.Extech_S45_iso));
        }

        [Fact]
        public void RodListPrintsItsPositionsWithTheForestDistrict()
        {
            var rows = new List<RodLista> { new RodLista(1, "7", Abc, 3, false, "IA", "R", false, true, "2", "1.0", "Sprzedaż", "R") };
            string printed = Print(p => p.PrintRod(rows, "D\u0105browa"));
            Assert.Contains("Lista ROD-\u00a2w", printed);
            Assert.Contains("Le\u009enictwo: D\u0086browa", printed);
            Assert.Contains("|123   -a   -05|    3|           7|       IA|", printed);
        }

        [Fact]
        public void RodItemsPrintEachPieceWithItsContractor()
        {
            var obszar = new ObszarRod(Abc, StandingTreesStatus.R);
            var pieces = new List<PiersnicaRod>
            {
                new PiersnicaRod(ref obszar, "WA0", "SO", 500, 300, 340, "bk", new List<BladBase>(), 1234, StandingTreesStatus.R, obszar.Oid, "", 0, 1, "", 5, false, new List<Artykul>(), null)
            };
            string printed = Print(p => p.PrintRodItem(pieces, "D\u0105browa", Abc));
            Assert.Contains("Adres le\u009eny: " + Abc, printed);
            // Piece 1234 prints in its formatted form, 123/4.
            Assert.Contains("|   123/4|   SO|  WA0|", printed);
            Assert.Contains("|   bk|  34|                   ZUL|", printed);
        }

        [Fact]
        public void AddressCorrectorAcceptsOnlyAnAddressOfTheDatabase()
        {
            // Zatwierdz accepts only a combination present in Obszar and builds the padded address
            // from the parts.
            var form = new FormAddressCorrector(null, "") { Oddzial = "123", Pododdzial = "a", Wydzielenie = "05" };
            Assert.True(form.Zatwierdz());
            Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
            Assert.Equal(Abc, form.AdresLesny);

            form = new FormAddressCorrector(null, "") { Oddzial = "123", Pododdzial = "b", Wydzielenie = "05" };
            Assert.False(form.Zatwierdz());
            form.Wydzielenie = "x5";
            // A non-numeric part is refused with false rather than an exception, and DialogResult
            // stays None.
            Assert.False(form.Zatwierdz());
            Assert.Equal(System.Windows.Forms.DialogResult.None, form.DialogResult);
        }
    }
}
