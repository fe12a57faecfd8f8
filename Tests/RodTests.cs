using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Srednicomierz;
using Srednicomierz.Bledy.BledyRod;
using Xunit;

namespace Tests
{
    public class RodTests
    {
        /// <summary>
        /// Padded forms of the device's 'ABC   12  05' and 'XYZ   1   01'.
        /// </summary>
        private const string Abc = "ABC   -12  -05";
        private const string Xyz = "XYZ   -1   -01";
        private readonly string _dir;
        private readonly string _device;
        private readonly ObliczeniaRod _oblicz;

        public RodTests()
        {
            // Only ABC-12-05 has a plan position (7). ABC-12-06 has an Obszar row but no plan
            // position, and XYZ has neither.
            _dir = Brakarz.Install(
                "INSERT INTO Obszar VALUES (1, 'ABC', '12', 5, 'SO', 30), (2, 'ABC', '12', 6, 'SO', 30)",
                "INSERT INTO Plan_pozycja VALUES (7, 'ABC', '12', '05', 'IA', 'R', '2', '1.0', 3)",
                "INSERT INTO Kierunek_przychodu VALUES (3, 'Sprzedaż'), (4, 'Potrzeby własne')",
                "INSERT INTO Sortyment VALUES (1, 'WA0', 1, 0), (2, 'S2A', 0, 0), (3, 'S4', 0, 1)",
                "INSERT INTO Gatunek VALUES (1, 'SO', 0), (2, 'BK', 1)",
                "INSERT INTO Rodzaj_srednicy VALUES (1, 'bk')",
                "INSERT INTO Wykonawca VALUES (5, 77, 'ZUL', 1)",
                "INSERT INTO Metoda VALUES (2, 'Posztuczna')",
                "INSERT INTO Lesniczy VALUES (8, 'jan')",
                "INSERT INTO Konfiguracja VALUES (0)");
            // Area 1 holds three pieces of three sortyments, area 3 one S2A piece, and area 2
            // (XYZ) one WA0 and one S3B piece.
            _device = Brakarz.Device(
                "INSERT INTO AreaHarvested VALUES (1, 'ABC   12  05'), (2, 'XYZ   1   01'), (3, 'ABC   12  06')",
                "INSERT INTO RecordHarvested VALUES (1234, 1, 0, 10, 0, 'SO', 'WA0', 500, 300, 340, 'bk', '', 0, '', 1)",
                "INSERT INTO RecordHarvested VALUES (1245, 1, 0, 10, 0, 'SO', 'S2A', 250, 20, 100, '', '', 1, '', 1)",
                "INSERT INTO RecordHarvested VALUES (1256, 1, 0, 10, 0, 'BK', 'S4', 100, 110, 200, '', '', 1, '', 1)",
                "INSERT INTO RecordHarvested VALUES (1278, 3, 0, 10, 0, 'SO', 'S2A', 250, 20, 100, '', '', 1, '', 1)",
                "INSERT INTO RecordHarvested VALUES (1267, 2, 0, 10, 0, 'SO', 'WA0', 200, 300, 340, 'bk', '', 0, '', 1)",
                "INSERT INTO RecordHarvested VALUES (1289, 2, 0, 10, 0, 'SO', 'S3B', 100, 50, 0, 'dz', '', 1, '', 3)");
            // "jan" is forester 8, whom the saved Rod head names.
            Global.CurrentUser = "jan";
            _oblicz = new ObliczeniaRod();
            string msg = null;
            // The caliper file comes from the folder that Brakarz.Device named.
            Assert.True(_oblicz.SrednicomierzCaliper.ConnectCaliper(ref msg));
            Assert.True(_oblicz.SrednicomierzCaliper.FillCaliperData(RodzajDanych.ROD));
            _oblicz.DajRodLista(enumOperacjaRod.OdbieranieDanych, null);
        }

        private PiersnicaRod Piece(int id)
        {
            // Single throws unless exactly one piece has the id, so a call also asserts that the
            // piece is in the list.
            return _oblicz.ListaPiersnic.Single(p => p.Id == id);
        }

