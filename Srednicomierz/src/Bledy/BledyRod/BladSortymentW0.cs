/*
 * Dimension rules for the W0 assortment. They depend on a coniferous flag and a length, both fixed
 * in the constructor. Length must exceed 270 for coniferous wood and 250 otherwise. Height or
 * diameter must exceed 140, and width is not checked. Diameter type is restricted only for
 * coniferous wood whose stored length is at most 890.
 */
namespace Srednicomierz.Bledy.BledyRod
{

    class BladSortymentW0 : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu W0";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu W0";

        private bool iglaste;
        /// <summary>
        /// Stored length read only by SprawdzRodzajSrednicy; SprawdzDlugosc checks its own argument
        /// instead.
        /// </summary>
        private float dlugosc;

        public BladSortymentW0(string adres_lesny, string gatunek, string id, StandingTreesStatus status, float dlugosc, bool iglaste)
            : base(adres_lesny, gatunek, CAPTION, HEADER, id, status)
        {
            this.iglaste = iglaste;
            this.dlugosc = dlugosc;
        }

        public override bool SprawdzDlugosc(float dlugosc)
        {
            if (iglaste)
            {
                // The comparison is strict: 260 fails here but passes the non-coniferous limit of
                // 250.
                return dlugosc > 270;
            }
            return dlugosc > 250;
        }

        public override bool SprawdzSzerokosc(float szerokosc)
        {
            return true;
        }

        public override bool SprawdzWysokoscSrednica(float wysokosc_srednica)
        {
            return wysokosc_srednica > 140;
        }

        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            // Coniferous with stored length 890 allows only BK, DG, DZ or WK; at 890.5, or for
            // non-coniferous wood, any type passes.
            if (iglaste && dlugosc <= 890)
            {
                return rd == RodzajSrednicy.BK
                    || rd == RodzajSrednicy.DG
                    || rd == RodzajSrednicy.DZ
                    || rd == RodzajSrednicy.WK;
            }
            return true;
        }

        public override string SortymentNazwa
        {
            get
            {
                return "W0";
            }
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
