/*
 * Dimension error for assortment S3b, whose header and caption are fixed constants. Length and
 * width always pass. Height or diameter is range-checked only when the diameter kind stored at
 * construction is DZ, and SprawdzRodzajSrednicy rejects any kind other than DZ.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    class BladSortymentS3b : BladSortyment
    {
        #region Stale

        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu S3b";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu S3b";

        #endregion

        #region Pola

        /// <summary>
        /// The kind captured at construction is read by SprawdzWysokoscSrednica, not taken from the
        /// argument of SprawdzRodzajSrednicy.
        /// </summary>
        private RodzajSrednicy rd;

        #endregion

        #region METODY

        #region Przeciazenia

        public BladSortymentS3b(string adres_lesny, string gatunek,string id,StandingTreesStatus status,RodzajSrednicy rd):
            base(adres_lesny,gatunek,HEADER,CAPTION,id,status)
        {
            this.rd = rd;
        }

        #endregion

        public override bool SprawdzDlugosc(float dlugosc)
        {
            return true;
        }

        public override bool SprawdzSzerokosc(float szerokosc)
        {
            return true;
        }

        public override bool SprawdzWysokoscSrednica(float wysokosc_srednica)
        {
            // The 70–140 inclusive range applies when the kind given to the constructor is DZ,
            // the kind S3b requires. Any value passes otherwise.
            return (rd == RodzajSrednicy.DZ) ? (wysokosc_srednica >= 70f && wysokosc_srednica <= 140f) : true;
        }

        /// <summary>
        /// The parameter shadows the field rd, so only the passed value is tested: DZ gives true,
        /// and any other kind gives false.
        /// </summary>
        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            return (rd == RodzajSrednicy.DZ);
        }

        #endregion

        #region WLASCIWOSCI

        public override string SortymentNazwa
        {
            get { return "S3b"; }
        }

        public override string Uwagi
        {
            get { return "Masa w m3"; }
        }

        #endregion
    }
}
