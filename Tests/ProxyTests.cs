using System;
using System.Data;
using Rejestrator;
using Xunit;

namespace Tests
{
    public class ProxyTests
    {
        private readonly string _dir;
        private readonly RejestratorProxy _proxy;

        public ProxyTests()
        {
            _dir = Brakarz.Install(
                "INSERT INTO Obszar VALUES (1, '12', 'a', 5, 'SO', 30)",
                "INSERT INTO Raptularz VALUES (100, 1, 2026, 'IA', 0)",
                "INSERT INTO Gatunek VALUES (1, 'SO', 0)",
                "INSERT INTO Wysokosc VALUES (29, 150, 300)",
                "INSERT INTO Kierunek_przychodu VALUES (3, 'Sprzedaż')",
                "INSERT INTO Plan_pozycja VALUES (7, '12', 'a', '05', 'IA', 'R', '', '1.0', 3)",
                "INSERT INTO Sortyment VALUES (4, 'WA0', 1, 0)",
                "INSERT INTO Artykul VALUES (9, 'A9', 'Kłody', 'SO', 4, 1, 200, 600)",
                "INSERT INTO Metoda VALUES (2, 'Posztuczna')",
                "INSERT INTO Uwaga VALUES ('U1', 'sucha')",
                "INSERT INTO Wykonawca VALUES (5, 77, 'ZUL Las', 0)",
                "INSERT INTO Lesniczy VALUES (8, 'jan')",
                "INSERT INTO Konfiguracja VALUES (5)",
                "INSERT INTO Drukarka VALUES ('SP-2000', 'm', 80, 's', 65, 'd', 40)");
            _proxy = new RejestratorProxy();
        }

        [Fact]
        public void AreaLookupsFindTheAreaItsDiaryAndHeightBand()
        {
            object id, gatunek, piersnica;
            // Padding on the parts is ignored, and "05" matches the number 5. The diameter comes
            // back as long and the id as int.
            _proxy.GetForestAddress("12    ", "a   ", "05", out id, out gatunek, out piersnica);
            Assert.Equal(new object[] { 1, "SO", 30L }, new[] { id, gatunek, piersnica });
            _proxy.GetForestAddress("99", "a", "5", out id, out gatunek, out piersnica);
            // An unknown address gives null in every out value, with no exception.
            Assert.Equal(new object[] { null, null, null }, new[] { id, gatunek, piersnica });

            Assert.True(_proxy.CheckAddressExist("12", "a", "05"));
            Assert.False(_proxy.CheckAddressExist("12", "b", "5"));
            // Unlike an unknown address, a non-numeric part throws.
            Assert.Throws<FormatException>(() => _proxy.CheckAddressExist("12", "a", "x"));
            Assert.True(_proxy.DiaryExist(1, 2026));
            Assert.False(_proxy.DiaryExist(1, 2025));

            int min, max;
            _proxy.GetMinMaxHeight(29, out min, out max);
            Assert.Equal(new[] { 150, 300 }, new[] { min, max });
            _proxy.GetMinMaxHeight(33, out min, out max);
            // With no band for 33 the range is 0..int.MaxValue, so no height falls outside it.
            Assert.Equal(new[] { 0, int.MaxValue }, new[] { min, max });
        }

        [Fact]
        public void DiaryWritesSpeciesOnceAndCountsItsTrees()
        {
            int idGatRap = _proxy.SaveNoteSpecies(100, 0, 1);
            // The same diary, second argument and species return the existing row's id; a
            // different second argument makes a new row.
            Assert.Equal(idGatRap, _proxy.SaveNoteSpecies(100, 0, 1));
            Assert.NotEqual(idGatRap, _proxy.SaveNoteSpecies(100, 1, 1));
            _proxy.InsertIntoDiaryBHD(29, idGatRap, 1, 2, 0, 0, 0, 1, 200, 0, 0, 0, 0);

            DataRow row = _proxy.GetEstimationData(2026, 1).Rows[0];
            Assert.Equal(new object[] { 100L, 4L, "IA", 0L }, new[] { row["Nr_raptularza"], row["sztuk"], row["gr_czyn"], row["Status"] });

            _proxy.DeleteFromDiary(100);
            _proxy.DeleteFromDiarySpecies(100);
            // The area's row still comes back after the delete, with 0 trees.
            Assert.Equal(0L, _proxy.GetEstimationData(2026, 1).Rows[0]["sztuk"]);
            Assert.Equal(0L, Brakarz.Scalar(_dir, "SELECT Count(*) FROM Raptularz_gatunek"));
        }

