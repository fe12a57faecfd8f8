/*
 * Creates its own RejestratorProxy and passes species lookups, species saves and per-note species
 * saves straight to it, returning the proxy's results unchanged.
 */
#region Using Directives


#endregion

namespace Srednicomierz
{
	using Rejestrator;

	public class Gatunek
	{
		private RejestratorProxy proxy;

		public Gatunek()
		{
			proxy = new RejestratorProxy();
		}
		public int? Id_Gatunek(string gatSrednicomierz)
		{
			return proxy.GetSpeciesId(gatSrednicomierz);
		}

		public int ZapiszGatunek(string gatSrednicomierz)
		{
			return proxy.SaveSpecies(gatSrednicomierz);
		}

		public int ZapiszRaptularzGatunek(int nr_raptularza, int pietro, int id_gatunek)
		{
			return proxy.SaveNoteSpecies(nr_raptularza, pietro, id_gatunek);
		}

	}
}
