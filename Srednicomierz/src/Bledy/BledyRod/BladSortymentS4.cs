/*
 * A BladSortyment rule for sortyment S4. Length must be one of a fixed set of values. The width,
 * wysokosc/srednica and RodzajSrednicy checks accept anything. The base constructor receives the
 * address, gatunek, id and status along with this class's CAPTION and HEADER.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    class BladSortymentS4 : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu S4";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu S4";

        public BladSortymentS4(string adres_lesny, string gatunek, string id, StandingTreesStatus status) : 
            base(adres_lesny, gatunek, CAPTION, HEADER, id, status)
        {}

        public override bool SprawdzDlugosc(float dlugosc)
        {
            // Only 50, 100, 110 and 120 pass, compared with exact float equality. 105 fails, and
            // so do 100.5 or a computed 99.9999.
            return dlugosc == 50 || dlugosc == 100 || dlugosc == 110 || dlugosc == 120;            
        }

        public override bool SprawdzSzerokosc(float szerokosc)
        {
            return true;
        }

        public override bool SprawdzWysokoscSrednica(float wysokosc_srednica)
        {
            return true;
        }

        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            return true;
        }

        public override string SortymentNazwa
        {
            get { return "S4"; }
        }

        public override string Uwagi
        {
            get { return ""; }
        }
    }
}
