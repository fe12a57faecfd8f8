/*
 * Defines the S2a assortment's error entry for the address HTML report. It passes matching header
 * and caption text to the base, and supplies its assortment name and unit note.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// Every check passes, so this type never reports a dimension failure.
    /// </summary>
    class BladSortymentS2a : BladSortyment
    {        
        #region Stale

        /// <summary>
        /// Contains no ';', so the base's HeaderTR renders it as a single header cell.
        /// </summary>
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu S2a";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu S2a";

        #endregion

        #region METODY

        #region Przeciazenia

        /// <summary>
        /// Id and status go straight to the base. Unlike S3b, no diameter kind is stored, and no
        /// check below reads one.
        /// </summary>
        public BladSortymentS2a(string adres_lesny, string gatunek,string id,StandingTreesStatus status):
            base(adres_lesny,gatunek,HEADER,CAPTION,id,status)
        {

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
            return true;
        }

        /// <summary>
        /// Accepts any diameter kind, where S3b demands DZ.
        /// </summary>
        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            return true;
        }

        #endregion

        #region WLASCIWOSCI

        /// <summary>
        /// This fixed name matches the assortment named in HEADER and CAPTION.
        /// </summary>
        public override string SortymentNazwa
        {
            get { return "S2a"; }
        }

        public override string Uwagi
        {
            // Unit note shown for this assortment.
            get { return "Masa w mp"; }
        }

        #endregion
    }
}
