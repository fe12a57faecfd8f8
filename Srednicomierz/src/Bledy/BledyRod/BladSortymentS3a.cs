/*
 * A BladSortyment rule for sortyment S3a. Length has only a lower bound. The width,
 * wysokosc/srednica and RodzajSrednicy checks accept every value. The address, gatunek, id and
 * status go to the base constructor together with this class's CAPTION and HEADER.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    class BladSortymentS3a : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu S3a";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu S3a";

        public BladSortymentS3a(string adres_lesny, string gatunek, string id, StandingTreesStatus status) : 
            base(adres_lesny, gatunek, CAPTION, HEADER, id, status)
        {}

        /// <summary>
        /// There is no upper limit. 250 passes, 249.9 fails, and any length of 250 or more passes,
        /// however large.
        /// </summary>
        public override bool SprawdzDlugosc(float dlugosc)
        {
            return dlugosc >= 250;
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
            get { return "S3a"; }
        }

        public override string Uwagi
        {
            get { return "Masa w mp"; }
        }
    }
}
