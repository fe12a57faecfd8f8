namespace Srednicomierz.Bledy.BledyRod
{
	/// <summary>
	/// For S11 only the diameter type can fail, because the three dimension checks always return
	/// true.
	/// </summary>
	class BladSortymentS11 : BladSortyment
	{
		private const string HEADER = "Nieprawidłowy wymiary dla sortymentu S11";
		private const string CAPTION = "Nieprawidłowy wymiary dla sortymentu S11";


		public BladSortymentS11(string adres_lesny, string gatunek, string id, StandingTreesStatus status)
			: base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
		{
		}

		/// <summary>
		/// Na okres przejściowy zezwalam na wszelkie wymiary dla sortymentu s11
		/// </summary>
		public override bool SprawdzDlugosc(float dlugosc) {
			return true;
		}

		/// <summary>
		/// Na okres przejściowy zezwalam na wszelkie wymiary dla sortymentu s11
		/// </summary>
		public override bool SprawdzSzerokosc(float szerokosc) {
			return true;
		}

		/// <summary>
		/// Na okres przejściowy zezwalam na wszelkie wymiary dla sortymentu s11
		/// </summary>
		public override bool SprawdzWysokoscSrednica(float wysokosc_srednica) {
			return true;
		}
		/// <summary>
		/// Na okres przejściowy zezwalam na rodzaje średnicy typu WK lub W.
		/// </summary>
		public override bool SprawdzRodzajSrednicy(RodzajSrednicy rd) {
			// Every other RodzajSrednicy value fails the check.
			return rd == RodzajSrednicy.W || rd == RodzajSrednicy.WK;
		}

		public override string SortymentNazwa {
			// Sortyment.SortymentDb maps the device code S11 to the database grade C/S.
			get { return "S11"; }
		}

		public override string Uwagi {
			get
			{
				// The note tells the reader that volume for this grade is in cubic metres.
				return "Masa w m3";
			}
		}
	}
}
