/*
 * Species lookup for LesnikDict that also stores the proxy's out values in Rodzaj and Gatunek.
 */
#region Using Directives

using Rejestrator;

#endregion

namespace Srednicomierz
{
	using PomiaryRod;

	public class GatunekDic : LesnikDict
	{
		public int Rodzaj { get; private set; }

		public string Gatunek { get; private set; }

		public override int? Id(string strValue)
		{
			int rodzaj;
			string gatunek;
			int? id = proxy.GetSpeciesId(strValue, out rodzaj, out gatunek);
			// Overwritten on every call, even when id is null.
			this.Rodzaj = rodzaj;
			this.Gatunek = gatunek;
			return id;
		}

	}
}
