/*
 * Holds the SQL text used against the registration database, as composite format strings whose {n}
 * markers must be filled in, for example with String.Format, before the text is valid SQL. The
 * select strings either count rows, where a nonzero count means a match, or read single columns.
 * The update, delete and insert strings change orders, work statements, their positions,
 * contractors, users, dictionaries and the Numery counters.
 */
namespace Rejestrator.BaseManagement
{
    /// <summary>
    /// Only static readonly strings, so the class holds no state and its order of use is up to its
    /// callers.
    /// </summary>
    internal static class RegisterSqls
    {
        /// <summary>
        /// {1} goes in without quotes here, unlike the activity code in the next query, so the
        /// caller supplies any quoting.
        /// </summary>
        public static readonly string SELECT_CZYNNOSC_FROM_PLAN_POZYCJA_ON_ZESTAWIENIE_POZYCJA = @"SELECT Count(*)
            FROM Plan_czynnosc
            WHERE Nr_poz_planu = {0} AND Czynnosc = {1}";

        /// <summary>
        /// The count is nonzero only when activity {1} of work statement {0} also appears among the
        /// positions of the order that the statement points to through Nr_zlecenia.
        /// </summary>
        public static readonly string SELECT_CZYNNOSC_FROM_ZLECENIE_ON_ZESTAWIENIE_POZYCJA = @"SELECT Count(*) 
                        FROM Zestawienie_prac_pozycja zpp 
                        INNER JOIN Zestawienie_prac zp ON zp.Nr = zpp.Nr 
                        INNER JOIN Zlecenie ON Zlecenie.Nr = zp.Nr_zlecenia 
                        INNER JOIN Zlecenie_pozycja zPos ON zPos.Nr = Zlecenie.Nr AND zpp.Czynnosc = zPos.Czynnosc 
                        WHERE zpp.Nr = {0} AND zpp.Czynnosc = '{1}'";

        public static readonly string SELECT_FROM_ZLECENIE = "SELECT Nr_poz_planu FROM Zlecenie_pozycja WHERE Nr = {0}";

        public static readonly string SELECT_LESNICZY_BY_OPERATOR = "SELECT Id FROM Lesniczy WHERE Operator = '{0}'";

        /// <summary>
        /// This and the next two counts are zero when no order, work statement or project position
        /// names issuer {0}.
        /// </summary>
        public static readonly string SELECT_COUNT_FROM_ZLECENIE_BY_ID_WYD = "SELECT Count(*) FROM Zlecenie WHERE Id_wyd = {0}";

        public static readonly string SELECT_COUNT_FROM_ZESTAWIENIE_PRAC_BY_ID_WYD = "SELECT Count(*) FROM Zestawienie_prac WHERE Id_wyd = {0}";

        public static readonly string SELECT_COUNT_FROM_PROJEKT_POZYCJA_BY_ID_WYD = "SELECT Count(*) FROM PROJEKT_POZYCJA WHERE Id_wyd = {0}";

        /// <summary>
        /// Finds the contractor through the order's Id_wykonawcy, so at most the one contractor of
        /// order {0} comes back.
        /// </summary>
        public static readonly string SELECT_ORDER_CONTRACTOR = "SELECT w.Id, w.Nr_adresowy, w.Kod, w.Nazwa, w.Status FROM Wykonawca w  INNER JOIN Zlecenie z On z.Id_wykonawcy = w.Id WHERE z.Nr = {0}";

        /// <summary>
        /// MAX returns NULL on an empty Lesniczy table, so a scalar read then gets DBNull rather
        /// than a number.
        /// </summary>
        public static readonly string SELECT_MAX_USER_NUMBER = "SELECT MAX(Id) FROM Lesniczy";

        /// <summary>
        /// {1} is a column name, not a value: formatting with 12, "Status", "0" gives "... WHERE
        /// Nr_poz_planu = 12 AND Status = 0".
        /// </summary>
        public static readonly string IS_SAME_VALUE_IN_PLAN = "SELECT Count(*) FROM Plan_pozycja WHERE Nr_poz_planu = {0} AND {1} = {2}";
        /// <summary>
        /// Table {0} and column {1} are identifiers put into the text, so one string serves every
        /// table.
        /// </summary>
        public static readonly string IS_VALUE_IN_BASE = "SELECT Count(*) FROM {0} WHERE {1} = {2}";

        public static readonly string SELECT_PLAN_POS_NR = "SELECT DISTINCT Nr_poz_planu FROM Plan_pozycja";

        public static readonly string SELECT_ACTIVITIES_DIC = "SELECT Kod FROM Czynnosc";

