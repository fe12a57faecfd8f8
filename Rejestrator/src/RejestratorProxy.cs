using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using Rejestrator.BaseManagement;

namespace Rejestrator
{
    /// <summary>
    /// Dostęp programu do bazy Brakarza. Każde wywołanie idzie przez Database; między
    /// BeginTransaction a CommitTransaction wszystkie polecenia biegną w jej transakcji.
    /// </summary>
    public class RejestratorProxy
    {
        /// <summary>
        /// Plik bazy Brakarza w katalogu wskazanym przez BaseSettings.DATA_SOURCE.
        /// </summary>
        public const string DB_FILE = "Brakarz.sdf";

        /// <summary>
        /// Otwiera połączenie z bazą, o ile nie jest już otwarte.
        /// </summary>
        public RejestratorProxy()
        {
            // Every proxy works on the one Database.GetInstance, so a transaction begun through
            // one proxy also covers commands built by any other.
            Database.GetInstance.OpenConnection(DB_FILE);
        }

        #region Polecenia

        private static Database Db
        {
            get { return Database.GetInstance; }
        }

        private static SqlCeCommand Command(string sql, params object[] values)
        {
            var cmd = new SqlCeCommand(sql);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            // The transaction is read when the command is built. A command built before
            // BeginTransaction does not join the transaction begun later.
            cmd.Transaction = Db.Transaction;
            return cmd;
        }

        private static void Execute(string sql, params object[] values)
        {
            Db.ExecuteNonQuery(Command(sql, values));
        }

        /// <summary>
        /// Wynik zapytania; DBNull i brak wiersza dają null.
        /// </summary>
        private static object Scalar(string sql, params object[] values)
        {
            object o = Db.ExecuteScalar(Command(sql, values));
            return o == DBNull.Value ? null : o;
        }

        private static int? ScalarInt(string sql, params object[] values)
        {
            object o = Scalar(sql, values);
            // Convert.ToInt32 accepts any numeric column type, such as a Count(*) returned as a
            // long. A non-numeric value throws.
            return o == null ? (int?)null : Convert.ToInt32(o);
        }

        private static DataTable Table(string sql, params object[] values)
        {
            // Every column is typed object, so values keep their database types and DBNull stays
            // in the row. Callers test for DBNull themselves.
            var table = new DataTable();
            SqlCeDataReader reader = Db.ExecuteReader(Command(sql, values));
            for (int i = 0; i < reader.FieldCount; i++)
                table.Columns.Add(reader.GetName(i), typeof(object));
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                    row[i] = reader.GetValue(i);
                table.Rows.Add(row);
            }
            // The table holds the values already read, so closing the reader here does not affect
            // what is returned.
            reader.Close();
            return table;
        }

        /// <summary>
        /// Wartość podana jako literał SQL ("null", liczba albo kod w apostrofach) jako wartość
        /// parametru; pusty tekst to także null.
        /// </summary>
        private static object Literal(string value)
        {
            // "NULL" matches in any case. "'ABC'" becomes ABC, while "12" stays the text "12" and
            // is not turned into a number.
            if (string.IsNullOrEmpty(value) || value.ToLower() == "null")
                return null;
            // Length > 1 keeps a lone apostrophe away from Substring(1, -1), which would throw.
            // "'" is returned unchanged.
            if (value.Length > 1 && value.StartsWith("'") && value.EndsWith("'"))
                return value.Substring(1, value.Length - 2);
            return value;
        }

        #endregion

        #region Transakcje

        public void BeginTransaction()
        {
            Db.BeginTransaction();
        }

        public void CommitTransaction()
        {
            Db.CommitTransaction();
        }

        public void RollbackTransaction()
        {
            Db.RollbackTransaction();
        }

        public bool InTransaction()
        {
            return Db.InTransaction;
        }

        #endregion

        #region Obszary i raptularze

