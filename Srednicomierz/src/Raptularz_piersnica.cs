/*
 * Read-only record that holds a forest address, a nullable Stopien, a nullable species id, six
 * Klasa integers and five Wysokosc integers. The constructor copies each argument into a private
 * field, and the getter-only properties return those fields, so an instance does not change after
 * it is constructed.
 */
namespace Srednicomierz
{
	public class Raptularz_piersnica
	{
		private string _adres_lesny;
		/// <summary>
		/// Only Stopien and Id_gat_rap can hold null, and they do so when the constructor receives
		/// null; the other numeric fields always hold a value.
		/// </summary>
		private int? _stopien = null;
		private int? _id_gat_rap = null;
		private int _Klasa_1;
		private int _Klasa_2;
		private int _Klasa_3;
		private int _Klasa_A;
		private int _Klasa_B;
		private int _Klasa_C;
		private int _Wysokosc_1;
		private int _Wysokosc_2;
		private int _Wysokosc_3;
		private int _Wysokosc_4;
		private int _Wysokosc_5;


		public string Adres_lesny { get { return _adres_lesny; } }
		public int? Stopien { get { return _stopien; } }
		public int? Id_gat_rap { get { return _id_gat_rap; } }
		public int Klasa_1 { get { return _Klasa_1; }}
		public int Klasa_2 { get { return _Klasa_2; }}
		public int Klasa_3 { get { return _Klasa_3; }}
		public int Klasa_A { get { return _Klasa_A; }}
		public int Klasa_B { get { return _Klasa_B; }}
		public int Klasa_C { get { return _Klasa_C; }}
		public int Wysokosc_1 { get { return _Wysokosc_1; } }
		public int Wysokosc_2 { get { return _Wysokosc_2; } }
		public int Wysokosc_3 { get { return _Wysokosc_3; } }
		public int Wysokosc_4 { get { return _Wysokosc_4; }}
		public int Wysokosc_5 { get { return _Wysokosc_5; }}

		/// <summary>
		/// Parameters share their names with the properties, so each assignment writes through the
		/// this._ fields. Arguments are stored as given, with no validation or range checks.
		/// </summary>
		public Raptularz_piersnica( 
			string Adres_lesny,
			int? Stopien,
			int? Id_gat_rap,
			int Klasa_1,
			int Klasa_2,
			int Klasa_3,
			int Klasa_A,
			int Klasa_B,
			int Klasa_C,
			int Wysokosc_1,
			int Wysokosc_2,
			int Wysokosc_3,
			int Wysokosc_4,
			int Wysokosc_5)
		{
			this._adres_lesny = Adres_lesny;
			this._stopien = Stopien;
			this._id_gat_rap = Id_gat_rap;
			this._Klasa_1 = Klasa_1;
			this._Klasa_2 = Klasa_2;
			this._Klasa_3 = Klasa_3;
			this._Klasa_A = Klasa_A;
			this._Klasa_B = Klasa_B;
			this._Klasa_C = Klasa_C;
			this._Wysokosc_1 = Wysokosc_1;
			this._Wysokosc_2 = Wysokosc_2;
			this._Wysokosc_3 = Wysokosc_3;
			this._Wysokosc_4 = Wysokosc_4;
			this._Wysokosc_5 = Wysokosc_5;

		}
	}
}
