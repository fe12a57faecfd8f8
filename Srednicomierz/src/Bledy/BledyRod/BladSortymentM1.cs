/*
 * Carries the error raised for wrong dimensions in the M1 assortment and supplies its
 * per-dimension checks as BladSortyment overrides; only length is restricted, while width,
 * height-diameter and diameter kind are accepted whatever their value.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    internal class BladSortymentM1 : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu M1";

        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu M1";
        public BladSortymentM1(string adres_lesny, string gatunek,string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {

        }
        public override bool SprawdzDlugosc(float dlugosc)
        {
            // Inclusive lower bound with no upper limit: 150 passes, 149.9 fails.
            return (dlugosc>=150);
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
            get { return "M1"; }
        }

        public override string Uwagi
        {
            // M2, S2b and ZO/ZP return the same note text.
            get { return "Masa w mp"; }
        }
    }
}