        /// <summary>
        /// Obszar o danym adresie (części przychodzą nieprzycięte) z gatunkiem panującym i
        /// pierśnicą; każda wartość null, gdy jej brak.
        /// </summary>
        public void GetForestAddress(string o, string p, string w, out object id_obszaru, out object gatunek, out object piersnica)
        {
            // All three outputs start as null, so every early return leaves them all null.
            id_obszaru = gatunek = piersnica = null;
            int wydzielenie;
            // Only wydzielenie is compared as a number ("  5" gives 5). Oddzial and pododdzial are
            // compared as trimmed text.
            if (o == null || p == null || w == null || !int.TryParse(w.Trim(), out wydzielenie))
                return;
            DataTable t = Table("SELECT Id_obszaru, Gatunek, Piersnica FROM Obszar WHERE Oddzial = @p0 AND Pododdzial = @p1 AND Wydzielenie = @p2",
                                o.Trim(), p.Trim(), wydzielenie);
            if (t.Rows.Count == 0)
                return;
            // If several areas share the address, only the first row is used.
            id_obszaru = Convert.ToInt32(t.Rows[0][0]);
            gatunek = t.Rows[0][1] == DBNull.Value ? null : t.Rows[0][1];
            piersnica = t.Rows[0][2] == DBNull.Value ? null : t.Rows[0][2];
        }

        /// <summary>
        /// Wydzielenie niebędące liczbą zgłasza FormatException.
        /// </summary>
        public bool CheckAddressExist(string o, string p, string w)
        {
            int wydzielenie = int.Parse(w);
            return ScalarInt("SELECT Count(*) FROM Obszar WHERE Oddzial = @p0 AND Pododdzial = @p1 AND Wydzielenie = @p2", o, p, wydzielenie) > 0;
        }

        public bool DiaryExist(int? idObszaru, int rok)
        {
            return ScalarInt("SELECT Count(*) FROM Raptularz WHERE Id_obszaru = @p0 AND Rok = @p1", idObszaru, rok) > 0;
        }

        /// <summary>
        /// Raptularze obszaru z danego roku: Nr_raptularza, sztuk (drzew już wpisanych), gr_czyn
        /// i Status.
        /// </summary>
        public DataTable GetEstimationData(int rok, int? idObszaru)
        {
            // sztuk adds the six class counts over every diameter row of every species of the
            // diary. Rows summing to 3 and 4 give 7. A NULL class makes that row's sum NULL, and
            // SUM skips it. IFNULL turns a diary with no rows into 0.
            return Table(@"SELECT r.Nr_raptularza, (SELECT IFNULL(SUM(rp.Klasa_1 + rp.Klasa_2 + rp.Klasa_3 + rp.Klasa_A + rp.Klasa_B + rp.Klasa_C), 0)
                    FROM Raptularz_piersnica rp INNER JOIN Raptularz_gatunek rg ON rg.Id_gat_rap = rp.Id_gat_rap
                    WHERE rg.Nr_raptularza = r.Nr_raptularza) AS sztuk, r.Gr_czyn AS gr_czyn, r.Status
                FROM Raptularz r WHERE r.Rok = @p0 AND r.Id_obszaru = @p1", rok, idObszaru);
        }

        public int? GetSpeciesId(string code)
        {
            return ScalarInt("SELECT Id_gatunek FROM Gatunek WHERE Kod = @p0", code);
        }

        /// <summary>
        /// Rodzaj 0 to gatunek iglasty; gatunek to kod gatunku w bazie. Brak gatunku daje null,
        /// rodzaj -1 i gatunek null.
        /// </summary>
        public int? GetSpeciesId(string code, out int rodzaj, out string gatunek)
        {
            DataTable t = Table("SELECT Id_gatunek, Rodzaj, Kod FROM Gatunek WHERE Kod = @p0", code);
            // -1 and null are the not-found values. They are set before the lookup so that the
            // early return leaves them in place.
            rodzaj = -1;
            gatunek = null;
            if (t.Rows.Count == 0)
                return null;
            // A NULL Rodzaj keeps -1, the same value a missing species gives.
            if (t.Rows[0][1] != DBNull.Value)
                rodzaj = Convert.ToInt32(t.Rows[0][1]);
            gatunek = (string)t.Rows[0][2];
            return Convert.ToInt32(t.Rows[0][0]);
        }

        public int SaveSpecies(string code)
        {
            Execute("INSERT INTO Gatunek (Kod) VALUES (@p0)", code);
            // The new Id is read straight after the insert, through the same connection and
            // transaction. No other insert may run in between.
            return (int)ScalarInt("SELECT last_insert_rowid()");
        }

        public int? SaveNewForestSpecies(string code)
        {
            return SaveSpecies(code);
        }