        [Fact]
        public void TransferMatchesPiecesWithPlanPositionsAndSizeErrors()
        {
            RodLista abc = _oblicz.ListaRod.Single(r => r.AdresLesny == Abc);
            // Three pieces on area 1. The other values come from plan position 7 and its direction
            // id 3.
            Assert.Equal(new object[] { "7", 3, "IA", "R", "2", "Sprzedaż" }, new object[] { abc.NrPozPlanu, abc.Sztuk, abc.GrCzyn, abc.StatusKlupa, abc.StTrudnosci, abc.KierPrzychodu });
            RodLista xyz = _oblicz.ListaRod.Single(r => r.AdresLesny == Xyz);
            // An address without a plan position gets an empty string, not null.
            Assert.Equal(string.Empty, xyz.NrPozPlanu);

            Assert.False(Piece(1234).BlednyKjw);
            // Piece 1267 has the WA0 size error, which counts as a KJW one, and an address error
            // besides.
            Assert.True(Piece(1267).BlednyKjw);
            Assert.Contains(Piece(1267).Bledy, b => b is BladSortymentW0);
            Assert.Contains(Piece(1267).Bledy, b => b is BladAdres);
            Assert.Contains(Piece(1289).Bledy, b => b is BladSortymentS3b);
            Assert.DoesNotContain(Piece(1234).Bledy, b => b is BladAdres);
            Assert.Equal("123/4", Piece(1234).FormattedId);
            // The parts are padded to widths 6, 4 and 2 around the dashes.
            Assert.Equal("12    -a   -01", new ObszarRod("12-a-01", StandingTreesStatus.R).AdresLesny);
        }

        [Fact]
        public void DirectionOfIncomeTakesItsErrorOffThePiecesAndTheRowsFlag()
        {
            Assert.DoesNotContain(Piece(1234).Bledy, b => b is BladKierunekPrzychodu);
            Assert.False(_oblicz.ListaRod.Single(r => r.AdresLesny == Abc).Bledny);

            RodLista row = _oblicz.ListaRod.Single(r => r.AdresLesny == "ABC   -12  -06");
            // ABC-12-06 has no plan position, so it has no direction of income until one is set.
            Assert.True(row.Bledny);
            Assert.Contains(Piece(1278).Bledy, b => b is BladKierunekPrzychodu);
            row.KierPrzychodu = "Sprzedaż";
            // Setting the direction removes the error from the row's pieces and clears both flags.
            Assert.Empty(Piece(1278).Bledy);
            Assert.False(Piece(1278).Bledny);
            Assert.False(row.Bledny);
        }

        [Fact]
        public void SavingWritesHeadItemsRangeAndTakesPiecesOffTheDevice()
        {
            RodLista abc = _oblicz.ListaRod.Single(r => r.AdresLesny == Abc);
            abc.Aktywny = true;
            Assert.True(_oblicz.DodajSztuki(abc.Oid, abc.NrPozPlanu, true));

            // The first ROD is number 1, with the three pieces and the direction of plan position
            // 7.
            Assert.Equal(3L, Brakarz.Scalar(_dir, "SELECT Ilosc FROM Rod WHERE Nr = 1 AND Nr_poz_planu = 7 AND Id_lesnictwa = 8 AND Id_kier_przychodu = 3"));
            Assert.Equal(3L, Brakarz.Scalar(_dir, "SELECT Count(*) FROM Rod_pozycja WHERE Nr = 1 AND Oddzial = 'ABC' AND Wydzielenie = '05'"));
            Assert.Equal("R00001", Brakarz.Scalar(_dir, "SELECT Numer FROM Zakres WHERE Nr_sztuki = 1234"));
            // Of the three piece numbers saved, Numery keeps 1256.
            Assert.Equal(1256L, Brakarz.Scalar(_dir, "SELECT Nr_sztuki FROM Numery WHERE Nr_rod = 1"));
            Assert.Equal(0L, Brakarz.DeviceScalar(_device, "SELECT Count(*) FROM RecordHarvested WHERE Areaid = 1"));
            // The saved pieces and their emptied area are deleted from the device.
            Assert.Equal(0L, Brakarz.DeviceScalar(_device, "SELECT Count(*) FROM AreaHarvested WHERE Id = 1"));
            Assert.DoesNotContain(_oblicz.ListaRod, r => r.AdresLesny == Abc);
            Assert.DoesNotContain(_oblicz.ListaPiersnic, p => p.AdresLesny == Abc);
        }

