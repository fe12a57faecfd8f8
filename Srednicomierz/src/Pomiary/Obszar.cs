/*
 * One forest area built from an address string. The constructor splits the address on '-' and asks
 * the Rejestrator proxy for IdObszaru, Gatunek and Piersnica. It then asks whether a diary exists
 * for that id in Global.RokRaptularzy, so that year must be set before construction.
 */
using System.Data.SqlServerCe;
using Rejestrator;
using System;
using Srednicomierz.Pomiary;
namespace Srednicomierz.Pomiary
{
    public class Obszar
    {
        private Rejestrator.RejestratorProxy proxy;

        private static int _increment = 1;

        public int Oid { get; set; }

        public bool Bledny { get; set; }

        private bool istnieje_w_bazie { get; set; }

        private readonly string _o;
        private readonly string _p;
        private readonly string _w;

        /// <summary>
        /// Sets a property only when the proxy returns a non-null value for it; otherwise the
        /// property keeps its old value, which is null on a new instance. istnieje_w_bazie is true
        /// exactly when an id came back. Convert.ToInt32 rounds halves to even, so a Piersnica of
        /// 24.5 becomes 24.
        /// </summary>
        private void SetData(string o, string p, string w)
        {
            object id_obszaru = null;
            object gatunek = null;
            object piersnica = null;

            proxy.GetForestAddress(o, p, w, out id_obszaru, out gatunek, out piersnica);
            if(id_obszaru != null)
                IdObszaru = (int)id_obszaru;

             if(piersnica != null)
                this.Piersnica = Convert.ToInt32(piersnica);

             if (gatunek != null)
                 this.Gatunek = gatunek.ToString();

            istnieje_w_bazie = IdObszaru.HasValue;
            
        }
        public int? Piersnica {get;private set;}
        public string Gatunek { get; private set; }

        public int? IdObszaru { get; private set; }

        public string AdresLesny { get; private set; }

        public bool Raptularz { get; private set; }

        public StandingTreesStatus RP { get; set; }

        private static bool RaptularzExists(int? idObszaru)
        {
            Rejestrator.RejestratorProxy db = new RejestratorProxy();
            return db.DiaryExist(idObszaru, Global.RokRaptularzy);
        }

        public Obszar(string adresLesny, StandingTreesStatus status)
        {
            proxy = new RejestratorProxy();

            Bledny = false;
            RP = status;
            string[] words = adresLesny.Split('-');
            AdresLesny = adresLesny;
            // Fewer than three parts, such as "12-a", leave _o, _p and _w null, and SetData is
            // still called with them. Parts after the third are ignored.
            if (words.Length > 2)
            {
                _o = words[0];
                _p = words[1];
                _w = words[2];
            }
            //uzupelnij dane
            SetData(_o, _p , _w);
            SetRaptularz();
            // The static counter is shared by every instance in the process: the first Obszar gets
            // Oid 1, the next 2, and so on.
            Oid = _increment;
            _increment++;
        }

        /// <summary>
        /// Recomputes Raptularz from the IdObszaru already loaded and the current
        /// Global.RokRaptularzy. Calling it again after the year changes updates the flag.
        /// </summary>
        public void SetRaptularz()
        {
            Raptularz = RaptularzExists(IdObszaru);
        }

        public static bool IstniejeWBazie(string oddz, string pod, string wydz)
        {
            Rejestrator.RejestratorProxy db = new Rejestrator.RejestratorProxy();
            return db.CheckAddressExist(oddz, pod, wydz);
        }
    }
}
