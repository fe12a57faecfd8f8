/*
 * Carries the error raised for wrong dimensions in the ZO/ZP assortment; all four check overrides
 * return true, so the class contributes only its name and note text.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    internal class BladSortymentZOZP : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu ZO/ZP";

        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu ZO/ZP";
        public BladSortymentZOZP(string adres_lesny, string gatunek,string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {

        }
        public override bool SprawdzDlugosc(float dlugosc)
        {
            // No length is rejected, including zero or negative values.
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
            // Unlike the other assortment names, this one includes a slash.
            get { return "ZO/ZP"; }
        }

        public override string Uwagi
        {
            get { return "Masa w mp"; }
        }
    }
}