        /// <summary>
        /// Gatunek raptularza na danym piętrze; zapisany raz, przy kolejnych wywołaniach zwraca
        /// ten sam Id_gat_rap.
        /// </summary>
        public int SaveNoteSpecies(int nr_raptularza, int pietro, int id_gatunek)
        {
            const string where = " FROM Raptularz_gatunek WHERE Nr_raptularza = @p0 AND Pietro = @p1 AND Id_gatunek = @p2";
            // Looking up first keeps one row per (Nr_raptularza, Pietro, Id_gatunek). A repeated
            // call returns the existing id instead of inserting again.
            int? id = ScalarInt("SELECT Id_gat_rap" + where, nr_raptularza, pietro, id_gatunek);
            if (id != null)
                return (int)id;
            Execute("INSERT INTO Raptularz_gatunek (Nr_raptularza, Pietro, Id_gatunek) VALUES (@p0, @p1, @p2)", nr_raptularza, pietro, id_gatunek);
            return (int)ScalarInt("SELECT last_insert_rowid()");
        }

        public void DeleteFromDiary(int nr_raptularza)
        {
            // This removes only the diameter rows and finds them through Raptularz_gatunek. It
            // must therefore run before DeleteFromDiarySpecies.
            Execute("DELETE FROM Raptularz_piersnica WHERE Id_gat_rap IN (SELECT Id_gat_rap FROM Raptularz_gatunek WHERE Nr_raptularza = @p0)", nr_raptularza);
        }

        public void DeleteFromDiarySpecies(int nr_raptularza)
        {
            // Run this after DeleteFromDiary. Once these rows are gone, the diary's diameter rows
            // can no longer be found by diary number.
            Execute("DELETE FROM Raptularz_gatunek WHERE Nr_raptularza = @p0", nr_raptularza);
        }

