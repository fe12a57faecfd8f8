using System;
using Rejestrator;

namespace Srednicomierz
{
	/// <summary>
	/// Klasa: Obszar Rod
	/// Klasę wykorzystujemy do zaznaczanie numerow stosu do ktorych wygenerujemy etykiety
	/// </summary>
	public class ObszarRod
	{
		public int Oid { get; private set; }

		private static int _increment = 1;

		//adres lesny:
		private string _o;
		private string _p;
		private string _w;

		//wyjatek sytuacji, gdy uzytkownik wprowadzi zly adres z zewnatrz, i moze byc nadpisany:
		public bool Bledny { get; set; } 

		/// <summary>
		/// Metoda do ktorej podstawiamy tekst w adresie lesnym,
		/// moym nastepnie ustrukturyzowac do poszczegolnych adresow: np. O, P i W
		/// </summary>
		public string AdresLesny
		{
			get
			{
				// Example: O "12", P "a", W "01" gives "12    -a   -01".
				return this._o.Trim().PadRight(6, ' ') + "-" + this._p.Trim().PadRight(4, ' ') + "-" + this._w;
			}
			private set
			{
				// The setter reads fixed columns and needs at least 12 characters: O from 0-5, P
				// from 6-9, W from 10-11. Shorter input throws.
				this._o = value.Substring(0, 6).Trim().PadRight(6, ' ');
				this._p = value.Substring(6, 4).Trim().PadRight(4, ' ');
				this._w = value.Substring(10, 2).Trim();
			}

		}

		/// <summary>
		/// Status ramki post drzewnej przyporzadkowana dla danego adresu lesnego (RP)
		/// </summary>
		public StandingTreesStatus RP { get; private set; }

		public ObszarRod(string adresLesny, StandingTreesStatus status)
		{
			this.Bledny = false;
			string[] adres = adresLesny.Split('-');
			// An address of three or more dash parts is split on the dashes; any other goes through
			// the setter's fixed columns.
			if (adres.Length > 2)
			{
				_o = adres[0].Trim().PadRight(6, ' ');
				_p = adres[1].PadRight(4, ' ');
				_w = adres[2];
			}
			else
				this.AdresLesny = adresLesny;
			this.RP = status;
			// Ids start at 1 and grow by one with each instance for the whole process run.
			this.Oid = ObszarRod._increment++;
		}
	}
}
