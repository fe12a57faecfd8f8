using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using Srednicomierz;
using Srednicomierz.Bledy;
using Srednicomierz.Pomiary;
using Xunit;

namespace Tests
{
    public class SzacunkiTests
    {
        /// <summary>
        /// The list shows addresses in this form, while the device's AreaStanding rows hold them
        /// without the dashes; every assertion on adres_lesny expects this form.
        /// </summary>
        private const string Abc = "ABC   -12  -05";
        private const string Xyz = "XYZ   -1   -01";
        private readonly string _dir;
        private readonly Obliczenia _oblicz;

        public SzacunkiTests()
        {
            // Only ABC gets an Obszar row, so XYZ's trees have no area in the database; the list
            // and the error report assertions depend on that.
            _dir = Brakarz.Install(
                "INSERT INTO Obszar VALUES (1, 'ABC', '12', 5, 'SO', 30)",
                "INSERT INTO Raptularz VALUES (100, 1, 2026, 'IA', 0)",
                "INSERT INTO Gatunek VALUES (1, 'SO', 0)",
                "INSERT INTO Wysokosc VALUES (29, 15, 30)");
            Brakarz.Device(
                "INSERT INTO AreaStanding VALUES (1, 'ABC   12  05'), (2, 'XYZ   1   01')",
                "INSERT INTO RecordStanding VALUES (1, 1, 10, 'SO', 'B', 300, 0, 2150, 0, 0), (2, 1, 10, 'SO', 'B', 280, 0, 0, 0, 0)",
                "INSERT INTO RecordStanding VALUES (3, 2, 20, 'BK', 'C', 300, 0, 5000, 0, 0)",
                "INSERT INTO DeviceInfo VALUES ('1.2', '3.4', '5')");
            // Height checks are on, which the WYSOKOSC_POZA_ZAKRESEM cases of the theory expect.
            Melvavan.Core.Settings.HEIGHT_CONTROLS = true;
            // Matches the year of Raptularz 100, which the ABC row is expected to carry.
            Global.RokRaptularzy = 2026;
            _oblicz = new Obliczenia();
            string msg = null;
            // Connecting and filling must come before the first list load, so every test starts
            // with the transferred rows.
            Assert.True(_oblicz.SrednicomierzCaliper.ConnectCaliper(ref msg));
            Assert.True(_oblicz.SrednicomierzCaliper.FillCaliperData(RodzajDanych.Szacunki));
            _oblicz.DajSzacunkiLista(enumOperacja.OdbieranieDanych, null);
        }

        [Fact]
        public void TransferGivesListRowsWithTheirAction()
        {
            List<SzacunekLista> rows = _oblicz.ListaSzacunkowBrakarskich;
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { Abc, 2, true, "IA", 100, enumCzynnosc.DODAJ_SZTUKI }, new object[] { rows[0].adres_lesny, rows[0].sztuk_S, rows[0].raptularz, rows[0].gr_czyn, rows[0].nr_raptularza, rows[0].czynnosc });
            // XYZ has no Obszar row, so its row has no id_obszaru, is marked bledny and offers
            // only the error view.
            Assert.Equal(new object[] { Xyz, null, true, enumCzynnosc.POKAZ_BLEDY }, new object[] { rows[1].adres_lesny, rows[1].id_obszaru, rows[1].bledny, rows[1].czynnosc });
            Assert.Equal("3.4", _oblicz.SrednicomierzCaliper.GetDeviceInfo().FirmwareVer);

            // IVCU is a cutting-ready class too
            Brakarz.Execute(Path.Combine(_dir, Brakarz.DbFile), "UPDATE Raptularz SET Gr_czyn = 'IVCU'");
            // A refresh rereads the database, so the changed class shows without a new transfer.
            Assert.Equal("IVCU", _oblicz.DajSzacunkiLista(enumOperacja.OdswiezDaneZBazy, null)[0].gr_czyn);
        }

        [Fact]
        public void SavingARowWritesItsDiaryAndTheRowThenOverwrites()
        {
            Assert.True(_oblicz.DodajSztuki(100, Abc, StandingTreesStatus.R));
            // Both B trees of ABC fall in class 29.
            Assert.Equal(2L, Brakarz.Scalar(_dir, "SELECT Klasa_B FROM Raptularz_piersnica WHERE Stopien = 29"));
            Assert.Equal(21L, Brakarz.Scalar(_dir, "SELECT Wysokosc_1 FROM Raptularz_piersnica"));

            SzacunekLista row = _oblicz.DajSzacunkiLista(enumOperacja.OdswiezDaneZBazy, null)[0];
            // Once a diary holds the row, the list offers overwriting instead of adding.
            Assert.Equal(new object[] { 2, enumCzynnosc.NADPISZ_SZTUKI }, new object[] { row.sztuk_B, row.czynnosc });
            _oblicz.DodajSztuki(100, Abc, StandingTreesStatus.R);
            // Saving again replaces the row, so there is still exactly one.
            Assert.Equal(1L, Brakarz.Scalar(_dir, "SELECT Count(*) FROM Raptularz_piersnica"));
        }