        public void InsertIntoDiaryBHD(int? stopien, int? id_gat_rap, int klasa_1, int klasa_2, int klasa_3, int klasa_A, int klasa_B, int klasa_C,
                                       int wysokosc_1, int wysokosc_2, int wysokosc_3, int wysokosc_4, int wysokosc_5)
        {
            // The arguments follow the column list, not the method's parameters: id_gat_rap is @p0
            // and stopien is @p1.
            Execute(@"INSERT INTO Raptularz_piersnica (Id_gat_rap, Stopien, Klasa_1, Klasa_2, Klasa_3, Klasa_A, Klasa_B, Klasa_C,
                    Wysokosc_1, Wysokosc_2, Wysokosc_3, Wysokosc_4, Wysokosc_5)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                id_gat_rap, stopien, klasa_1, klasa_2, klasa_3, klasa_A, klasa_B, klasa_C, wysokosc_1, wysokosc_2, wysokosc_3, wysokosc_4, wysokosc_5);
        }

        /// <summary>
        /// Przedział wysokości stopnia pierśnicy; stopień bez przedziału nie ogranicza wysokości.
        /// </summary>
        public void GetMinMaxHeight(int? stopien, out int min, out int max)
        {
            DataTable t = Table("SELECT Min, Max FROM Wysokosc WHERE Stopien = @p0", stopien);
            // With no row the band is 0 to int.MaxValue, so any height passes.
            min = t.Rows.Count == 0 ? 0 : Convert.ToInt32(t.Rows[0][0]);
            max = t.Rows.Count == 0 ? int.MaxValue : Convert.ToInt32(t.Rows[0][1]);
        }

        #endregion

        #region ROD

        /// <summary>
        /// Pozycje planu z kierunkiem przychodu podanym nazwą.
        /// </summary>
        public DataTable GetRodTable()
        {
            return Db.GetDataTable(@"SELECT p.Nr_poz_planu, p.Oddzial, p.Pododdzial, p.Wydzielenie, p.Gr_czynnosci, p.StatusRP, p.St_trudnosci,
                    p.Wspl_zwieksz, k.Nazwa AS Kier_przychodu
                FROM Plan_pozycja p LEFT JOIN Kierunek_przychodu k ON k.Id = p.Kier_przychodu");
        }

        public DataTable GetArticlesTable()
        {
            return Db.GetDataTable(@"SELECT a.Id_artykulu, a.Nr_artykulu, a.Nazwa_artykulu, a.Kod_gatunku, s.Id AS SortymentKod, a.Korowane,
                    a.Dlugosc_min, a.Dlugosc_max, s.Kod AS SortymentNazwa
                FROM Artykul a INNER JOIN Sortyment s ON s.Id = a.Id_sortymentu");
        }

        public void GetAssortmentByCode(string kod, out bool wielkowymiarowe, out bool zerdzie)
        {
            DataTable t = Table("SELECT Wielkowymiarowe, Zerdzie FROM Sortyment WHERE Kod = @p0", kod);
            // A flag counts only when it is stored as 1. Any other value, or a missing code, reads
            // as false.
            wielkowymiarowe = t.Rows.Count > 0 && Convert.ToInt32(t.Rows[0][0]) == 1;
            zerdzie = t.Rows.Count > 0 && Convert.ToInt32(t.Rows[0][1]) == 1;
        }

        /// <summary>
        /// Słowo flag kontroli KJW (bit 0x1: kontrole wyłączone, 0x4: potrącenia); 0, gdy nie
        /// ustawione.
        /// </summary>
        public int CheckKJWControls()
        {
            // ?? 0 covers both an empty Konfiguracja and a NULL column.
            return ScalarInt("SELECT Kontrole_kjw FROM Konfiguracja") ?? 0;
        }

        public int? GetDefaultContractorId()
        {
            // If several contractors are marked default, the first row returned is used.
            return ScalarInt("SELECT Id FROM Wykonawca WHERE Domyslny = 1");
        }

        public int? GetForesterId(string oper)
        {
            return ScalarInt(string.Format(RegisterSqls.SELECT_LESNICZY_BY_OPERATOR, oper));
        }

        public int? GetIncomeDir(string name)
        {
            return ScalarInt("SELECT Id FROM Kierunek_przychodu WHERE Nazwa = @p0", name);
        }

        public BindingList<string> GetIncomeDir()
        {
            var list = new BindingList<string>();
            // The list is sorted by name. A NULL Nazwa would make the string cast throw.
            foreach (DataRow row in Table("SELECT Nazwa FROM Kierunek_przychodu ORDER BY Nazwa").Rows)
                list.Add((string)row[0]);
            return list;
        }

        public int? GetMethodId(string name)
        {
            return ScalarInt("SELECT Id FROM Metoda WHERE Nazwa = @p0", name);
        }

        public int? GetTeamId(string name)
        {
            return ScalarInt("SELECT Id FROM Zespol WHERE Nazwa = @p0", name);
        }

        public int? GetAssortmentId(string kod)
        {
            return ScalarInt("SELECT Id FROM Sortyment WHERE Kod = @p0", kod);
        }

        public int? GetDiameterKindId(string kod)
        {
            return ScalarInt("SELECT Id FROM Rodzaj_srednicy WHERE Kod = @p0", kod);
        }

        public int? GetDamageId(string kod)
        {
            return ScalarInt("SELECT Id FROM Uszkodzenie WHERE Kod = @p0", kod);
        }

        /// <summary>
        /// Kod uwagi o danym opisie albo tekst "null", gdy jej nie ma.
        /// </summary>
        public string GetCommentCode(string description)
        {
            // The text "null" is what Literal reads back as a SQL null, so the result can go
            // straight into InsertRodItem's uwaga.
            return (string)Scalar("SELECT Kod FROM Uwaga WHERE Opis = @p0", description) ?? "null";
        }

        public int? GetMaxRODNr()
        {
            return ScalarInt("SELECT Nr_rod FROM Numery");
        }

        public int? GetMaxWoodNr()
        {
            return ScalarInt("SELECT Nr_sztuki FROM Numery");
        }

        public bool RODNrExist(int? nrRod, int nrSztuki)
        {
            return ScalarInt("SELECT Count(*) FROM Zakres WHERE Nr_sztuki = @p0", nrSztuki) > 0;
        }

        /// <summary>
        /// Pytanie do użytkownika, gdy numer sztuki stoi już w zakresie; pusty tekst, gdy nie stoi.
        /// </summary>
        public string CreateRODExistWarning(int? nrRod, int nrSztuki)
        {
            // If several ranges hold the number, the first row returned names the range.
            object numer = Scalar("SELECT Numer FROM Zakres WHERE Nr_sztuki = @p0", nrSztuki);
            if (numer == null)
                return string.Empty;
            return string.Format("Numer sztuki {0} występuje już w zakresie {1}. Czy zapisać sztukę w ROD nr {2}?", nrSztuki, numer, nrRod);
        }

        public void UpdatePlanDiffDeg(string stopien_trudnosci, string nr_poz_planu)
        {
            Execute("UPDATE Plan_pozycja SET St_trudnosci = @p0 WHERE Nr_poz_planu = @p1", stopien_trudnosci, nr_poz_planu);
        }

        public void InsertRodHead(int? idLesnictwa, string nr, string data, string nrPozPlanu, string kierPrzychodu, string metoda,
                                  int status, int wydruk, int ilosc, int masa, int jednostka, string wsplZwieksz)
        {
            // Text arguments go through Literal: "null" or an empty string store NULL, and quoted
            // codes lose their apostrophes. data and the numbers are bound as given.
            Execute(@"INSERT INTO Rod (Nr, Id_lesnictwa, Data, Nr_poz_planu, Id_kier_przychodu, Id_metody, Status, Wydruk, Ilosc, Masa, Jednostka, Wspl_zwieksz)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                Literal(nr), idLesnictwa, data, Literal(nrPozPlanu), Literal(kierPrzychodu), Literal(metoda), status, wydruk, ilosc, masa, jednostka, Literal(wsplZwieksz));
        }

        public void UpdateRodNumber(int? nr)
        {
            Execute("UPDATE Numery SET Nr_rod = @p0", nr);
        }

        public void InsertRodItem(int? nr, int nrSztuki, int stos, string o, string p, string w, string gatunek, string sortyment, int dlugosc,
                                  int szerokosc, int wysokosc, int? rodzajSrednicy, int? idWykonawcy, int? idUszkodzenia, int kora, string uwaga,
                                  int masa, int potracenie, int idArtykulu, int status)
        {
            // o, p and w do not go through Literal, so the text "null" is stored as text in them.
            Execute(@"INSERT INTO Rod_pozycja (Nr, Nr_sztuki, Stos, Oddzial, Pododdzial, Wydzielenie, Id_gatunku, Id_sortymentu, Dlugosc, Szerokosc,
                    Wysokosc, Id_rodzaju_srednicy, Id_wykonawcy, Id_uszkodzenia, Kora, Uwaga, Masa, Potracenie, Id_artykulu, Status)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19)",
                nr, nrSztuki, stos, o, p, w, Literal(gatunek), Literal(sortyment), dlugosc, szerokosc, wysokosc, rodzajSrednicy, idWykonawcy,
                idUszkodzenia, kora, Literal(uwaga), masa, potracenie, idArtykulu, status);
        }

        /// <summary>
        /// Zapamiętuje najwyższy zapisany numer sztuki.
        /// </summary>
        public void UpdateRodItemNumber(int nrSztuki)
        {
            // This only ever raises the number. 120 over a stored 118 is written; 100 over 118
            // leaves 118. A NULL is replaced by any value.
            Execute("UPDATE Numery SET Nr_sztuki = @p0 WHERE Nr_sztuki IS NULL OR Nr_sztuki < @p0", nrSztuki);
        }

        public void UpdateRangeTable(int? nr, string numer, int nrSztuki, int stos, string o, string p, string w, string gatunek, string sortyment,
                                     string data, int wysokosc)
        {
            Execute(@"INSERT INTO Zakres (Nr, Numer, Nr_sztuki, Stos, Oddzial, Pododdzial, Wydzielenie, Id_gatunku, Id_sortymentu, Data, Wysokosc)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                nr, numer, nrSztuki, stos, o, p, w, Literal(gatunek), Literal(sortyment), data, wysokosc);
        }

        public void UpdateRodHeadQuantity(int? nr, int masa)
        {
            // masa replaces the stored quantity; it is not added to it.
            Execute("UPDATE Rod SET Masa = @p0 WHERE Nr = @p1", masa, nr);
        }

        #endregion

        #region Wydruki

        /// <summary>
        /// Sześć kolumn: kod i szerokość małej, średniej i dużej czcionki drukarki.
        /// </summary>
        public SqlCeDataReader GetPrinterFontSizeSettings(string printer_name)
        {
            // The reader is returned open, and the caller must close it.
            return Db.ExecuteReader(Command("SELECT Mala, Mala_szerokosc, Srednia, Srednia_szerokosc, Duza, Duza_szerokosc FROM Drukarka WHERE Nazwa = @p0", printer_name));
        }

        /// <summary>
        /// Nazwa leśnictwa; pusta, gdy jej nie ma.
        /// </summary>
        public string GetForestDistrict()
        {
            DataTable t = Db.GetDataTable(RegisterSqls.SELECT_FROM_LESNICTWO);
            // Only the first row is read.
            return t.Rows.Count == 0 ? string.Empty : Convert.ToString(t.Rows[0]["Lesnictwo"]);
        }

        public string GetContractorName(int id)
        {
            DataTable t = Db.GetDataTable(string.Format(RegisterSqls.SELECT_FROM_WYKONAWCA, id));
            // The Kod column is what is returned as the name.
            return t.Rows.Count == 0 ? string.Empty : Convert.ToString(t.Rows[0]["Kod"]);
        }

        #endregion
    }
}