        /// <summary>
        /// Saves a row as frmRod does; a timer answers No to each message box the save shows.
        /// </summary>
        private bool Save(RodLista row)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                // Setting DialogResult on a modal form closes it. A Forms timer ticks on the UI
                // thread, so it fires while a dialog's message loop waits.
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.DialogResult = DialogResult.No; };
                timer.Start();
                row.Aktywny = true;
                bool saved = _oblicz.DodajSztuki(row.Oid, row.NrPozPlanu, true);
                // Cleared so the row isn't still active for a later save in the same test.
                row.Aktywny = false;
                return saved;
            }
        }

        [Fact]
        public void ARefusedSaveLeavesNoOpenTransactionForTheNextSave()
        {
            // ABC-12-06 has no plan position, so no difficulty degree either
            Assert.False(Save(_oblicz.ListaRod.Single(r => r.AdresLesny == "ABC   -12  -06")));
            Assert.True(Save(_oblicz.ListaRod.Single(r => r.AdresLesny == Abc)));

            // ABC-12-05 is saved in full, and the ABC-12-06 piece stays on the device.
            Assert.Equal(3L, Brakarz.Scalar(_dir, "SELECT Ilosc FROM Rod WHERE Nr_poz_planu = 7"));
            Assert.Equal(3L, Brakarz.Scalar(_dir, "SELECT Count(*) FROM Rod_pozycja"));
            Assert.Equal(3L, Brakarz.Scalar(_dir, "SELECT Count(*) FROM Zakres"));
            Assert.Equal(1L, Brakarz.DeviceScalar(_device, "SELECT Count(*) FROM RecordHarvested WHERE Areaid = 3"));
        }

        [Fact]
        public void AFailedCommitOrAPieceNotSavedLeavesThePiecesOnTheDevice()
        {
            // A range that already holds 1245 makes the save ask about that piece.
            Brakarz.Execute(Path.Combine(_dir, Brakarz.DbFile), "INSERT INTO Zakres (Numer, Nr_sztuki) VALUES ('R00009', 1245)");
            // a reader's lock makes the commit fail
            var inner = (Mono.Data.Sqlite.SqliteConnection)typeof(System.Data.SqlServerCe.SqlCeConnection).GetField("Inner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Rejestrator.BaseManagement.Database.GetInstance.Connection);
            inner.DefaultTimeout = 1;
            using (var reader = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(_dir, Brakarz.DbFile)))
            {
                reader.Open();
                // BEGIN and a read hold a shared lock until the reader closes, so the writer can't
                // commit.
                new Mono.Data.Sqlite.SqliteCommand("BEGIN; SELECT Count(*) FROM Rod", reader).ExecuteScalar();
                Assert.False(Save(_oblicz.ListaRod.Single(r => r.AdresLesny == Abc)));
            }
            // All three pieces stay on the device after the failed commit.
            Assert.Equal(3L, Brakarz.DeviceScalar(_device, "SELECT Count(*) FROM RecordHarvested WHERE Areaid = 1"));

            // No to the question for 1245, whose number is in a range already: 1256 of the same
            // kind stays with it on the device, the WA0 piece goes
            Assert.True(Save(_oblicz.ListaRod.Single(r => r.AdresLesny == Abc)));
            Assert.Null(Brakarz.Scalar(_dir, "SELECT Nr FROM Rod_pozycja WHERE Nr_sztuki = 1245"));
            Assert.Equal(2L, Brakarz.DeviceScalar(_device, "SELECT Count(*) FROM RecordHarvested WHERE Areaid = 1"));
            // The refused piece stays in the list too.
            Assert.NotNull(Piece(1245));
        }

        [Fact]
        public void VolumeIsACylinderAProductOrARateByAssortment()
        {
            RodLista abc = _oblicz.ListaRod.Single(r => r.AdresLesny == Abc);
            abc.Aktywny = true;
            _oblicz.DodajSztuki(abc.Oid, abc.NrPozPlanu, false);

            // WA0 bk: pi * (34 / 2)^2 * 490 / 10000, the length cut 1% for deductions, the diameter
            // stored as the height
            Assert.Equal(44L, Brakarz.Scalar(_dir, "SELECT Masa FROM Rod_pozycja WHERE Nr_sztuki = 1234 AND Dlugosc = 490 AND Wysokosc = 34 AND Szerokosc = 0"));
            // S2A: 250 * 100 * 20 / 10000
            Assert.Equal(50L, Brakarz.Scalar(_dir, "SELECT Masa FROM Rod_pozycja WHERE Nr_sztuki = 1245"));
            // S4 (poles) of BK, a broadleaf after two conifers: rate 57 for 200 / 10 = 20 (>= 12),
            // times 110 / 10
            Assert.Equal(627L, Brakarz.Scalar(_dir, "SELECT Masa FROM Rod_pozycja WHERE Nr_sztuki = 1256"));
            // 44 + 50 + 627 = 721, so the head's Masa is the sum of its items.
            Assert.Equal(721L, Brakarz.Scalar(_dir, "SELECT Masa FROM Rod WHERE Nr = 1"));
        }

        [Fact]
        public void CorrectingAnAddressMovesPiecesAndDropsTheirAddressError()
        {
            RodLista xyz = _oblicz.ListaRod.Single(r => r.AdresLesny == Xyz);
            // Moves XYZ's pieces onto ABC-12-05.
            _oblicz.KorygujAdresLesny(xyz.Oid, Xyz, Abc, StandingTreesStatus.R, xyz.GrCzyn);

            Assert.Equal(Abc, Piece(1267).AdresLesny);
            Assert.DoesNotContain(Piece(1267).Bledy, b => b is BladAdres);
            _oblicz.DajRodLista(enumOperacjaRod.KorygowanieAdresuLesnego, null);
            // After the reload, the moved piece joins the row of plan position 7.
            Assert.Contains(_oblicz.ListaRod, r => r.Oid == Piece(1267).Oid && r.NrPozPlanu == "7");
        }

        [Fact]
        public void ACorrectionKeepsTheOtherRowsDirectionAndKjwFlag()
        {
            _oblicz.ListaRod.Single(r => r.AdresLesny == Abc).KierPrzychodu = "Potrzeby własne";
            RodLista xyz = _oblicz.ListaRod.Single(r => r.AdresLesny == Xyz);
            _oblicz.KorygujAdresLesny(xyz.Oid, Xyz, "ABC   -12  -06", StandingTreesStatus.R, xyz.GrCzyn);
            // Keeps the other row's edited direction through the reload.
            _oblicz.ClearData = false;
            _oblicz.DajRodLista(enumOperacjaRod.KorygowanieAdresuLesnego, null);

            // the moved WA0 piece's size error is a KJW one
            Assert.True(_oblicz.ListaRod.Single(r => r.AdresLesny == "ABC   -12  -06").BlednyKjw);
            Assert.True(Save(_oblicz.ListaRod.Single(r => r.AdresLesny == Abc)));
            // 4 is "Potrzeby własne", which was set on the row before the correction.
            Assert.Equal(4L, Brakarz.Scalar(_dir, "SELECT Id_kier_przychodu FROM Rod WHERE Nr_poz_planu = 7"));
        }

        [Fact]
        public void ErrorReportListsThePiecesErrorsByAddress()
        {
            RodLista xyz = _oblicz.ListaRod.Single(r => r.AdresLesny == Xyz);
            string html = File.ReadAllText(_oblicz.UtworzPlikHTMLBledow(new System.Collections.Generic.List<int> { xyz.Oid }));
            Assert.Contains("Lista błędów dla adresu <b>" + Xyz + "</b>", html);
            // Piece 1267 prints as 126/7, and its sizes 200 and 340 print as 2.00 and 34.
            Assert.Contains("<td>126/7</td><td>2.00/34/bk</td><td>WA0/SO</td><td>R</td>", html);
            Assert.Contains("Błąd adresu leśnego", html);
        }
    }
}
