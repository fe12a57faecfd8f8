/*
 * Carries the error raised for wrong dimensions in the S10 assortment; unlike the others it stores
 * a diameter kind at construction, and that stored kind picks the height-diameter range, while the
 * kind passed to SprawdzRodzajSrednicy is checked on its own.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    internal class BladSortymentS10 : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wmiary dla sortymentu S10";

        private const string CAPTION = "Nieprawidłowy wmiary dla sortymentu S10";
        /// <summary>
        /// Set once in the constructor and read only by SprawdzWysokoscSrednica.
        /// </summary>
        private RodzajSrednicy rd;

        public BladSortymentS10(string adres_lesny, string gatunek,string id, StandingTreesStatus status,RodzajSrednicy rd)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {
            this.rd = rd;
        }
        public override bool SprawdzDlugosc(float dlugosc)
        {
            return (dlugosc >= 250);
        }

        public override bool SprawdzSzerokosc(float szerokosc)
        {
            return true;
        }

        public override bool SprawdzWysokoscSrednica(float wysokosc_srednica)
        {
            // BK allows 90 to 160 and WK 100 to 180, both inclusive; for example, 170 passes for
            // WK but fails for BK.
            if (rd == RodzajSrednicy.BK)
            {
                return (wysokosc_srednica >= 90) && (wysokosc_srednica <= 160);
            }
            else if (rd == RodzajSrednicy.WK)
            {
                return (wysokosc_srednica >= 100) && (wysokosc_srednica <= 180);
            }
            // Any other stored kind, such as DZ or BRAK, rejects every value.
            return false;
        }

        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            return (rd == RodzajSrednicy.BK)||(rd==RodzajSrednicy.WK);
        }

        public override string SortymentNazwa
        {
            get { return "S10"; }
        }

        public override string Uwagi
        {
            get { return "Masa w m3"; }
        }
    }
}
