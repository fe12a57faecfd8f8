/*
 * Dimension rules for the PM assortment, where only length is restricted and all other dimensions
 * pass. The same text goes to the base class as both caption and header.
 */
namespace Srednicomierz.Bledy.BledyRod
{

    class BladSortymentPM : BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu PM";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu PM";

        public BladSortymentPM(string adres_lesny, string gatunek, string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, CAPTION, HEADER, id, status)
        {
        }

        public override bool SprawdzDlugosc(float dlugosc)
        {
            // The bounds are inclusive, so 200 and 600 pass, while 199.5 and 600.5 fail.
            return dlugosc >= 200 && dlugosc <= 600;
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
            get
            {
                return "PM";
            }
        }

        public override string Uwagi
        {
            get
            {
                return "Masa w m3";
            }
        }

    }
}
