/*
 * Each call creates a new RejestratorProxy. Id returns the current maximum RODNr plus one (41
 * gives 42), and NrSztRod returns the maximum wood number as it is.
 */
using System.Data.SqlServerCe;
using Melvavan.Core;

namespace Srednicomierz
{
    public static class NumeryDic
    {
        public static int? Id()
        {
            Rejestrator.RejestratorProxy db = new Rejestrator.RejestratorProxy();
            return db.GetMaxRODNr() + 1;
        }

        public static int? NrSztRod()
        {
            Rejestrator.RejestratorProxy db = new Rejestrator.RejestratorProxy();
            return db.GetMaxWoodNr();
        }
   }
}
