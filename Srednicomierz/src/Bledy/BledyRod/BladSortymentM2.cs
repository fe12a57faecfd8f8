/*
 * Carries the error raised for wrong dimensions in the M2 assortment; every check override returns
 * true, so no length, width, height-diameter or diameter kind is rejected, and the class supplies
 * mainly the name M2 and its note text.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    internal class BladSortymentM2 : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu M2";

        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu M2";
        public BladSortymentM2(string adres_lesny, string gatunek,string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {

        }
        public override bool SprawdzDlugosc(float dlugosc)
        {
            // Any length passes, including zero or negative values.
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

        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            return true;
        }

        public override string SortymentNazwa
        {
            get { return "M2"; }
        }

        public override string Uwagi
        {
            get { return "Masa w mp"; }
        }
    }
}
