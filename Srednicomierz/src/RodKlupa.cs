/*
 * Holds one entry for a forest address: its item count, error flag, status, oid and saved flag,
 * all supplied through the constructor.
 */
using System.Windows.Forms;
using System.Data.SqlServerCe;


using log4net;

using Srednicomierz.Log;
using Srednicomierz.ROD;
using Melvavan.Controls;
using Resco.Controls.AdvancedList;

namespace Srednicomierz
{
    public class RodKlupa
    {
        public string AdresLesny { get; private set; }
        public int Oid { get; private set; }
        public StandingTreesStatus Status { get; private set; }
        public int Sztuk { get; private set; }
        public bool Bledny { get; private set; }
        /// <summary>
        /// The only property with a public setter, so the saved flag can change after construction
        /// while the rest stay fixed.
        /// </summary>
        public bool Zapisano { get; set; }

        public RodKlupa(string adresLesny, int sztuk, bool bledny, StandingTreesStatus status, int oid, bool zapisano)
        {
            this.AdresLesny = adresLesny;
            this.Sztuk = sztuk;
            this.Bledny = bledny;
            this.Status = status;
            this.Oid = oid;
            this.Zapisano = zapisano;
        }
    }
}