        /// <summary>
        /// Counts positions of order {0} whose matching plan activity, joined on plan position and
        /// activity, has status 2 or 130.
        /// </summary>
        public static readonly string SELECT_FROM_ZLECENIE_POZYCJA = "SELECT Count(*) FROM Zlecenie_pozycja zp, Plan_czynnosc pc WHERE zp.Nr_poz_planu = pc.Nr_poz_planu AND zp.Czynnosc = pc.Czynnosc AND (pc.Status = 2 OR pc.Status = 130) AND zp.Nr = {0}";

        /// <summary>
        /// No WHERE clause, so every Numery row is read.
        /// </summary>
        public static readonly string SELECT_NUMER_ZESTAWIENIA_FROM_NUMERY = "SELECT Nr_zestawienia FROM Numery";

        public static readonly string SELECT_NUMER_ZLECENIA_FROM_NUMERY = "SELECT Nr_zlecenia FROM Numery";

        public static readonly string SELECT_ORDERS_COUNT_BY_ORDER_ID = "SELECT Count(*) FROM Zlecenie WHERE Nr = {0}";

        public static readonly string SELECT_STATUS_FROM_ZLECENIE = "SELECT Status FROM Zlecenie WHERE Nr = {0}";

        public static readonly string SELECT_STATUS_FROM_ZESTAWIENIE = "SELECT Status FROM Zestawienie_prac WHERE Nr = {0}";
        
        public static readonly string SELECT_FROM_WYKONAWCA = "SELECT Nr_adresowy, Kod FROM Wykonawca WHERE Id = {0}";

        public static readonly string SELECT_FROM_LESNICTWO = "SELECT Obreb, Lesnictwo FROM Lesnictwo";

        public static readonly string SELECT_FROM_LESNICZY = "SELECT Operator, Haslo FROM Lesniczy WHERE Id = {0}";

        /// <summary>
        /// {0} names the table, which lets one string read Wydruk from more than one table.
        /// </summary>
        public static readonly string SELECT_WYDRUK = "SELECT Wydruk FROM {0} WHERE Nr = {1}";

        public static readonly string SELECT_WYDAJACY_WYKONAWCA_FROM_ZLECENIE = "SELECT Id_wyd, Id_wykonawcy FROM Zlecenie WHERE Nr = {0}";

        public static readonly string SELECT_FROM_NUMERY = "SELECT Nr_zlecenia, Nr_zestawienia, Puste FROM Numery";

        /// <summary>
        /// The arguments are not in text order: {1} is the Kod key in the WHERE, {2} the
        /// description and {3} the status.
        /// </summary>
        public static readonly string UPDATE_DIC_VALUES = "UPDATE {0} SET Opis = '{2}', Status = {3} WHERE Kod = '{1}'";

        public static readonly string UPDATE_DESCRIPTION = "UPDATE Uwaga SET Opis = '{1}' WHERE Kod = '{0}'";

        /// <summary>
        /// {0} is the key in the WHERE, and {1} to {4} are the new values; the next string uses the
        /// same layout.
        /// </summary>
        public static readonly string UPDATE_ZLECENIE = "UPDATE Zlecenie SET  Id_wyd = {1} , Id_wykonawcy = {2}, Wydruk = {3}, Status = {4} WHERE Nr = {0}";

        public static readonly string UPDATE_ZESTAWIENIE = "UPDATE Zestawienie_prac SET  Id_wyd = {1} , Id_wykonawcy = {2}, Wydruk = {3}, Status = {4} WHERE Nr = {0}";

        public static readonly string UPDATE_ORDER_STATUS = "UPDATE Zlecenie SET Status = {1} WHERE Nr = {0}";

        /// <summary>
        /// Takes seven arguments; {5} and {6}, Id and Operator, only select the row.
        /// </summary>
        public static readonly string UPDATE_LESNICZY = "UPDATE Lesniczy SET  Nr_adresowy = {0}, Nazwisko_i_imie = '{1}', Haslo = '{2}', Status = {3}, Haslo_stary_system = {4} WHERE Id = {5} AND Operator = '{6}'";

        /// <summary>
        /// No WHERE clause, so every Numery row gets the new number; the next string works the same
        /// way.
        /// </summary>
        public static readonly string UPDATE_NR_ZLECENIA = "UPDATE Numery SET Nr_zlecenia = {0}";

        public static readonly string UPDATE_NR_ZESTAWIENIA = "UPDATE Numery SET Nr_zestawienia = {0}";

