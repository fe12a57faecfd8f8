/*
 * Carries the error raised for wrong dimensions in the OW assortment; of its check overrides only
 * length restricts anything, and its note text differs from the M1 and M2 group.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    internal class BladSortymentOW:BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu OW";

        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu OW";
        public BladSortymentOW(string adres_lesny,string gatunek,string id, StandingTreesStatus status)
            : base(adres_lesny,gatunek, HEADER, CAPTION, id, status)
        {

        }
        public override bool SprawdzDlugosc(float dlugosc)
        {
            // Accepts lengths from 1 to 100 inclusive or exactly 200: 50 and 200 pass, while 150
            // and 0.5 fail; 200 is matched by exact float equality, so 200.01 fails.
            return (dlugosc >= 1 && dlugosc <= 100) || (dlugosc == 200);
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
            get { return "OW"; }
        }

        public override string Uwagi
        {
            get { return "Masa w m3"; }
        }
    }
}
