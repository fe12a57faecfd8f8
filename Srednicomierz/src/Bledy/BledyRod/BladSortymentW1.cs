
/*
 * Gives W1-specific answers to the checks that BladSortyment declares; each Sprawdz override
 * returns true when the value passes. Length and diameter-kind rules depend on the coniferous
 * flag, width is never restricted, and the name and remark are fixed text.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    class BladSortymentW1: BladSortyment
    {
        /**
         * W1 sortiment
         * 270 cm przy iglastych a 250 cm przy liściastych
         */

        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu W1";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu W1";

        private bool iglaste;
        private float dlugosc;

        public BladSortymentW1(string adres_lesny, string gatunek, string id, StandingTreesStatus status, float dlugosc, bool iglaste)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {
            this.iglaste = iglaste;
            this.dlugosc = dlugosc;
        }

        public override bool SprawdzDlugosc(float dlugosc)
        {
            // The comparison is strict and reads the argument, not the stored field. For
            // coniferous wood 270 fails and 270.5 passes; otherwise the threshold is 250.
            if (iglaste) return dlugosc > 270;
            else return dlugosc > 250;
        }

        public override bool SprawdzSzerokosc(float szerokosc)
        {
            return true;
        }
            
        public override bool SprawdzWysokoscSrednica(float wysokosc_srednica)
        {
            // Strict comparison: a value of exactly 140 fails.
            return wysokosc_srednica > 140;
        }

        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            // This check uses the length stored by the constructor. A coniferous piece of 890 or
            // less accepts only BK, DG, DZ or WK. Longer or non-coniferous pieces accept any kind.
            if (iglaste && dlugosc <= 890)
            {
                switch (rd)
                {
                    case RodzajSrednicy.BK:
                    case RodzajSrednicy.DG:
                    case RodzajSrednicy.DZ:
                    case RodzajSrednicy.WK: return true;
                    default: return false;
                }
            }
            else return true;
        }
   
        public override string SortymentNazwa
        {
            get { return "W1"; }
        }

        public override string Uwagi
        {
            get
            {
                return "Masa w m3 (dla DG nie liczona)";
            }
        }
    }
}
