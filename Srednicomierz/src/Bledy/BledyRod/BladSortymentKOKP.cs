/*
 * Assortment error for KO/KP. Its checks accept a length and width of at least 100 and a
 * height/diameter of at least 50, and accept any diameter kind. It reports the name KO/KP and a
 * fixed Uwagi note. Because it derives from BladSortyment, BledyRod counts it as an assortment
 * error.
 */
namespace Srednicomierz.Bledy.BledyRod
{
	internal class BladSortymentKOKP : BladSortyment
	{
        private const string HEADER = "Nieprawidłowy wymiary dla sortymentu KO/KP";
        private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu KO/KP";

		public BladSortymentKOKP(string adres_lesny, string gatunek, string id, StandingTreesStatus status)
			: base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
		{
		}

		public override bool SprawdzDlugosc(float dlugosc)
		{
			// The bound is inclusive: 100 passes and 99.9 fails. The same holds for width.
			return dlugosc >= 100;
		}

		public override bool SprawdzSzerokosc(float szerokosc)
		{
			return szerokosc >= 100;
		}

		public override bool SprawdzWysokoscSrednica(float wysokosc_srednica)
		{
			return wysokosc_srednica >= 50;
		}

        /// <summary>
        /// No diameter kind is rejected for this assortment.
        /// </summary>
        public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd)
        {
            return true;
        }

        public override string SortymentNazwa
		{
			get { return "KO/KP"; }
		}

		public override string Uwagi
		{
			get { return "Masa w mp"; }
		}
	}
}