        [Fact]
        public void RodWritesHeadItemsAndRangeWithLiteralsAsValues()
        {
            // GetMaxRODNr is 0 on an empty Rod table, so the first number is 1.
            int? uid = _proxy.GetMaxRODNr() + 1;
            _proxy.UpdatePlanDiffDeg("2", "7");
            _proxy.InsertRodHead(8, uid.ToString(), "12-14-2026", "7", "3", "2", 0, 0, 1, 0, 8, "1.0");
            _proxy.UpdateRodNumber(uid);
            // "null" and "'U1'" are SQL literals, stored as NULL and as U1, as checked below.
            _proxy.InsertRodItem(uid, 1234, 0, "12", "a", "05", "1", "null", 500, 0, 30, 2, null, null, 1, "'U1'", 35, 0, 9, 0);
            _proxy.UpdateRodItemNumber(1234);
            _proxy.UpdateRangeTable(uid, "R00001", 1234, 0, "12", "a", "05", "1", "null", "12-14-2026", 30);
            _proxy.UpdateRodHeadQuantity(uid, 35);

            Assert.Equal(1, _proxy.GetMaxRODNr());
            Assert.Equal(1234, _proxy.GetMaxWoodNr());
            Assert.Equal("2", Brakarz.Scalar(_dir, "SELECT St_trudnosci FROM Plan_pozycja WHERE Nr_poz_planu = 7"));
            Assert.Equal(35L, Brakarz.Scalar(_dir, "SELECT Masa FROM Rod WHERE Nr = 1 AND Id_kier_przychodu = 3 AND Id_metody = 2"));
            Assert.Equal("U1", Brakarz.Scalar(_dir, "SELECT Uwaga FROM Rod_pozycja WHERE Nr = 1 AND Id_gatunku = 1 AND Id_sortymentu IS NULL"));
            Assert.True(_proxy.RODNrExist(2, 1234));
            Assert.Contains("R00001", _proxy.CreateRODExistWarning(2, 1234));
            Assert.False(_proxy.RODNrExist(2, 1235));
            // When there is no clash the warning is an empty string, not null.
            Assert.Equal(string.Empty, _proxy.CreateRODExistWarning(2, 1235));
        }

        [Fact]
        public void DictionariesAnswerFoundAndNotFound()
        {
            int rodzaj;
            string gatunek;
            Assert.Equal(1, _proxy.GetSpeciesId("SO", out rodzaj, out gatunek));
            Assert.Equal(0, rodzaj);
            Assert.Equal("SO", gatunek);
            Assert.Null(_proxy.GetSpeciesId("XX", out rodzaj, out gatunek));
            Assert.Null(_proxy.GetSpeciesId("XX"));

            Assert.Equal(3, _proxy.GetIncomeDir("Sprzedaż"));
            Assert.Null(_proxy.GetIncomeDir("Brak"));
            Assert.Equal(new[] { "Sprzedaż" }, _proxy.GetIncomeDir());
            Assert.Equal(2, _proxy.GetMethodId("Posztuczna"));
            Assert.Null(_proxy.GetTeamId("Z1"));
            Assert.Equal("U1", _proxy.GetCommentCode("sucha"));
            // Empty text maps to the literal "null", the form InsertRodItem takes.
            Assert.Equal("null", _proxy.GetCommentCode(""));
            // The one Wykonawca row here ends in 0; in the other tests' data it ends in 1.
            Assert.Null(_proxy.GetDefaultContractorId());
            Assert.Equal(8, _proxy.GetForesterId("jan"));
            Assert.Equal("ZUL Las", _proxy.GetContractorName(5));
            // Returns the single value of Konfiguracja.
            Assert.Equal(5, _proxy.CheckKJWControls());

            bool w, z;
            _proxy.GetAssortmentByCode("WA0", out w, out z);
            Assert.True(w && !z);
            _proxy.GetAssortmentByCode("PM", out w, out z);
            Assert.False(w || z);

            DataRow plan = _proxy.GetRodTable().Rows[0];
            Assert.Equal("Sprzedaż", plan["Kier_przychodu"]);
            DataRow art = _proxy.GetArticlesTable().Rows[0];
            // SortymentKod holds the Sortyment id 4, and SortymentNazwa holds its code "WA0".
            Assert.Equal(new object[] { 4L, "WA0" }, new[] { art["SortymentKod"], art["SortymentNazwa"] });

            var reader = _proxy.GetPrinterFontSizeSettings("SP-2000");
            Assert.True(reader.Read());
            Assert.Equal("s", reader.GetValue(2));
            reader.Close();
        }

        [Fact]
        public void RollbackLeavesNothingWritten()
        {
            _proxy.BeginTransaction();
            _proxy.SaveSpecies("DB");
            // The first proxy's rollback undoes a second proxy's insert as well, as the Rod count
            // below shows.
            new RejestratorProxy().InsertRodHead(8, "1", "12-14-2026", "7", "", "2", 0, 0, 1, 0, 8, "1.0");
            Assert.True(_proxy.InTransaction());
            _proxy.RollbackTransaction();

            Assert.False(_proxy.InTransaction());
            Assert.Null(_proxy.GetSpeciesId("DB"));
            Assert.Equal(0L, Brakarz.Scalar(_dir, "SELECT Count(*) FROM Rod"));
        }
    }
}