        [Fact]
        public void CorrectingAnAddressMovesTheTreesAndTheirErrors()
        {
            // Xyz has no R trees: correcting them moves nothing, and the P tree keeps its error
            _oblicz.KorygujAdresLesny(Xyz, null, Abc, StandingTreesStatus.R);
            Assert.Contains("Wysokość poza zakresem", File.ReadAllText(_oblicz.UtworzPlikHTMLBledow(Xyz, null)));
            _oblicz.KorygujAdresLesny(Xyz, null, Abc, StandingTreesStatus.P);
            _oblicz.DajSzacunkiLista(enumOperacja.KorygowanieAdresuLesnego, null);

            Assert.All(_oblicz.ListaPiersnic, p => Assert.Equal(Abc, p.AdresLesny));
            // With no errors left for an address, no report file is made and null comes back.
            Assert.Null(_oblicz.UtworzPlikHTMLBledow(Xyz, null));
            Assert.Contains("Wysokość poza zakresem", File.ReadAllText(_oblicz.UtworzPlikHTMLBledow(Abc, null)));
        }

        /// <summary>
        /// Runs a handler of the list as a click does; a timer answers Yes to each message box
        /// and counts them.
        /// </summary>
        private static int Boxes(frmSzacunki form, string handler, params object[] args)
        {
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                // Every open form but the list counts as a box. The set counts a form once even if
                // it stays open over several ticks. ToList copies the forms because answering one
                // may close it while the loop runs.
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is frmSzacunki)).ToList()) { answered.Add(f); f.DialogResult = DialogResult.Yes; } };
                timer.Start();
                // The handlers are private. The timer can only tick while the handler's modal
                // loops pump messages.
                typeof(frmSzacunki).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
            }
            return answered.Count;
        }

        [Fact]
        public void TheListSelectsItsFirstRowAndSaysWhenNoRowIsSelectedOrASaveFails()
        {
            var app = new MelvavanApplication();
            // Makes the form use the Obliczenia this fixture already filled.
            typeof(MelvavanApplication).GetProperty("Oblicz").SetValue(app, _oblicz);
            using (var form = new frmSzacunki(app))
            {
                var grid = (AdvancedList)typeof(frmSzacunki).GetField("gridMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal(Abc, ((SzacunekLista)((BoundRow)grid.SelectedRow).Data).adres_lesny);

                // the question, then the failure
                Brakarz.Execute(Path.Combine(_dir, Brakarz.DbFile), "DROP TABLE Raptularz_piersnica");
                // Without the table the save fails, so the question box is followed by a failure
                // box.
                Assert.Equal(2, Boxes(form, "DodajSztuki", "?"));

                form.SetData(enumOperacja.OdswiezDaneZBazy, null);
                Assert.Null(grid.SelectedRow);
                // With no row selected, printing the selection shows a single box.
                Assert.Equal(1, Boxes(form, "miPrintSumSel_Click", null, System.EventArgs.Empty));
            }
        }

        [Fact]
        public void ErrorReportListsEachKindOfErrorForTheAddress()
        {
            string html = File.ReadAllText(_oblicz.UtworzPlikHTMLBledow(Xyz, null));
            Assert.Contains("Błędy dla adresu: <B>" + Xyz, html);
            Assert.Contains("<td>BK</td><td>30</td><td>max</td><td>50</td>", html);
            Assert.Contains("<B>Brak wysokości dla gatunku</B>", html);
            Assert.Null(_oblicz.UtworzPlikHTMLBledow(Abc, "IA"));
        }

        [Theory]
        [InlineData("B", 30, 21.5, 29, enumKodyBledow.PRAWIDLOWY)]
        [InlineData("B", 8, 0, 8, enumKodyBledow.BLEDNA_PIERSNICA_DLA_SORTYMENTU)]
        [InlineData("WA", 6.5, 0, null, enumKodyBledow.BLAD_WYZNACZANIA_SRODKA_KLASY_DLA_PIERSNICY)]
        [InlineData("B", 29, 10, 29, enumKodyBledow.WYSOKOSC_POZA_ZAKRESEM)]
        public void PiersnicaTakesItsClassAndChecksRangeAndHeight(string sortyment, double piersnica, double wysokosc, int? stopien, enumKodyBledow kod)
        {
            var obszar = new Obszar(Abc, StandingTreesStatus.R);
            var bledy = new List<BladBase>();
            var p = new Piersnica(ref obszar, sortyment, "SO", (decimal)piersnica, (decimal)wysokosc, 0, ref bledy, "9", StandingTreesStatus.R, obszar.Oid);
            Assert.Equal(stopien, p.Stopien);
            Assert.Equal(kod, p.KodBledu);
            Assert.Equal(kod != enumKodyBledow.PRAWIDLOWY, p.Bledny);
            Assert.Equal(kod == enumKodyBledow.PRAWIDLOWY ? 0 : 1, bledy.Count);
            // Only an error adds an entry, exactly one. An out-of-range height is set to 0 while
            // the class is kept.
            Assert.Equal(kod == enumKodyBledow.WYSOKOSC_POZA_ZAKRESEM ? 0 : (int)wysokosc, p.Wysokosc);
        }
    }
}
