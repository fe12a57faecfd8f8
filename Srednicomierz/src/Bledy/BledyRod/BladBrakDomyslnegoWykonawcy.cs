/*
 * Error entry whose header and caption are the same fixed text; ToString returns that caption, and
 * the record's identifying values and status go unchanged to BladBase.
 */
namespace Srednicomierz.Bledy.BledyRod
{
	public class BladBrakDomyslnegoWykonawcy : BladBase
	{
	    private const string HEADER = "Brak domyślnego wykonawcy";
	    private const string CAPTION = "Brak domyślnego wykonawcy";

		public BladBrakDomyslnegoWykonawcy(string adresLesny, string gatunek, string idSztuki, StandingTreesStatus status)
			: base(adresLesny, gatunek, HEADER, CAPTION, idSztuki, status)
		{

		}

		public override string ToString()
		{
			return CAPTION;
		}
	}
}
