/*
 * Asks a new RejestratorProxy whether a ROD number and piece number already exist, and fetches the
 * matching warning text the same way.
 */
using Rejestrator;
namespace Srednicomierz
{
	public static class BZakresDic
	{
		public static bool NrExist(int? nrRod, int nrSztuki)
		{
			RejestratorProxy serwis = new RejestratorProxy();
			return serwis.RODNrExist(nrRod, nrSztuki);
		}
		public static string ManyNumbersMessage(int? nrRod, int nrSztuki)
		{
			RejestratorProxy serwis = new RejestratorProxy();
			return serwis.CreateRODExistWarning(nrRod, nrSztuki);
		}
	}
}
