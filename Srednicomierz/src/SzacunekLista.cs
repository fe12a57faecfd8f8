/*
 * One row of the estimate list grid, holding an area's forest address, piece counts, raptularz
 * flag and number, and status flags. The constructor derives czynnosc from the error flag, area
 * id, raptularz flag and sztuk_B count, and builds Klucz from the address, klupa status and
 * raptularz number. Because bledny can change after construction, AktualizujCzynnosc must be
 * called to bring czynnosc back in line with it.
 */
using System.Data.SqlServerCe;
using Rejestrator;

namespace Srednicomierz
{
    /// <summary>
    /// Klasa reprezentuje pojedynczy wiersz w gridzie listy szacunków.
    /// </summary>
    public class SzacunekLista
    {
        private int _oid;       //oid tylko do pokazywania danych
        private string _klucz;
        private int? _id_obszaru;
        private string _adres_lesny;
        private int _sztuk_S;
        private bool _raptularz;
        private bool _bledny;
        private int _sztuk_B;
        private string _gr_czyn;
        private int? _nr_raptularza;
        private enumCzynnosc _czynnosc;
        private int? _status;
        private bool _zapisano;
        /// <summary>
        /// Part of Klucz, and settable only through the constructor.
        /// </summary>
        private StandingTreesStatus _status_klupa;

        /// <summary>
        /// The setter lets callers replace the key, which then no longer follows the address,
        /// status and number.
        /// </summary>
        public string Klucz
        {
            get { return _klucz; }
            set { _klucz = value; }
        }

        public StandingTreesStatus StatusKlupa
        {
            get { return _status_klupa; }
        }

        public int? status
        {
            get { return _status; }
        }

        public int? id_obszaru
        {
            get { return _id_obszaru; }
        }

        public string adres_lesny
        {
            get { return _adres_lesny; }
        }

        public int sztuk_S
        {
            get { return _sztuk_S; }
        }

        public bool raptularz
        {
            get { return _raptularz; }
        }

        public bool zapisano
        {
            get { return _zapisano; }
            set { _zapisano = value; }
        }

        public bool bledny
        {
            get { return _bledny; }
            set { _bledny = value; }
        }

        public int Oid
        {
            get { return _oid; }
            private set { _oid = value; }
        }

        public int sztuk_B
        {
            get { return _sztuk_B; }
        }

        public string gr_czyn
        {
            get { return _gr_czyn; }
        }

        public int? nr_raptularza
        {
            get { return _nr_raptularza; }
        }

        public enumCzynnosc czynnosc
        {
            get { return _czynnosc; }
            set { _czynnosc = value; }
        }

        public SzacunekLista(int? id_obszaru, string adres_lesny, int sztuk_S, bool raptularz, bool bledny, int sztuk_B, string gr_czyn, int? nr_raptularza,int? status,bool zapisano, StandingTreesStatus status_klupa,int oid)
        {
            _oid = oid;
            _id_obszaru = id_obszaru;
            _adres_lesny = adres_lesny;
            _sztuk_S = sztuk_S;
            _raptularz = raptularz;
            _bledny = bledny;
            _sztuk_B = sztuk_B;
            _gr_czyn = gr_czyn;
            _nr_raptularza = nr_raptularza;
            _czynnosc = DajCzynnosci(_bledny, _id_obszaru, _raptularz, _sztuk_B);
            _status = status;
            _zapisano = zapisano;
            _status_klupa = status_klupa;
            // The enum is written by its name, and a null number becomes an empty string; for
            // example, address A, status P and no number give "A|P|".
            _klucz = _adres_lesny + "|" + _status_klupa + "|" + _nr_raptularza;
        }

        /// <summary>
        /// Recomputes czynnosc from the current fields and discards any value set through the
        /// czynnosc setter; among its inputs only bledny can change after construction, so call
        /// this after setting it.
        /// </summary>
        public void AktualizujCzynnosc()
        {
            _czynnosc = DajCzynnosci(_bledny, _id_obszaru, _raptularz, _sztuk_B);
        }

        /// <summary>
        /// Odpowiada za wyliczenie opisu operacji dla pomiaru.
        /// </summary>
        private enumCzynnosc DajCzynnosci(bool bledny, int? id_obszaru, bool raptularz, int sztuk_B)
        {
            enumCzynnosc s = enumCzynnosc.NIEZNANA;

            // The error flag wins over every other input, so an erroneous row always gets
            // POKAZ_BLEDY.
            if (!bledny)
            {
                // Both an area id and the raptularz flag are needed to add or overwrite pieces; if
                // either is missing, the result is KORYGUJ_ADRES.
                if (id_obszaru != null && raptularz)
                {
                    // For example, sztuk_B = 3 gives NADPISZ_SZTUKI, while 0 or a negative count
                    // gives DODAJ_SZTUKI.
                    if (sztuk_B > 0)
                    {
                        s = enumCzynnosc.NADPISZ_SZTUKI;
                    }
                    else
                    {
                        s = enumCzynnosc.DODAJ_SZTUKI;
                    }
                }
                else
                {
                    s = enumCzynnosc.KORYGUJ_ADRES;
                }
            }
            else
            {
                s = enumCzynnosc.POKAZ_BLEDY;
            }

            return s;
        }
    }
}
