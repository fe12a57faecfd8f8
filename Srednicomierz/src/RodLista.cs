/*
 * A record of one plan position: address, count, statuses and flags. It also gets a composite key
 * and a derived enumCzynnosc at construction. Assigning KierPrzychodu raises UpdateHadleChanged
 * with the record's Oid. No handler can be attached yet during construction, so the constructor's
 * own assignment raises nothing.
 */
using System.Text;
using System;
using System.Data.SqlServerCe;
using System.Linq;

namespace Srednicomierz
{
    public class RodLista
    {
        public delegate void UpdateHandledPiersnica(object sender, UpdatePiersnicaRodEventArgs e);
        public event UpdateHandledPiersnica UpdateHadleChanged;

        private string Klucz { get; set; }
        public string NrPozPlanu { get; private set; }
        public string StatusKlupa { get; private set; }
        public string StatusBaza { get; private set; }
        public string AdresLesny { get; set; }
        public int Sztuk { get; private set; }
        public bool Zapisano { get; set; }
        public bool Bledny { get; set; }
        public bool BlednyKjw { get; set; }
        public string GrCzyn { get; private set; }
        private enumCzynnosc Czynnosc { get; set; }
        public int Oid { get; set; }
        public bool Aktywny { get; set; }
        public bool Kontrole { get; set; }
        public string StTrudnosci { get; set; }
        public string WsplZwieksz { get; set; }
        private string _kierPrzychodu;
        public string KierPrzychodu
        {
            get { return _kierPrzychodu; }
            // The event fires on every assignment, including one that repeats the current value.
            set
            {
                _kierPrzychodu = value;
                if (UpdateHadleChanged != null)
                {
                    UpdatePiersnicaRodEventArgs u = new UpdatePiersnicaRodEventArgs(Oid);
                    UpdateHadleChanged(this, u);
                }
            }
        }


        public RodLista(int oid, string nrPozPlanu, string adresLesny, int sztukS, bool bledny, string grCzyn, string statusRP, bool zapisano, bool kontrole, string strudnosci, string wsplzwieksz, 
                        string kierprzychodu, string statusBazaRP)
        {
            Oid = oid;
            NrPozPlanu = nrPozPlanu;
            AdresLesny = adresLesny;
            Sztuk = sztukS;
            Bledny = bledny;
            GrCzyn = grCzyn;
            // bExist is passed as true, so KORYGUJ_ADRES can only come from a null or empty
            // address.
            Czynnosc = DajCzynnosci(nrPozPlanu, bledny, adresLesny, true);
            StatusKlupa = statusRP;
            StatusBaza = statusBazaRP;
            Zapisano = zapisano;
            Kontrole = kontrole;
            StTrudnosci = strudnosci;
            WsplZwieksz = wsplzwieksz;
            KierPrzychodu = kierprzychodu;

            // Joins plan number, address and status with '|'. For example, "5", "10-a-f" and "N"
            // give "5|10-a-f|N". A null part appends nothing, which leaves the separators next to
            // each other.
            var sb = new StringBuilder();
            sb.Append(nrPozPlanu);
            sb.Append("|");
            sb.Append(AdresLesny);
            sb.Append("|");
            sb.Append(StatusKlupa);
            Klucz = sb.ToString();
        }

        /// <summary>
        /// The error flag takes priority: bledny true gives POKAZ_BLEDY whatever the address.
        /// Otherwise a null or empty address, or bExist false, gives KORYGUJ_ADRES, and every other
        /// case stays NIEZNANA.
        /// </summary>
        private enumCzynnosc DajCzynnosci(string nr_poz_planu, bool bledny, string adresLesny, bool bExist)
        {
            enumCzynnosc ret = enumCzynnosc.NIEZNANA;
            if (!bledny)
            {
                if (String.IsNullOrEmpty(adresLesny) || !bExist)
                {
                    ret = enumCzynnosc.KORYGUJ_ADRES;
                }
            }
            else
            {
                ret = enumCzynnosc.POKAZ_BLEDY;
            }
            return ret;
        }
    }

}