        /// <summary>
        /// Kod {0} selects the row, and Id is among the values that get rewritten.
        /// </summary>
        public static readonly string UPDATE_WYKONAWCA = "UPDATE Wykonawca SET Id= {1}, Nr_adresowy = {2}, Nazwa = '{3}', Status = {4} WHERE Kod = '{0}'";

        public static readonly string DELETE_FROM_ZESTAWIENIE_POZYCJA = "DELETE FROM Zestawienie_prac_pozycja WHERE Nr = {0}";

        public static readonly string DELETE_FROM_ZESTAWIENIE = "DELETE FROM Zestawienie_prac WHERE Nr = {0}";

        public static readonly string DELETE_FROM_ZLECENIE_POZYCJA = "DELETE FROM Zlecenie_pozycja WHERE Nr = {0}";

        public static readonly string DELETE_FROM_ZLECENIE = "DELETE FROM Zlecenie WHERE Nr = {0}";

        public static readonly string DELETE_FROM_WYKONAWCA_BY_ID = "DELETE FROM WYKONAWCA WHERE ID = {0}";

        /// <summary>
        /// Kod goes in without quotes here, unlike the quoted Kod in the dictionary update and
        /// insert.
        /// </summary>
        public static readonly string DELETE_DIC_VALUES = "DELETE FROM {0} WHERE Kod = {1}";

        /// <summary>
        /// The date {2} sits in quotes, so it is passed as text.
        /// </summary>
        public static readonly string INSERT_INTO_ZLECENIE = "INSERT INTO Zlecenie(Nr, Id_wyd, Data, Id_wykonawcy, Wydruk, Status) VALUES({0}, {1}, '{2}', {3}, {4}, {5})";

        public static readonly string INSERT_INTO_ZESTAWIENIE = "INSERT INTO Zestawienie_prac(Nr, Id_wyd, Nr_zlecenia, Data, Id_wykonawcy, Wydruk, Status) VALUES({0}, {1}, {2}, '{3}', {4}, {5}, {6})";

        /// <summary>
        /// Sets only the statement counter and leaves the other two columns NULL; the next string
        /// sets only the order counter.
        /// </summary>
        public static readonly string INSERT_NR_ZESTAWIENIA_INTO_NUMERY = "INSERT INTO Numery(Nr_zlecenia, Nr_zestawienia, Puste)  VALUES(NULL, {0}, NULL)";

        public static readonly string INSERT_NR_ZLECENIA_INTO_NUMERY = "INSERT INTO Numery(Nr_zlecenia, Nr_zestawienia, Puste)  VALUES({0}, NULL, NULL)";

        /// <summary>
        /// Nine arguments, with the text columns quoted and the number columns not.
        /// </summary>
        public static readonly string INSERT_INTO_ZLECENIE_POZYCJA = "INSERT INTO Zlecenie_pozycja(Nr, Id_obszaru, Nr_poz_planu, Gr_czynnosci, Czynnosc, Jednostka_miary, Uwaga, Ilosc, Termin_wykonania)  VALUES({0},{1},{2},'{3}','{4}','{5}','{6}',{7},'{8}') ";

        public static readonly string INSERT_INTO_ZESTAWIENIE_PRAC_POZYCJA = "INSERT INTO Zestawienie_prac_pozycja(Nr, Czynnosc,Uwaga,St_trudnosci, Wspl_zwieksz, Ilosc_place,Jedn_miary_place,Ilosc_plan, Nr_poz_planu, Jedn_miary_plan)  VALUES({0},'{1}','{2}',{3},{4},{5},'{6}',{7},{8},'{9}') ";

        /// <summary>
        /// New dictionary entries always start with Status 0.
        /// </summary>
        public static readonly string INSERT_DIC_VALUES = "INSERT INTO {0}(Kod, Opis, Status) VALUES('{1}','{2}',0)";

        public static readonly string INSERT_DESCRIPTION = "INSERT INTO Uwaga(Kod, Opis) VALUES('{0}','{1}')";

        public static readonly string INSERT_INTO_WYKONAWCA = "INSERT INTO Wykonawca(Id, Nr_adresowy, Kod, Nazwa, Status) VALUES({0},{1},'{2}','{3}', 0)";

        /// <summary>
        /// Haslo {4} is not quoted here, while UPDATE_LESNICZY quotes its password.
        /// </summary>
        public static readonly string INSERT_INTO_LESNICZY = "INSERT INTO Lesniczy(Nr_adresowy, Nazwisko_i_imie, Id, Operator, Haslo, Status, Haslo_stary_system) VALUES({0},'{1}',{2},'{3}',{4},{5},{6})";
    }
}
