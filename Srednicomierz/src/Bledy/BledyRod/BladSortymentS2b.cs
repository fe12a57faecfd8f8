/*
 * Carries the error raised for wrong dimensions in the S2b assortment; all four check overrides
 * return true, so no measurement is rejected here, and the class supplies only the S2b name, its
 * note text and its header.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    internal class BladSortymentS2b : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu S2b";

        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu S2b";
        public BladSortymentS2b(string adres_lesny, string gatunek,string id, StandingTreesStatus status)
            : base(adres_lesny,gatunek, HEADER, CAPTION, id, status)
        {

        }
        public override bool SprawdzDlugosc(float dlugosc)
        {
            // Any length passes, whatever its value.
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
            get { return "S2b"; }
        }

        public override string Uwagi
        {
            get { return "Masa w mp"; }
        }
    }
}
