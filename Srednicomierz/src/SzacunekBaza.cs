/*
 * A read-only record of the values given to its constructor. It holds Adres_lesny, Sztuk, Gr_czyn
 * and three nullable numbers: Id_obszaru, Nr_raptularza and Status. Each property returns its
 * backing field, and no field is reassigned after construction, so a null passed in stays null.
 */
using System.Data.SqlServerCe;
using Melvavan.Core;

namespace Srednicomierz
{
    public class SzacunekBaza
    {
        private int _sztuk;
        private string _gr_czyn;
        private string _adres_lesny;
        private int? _id_obszaru = null;
        private int? _nr_raptularza = null;
        private int? _status = null;
        public int? Status { get { return _status; } }

        public int? Id_obszaru
        {
            get { return _id_obszaru; }
        }

        public int? Nr_raptularza
        {
            get { return _nr_raptularza; }
        }

        public int Sztuk { get { return _sztuk; } }

        public string Gr_czyn { get { return _gr_czyn; } }

        public string Adres_lesny { get { return _adres_lesny; } }

        public SzacunekBaza(string adres_lesny, int? id_obszaru, int? nr_raptularza, int sztuk, string gr_czyn, int? status)
        {
            _adres_lesny = adres_lesny;
            _id_obszaru = id_obszaru;
            _nr_raptularza = nr_raptularza;
            _sztuk = sztuk;
            _gr_czyn = gr_czyn;
            _status = status;
        }
    }
}
