namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// PP is checked on length only. Width, height or diameter, and diameter kind always pass.
    /// </summary>
    internal class BladSortymentPP:BladSortyment
    {
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu PP";

        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu PP";
        public BladSortymentPP(string adres_lesny,string gatunek,string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek,HEADER, CAPTION, id, status)
        {

        }
        /// <summary>
        /// Accepts 200 to 600 inclusive.
        /// </summary>
        public override bool SprawdzDlugosc(float dlugosc)
        {
            // The bounds are float and inclusive: 200 and 600 pass, while 199.9 and 600.1 fail.
            return (dlugosc >= 200 && dlugosc <= 600);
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
            get { return "PP"; }
        }

        public override string Uwagi
        {
            get { return "Masa w m3"; }
        }
    }
}
