/*
 * Holds one article row: a species code, an assortment code and name, a debarking value and a
 * length range, built either directly or from a DataRow. FromDataRow reads fixed column names and
 * parses the numeric columns through their string form, so it accepts values stored either as
 * numbers or as digit strings.
 */
namespace Srednicomierz.ROD
{
    using System;
    using System.Data;

    /// <summary>
    /// Klasa reprezentuje artykul, na który załadunek dany gatunek w określonym sortymencie.
    /// </summary>
    public class Artykul
    {
        public int Id { get; set; }
        public string Numer { get; set; }
        public string Nazwa { get; set; }
        public string KodGatunku { get; set; }
        public int SortymentKod { get; set; }
        public int Korowanie { get; set; }
        public int DlugoscMin { get; set; }
        public int DlugoscMax { get; set; }
        public string SortymentNazwa { get; set; }

        public Artykul(int id,string numer,string nazwa,string kod,int sortymentKod,int korowanie,int dlugoscMin,
                       int dlugoscMax,string sortymentNazwa) 
        {
            Id = id;
            Numer = numer;
            Nazwa = nazwa;
            KodGatunku = kod;
            SortymentKod = sortymentKod;
            Korowanie = korowanie;
            DlugoscMin = dlugoscMin;
            DlugoscMax = dlugoscMax;
            SortymentNazwa = sortymentNazwa;
        }

        /// <summary>
        /// A missing column throws ArgumentException from the DataRow indexer; a DBNull numeric
        /// value becomes an empty string, which makes Int32.Parse throw FormatException, and a
        /// DBNull text column throws InvalidCastException on the string cast.
        /// </summary>
        internal static Artykul FromDataRow(DataRow row)
        {
            var id = row["Id_artykulu"];
            var numer = row["Nr_artykulu"];
            var nazwa = row["Nazwa_artykulu"];
            var kod = row["Kod_gatunku"];
            var sortyment_kod = row["SortymentKod"];
            var korowanie = row["Korowane"];
            var dlugosc_min = row["Dlugosc_min"];
            var dlugosc_max = row["Dlugosc_max"];
            var sortyment = row["SortymentNazwa"];

            // Argument order must match the constructor; for example, the species code read from
            // Kod_gatunku lands in KodGatunku.
            return new Artykul(Int32.Parse(id.ToString()), (string)numer, (string)nazwa, (string)kod, 
                               Int32.Parse(sortyment_kod.ToString()), Int32.Parse(korowanie.ToString()), 
                               Int32.Parse(dlugosc_min.ToString()), Int32.Parse(dlugosc_max.ToString()), (string)sortyment);
            
        }
    }
}
