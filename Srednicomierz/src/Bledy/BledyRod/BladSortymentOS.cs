/*
 * A BladSortyment rule for sortyment OS. Only the length is limited. The width, wysokosc/srednica
 * and RodzajSrednicy checks always return true. The constructor passes the address, gatunek, id
 * and status to the base together with this class's CAPTION and HEADER texts.
 */
namespace Srednicomierz.Bledy.BledyRod
{
    class BladSortymentOS : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu OS";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu OS";

        public BladSortymentOS(string adres_lesny, string gatunek, string id, StandingTreesStatus status) :
            base(adres_lesny, gatunek, CAPTION, HEADER, id, status)
        {}

        /// <summary>
        /// Length must be from 1 to 100 inclusive, or exactly 200. So 1, 100 and 200 pass, while
        /// 0.5, 150 and 100.5 fail. The test at 200 is exact float equality, so 199.99 fails.
        /// </summary>
        public override bool SprawdzDlugosc(float dlugosc)
        {
            return (dlugosc >= 1 && dlugosc <= 100) || dlugosc == 200;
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
            get { return "OS"; }
        }

        public override string Uwagi
        {
            get { return "Masa w m3"; }
        }
    }
}
