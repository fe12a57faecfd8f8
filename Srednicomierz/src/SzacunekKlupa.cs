namespace Srednicomierz
{
    /// <summary>
    /// Klasa reprezentuje grupę drzew jednego obszaru ze średnicomierza: liczbę sztuk, istnienie
    /// raptularza i błędy.
    /// </summary>
    public class SzacunekKlupa
    {
        public int? IdObszaru { get; private set; }
        public string Adres_lesny { get; private set; }
        public int Sztuk { get; private set; }
        public bool Raptularz { get; private set; }
        public bool Bledny { get; private set; }
        public StandingTreesStatus Status { get; private set; }
        public int Oid { get; private set; }

        public SzacunekKlupa(int? idObszaru, string adres_lesny, int sztuk, bool raptularz, bool bledny, StandingTreesStatus status, int oid)
        {
            IdObszaru = idObszaru;
            Adres_lesny = adres_lesny;
            Sztuk = sztuk;
            Raptularz = raptularz;
            Bledny = bledny;
            Status = status;
            Oid = oid;
        }

        /// <summary>
        /// Po zmianie roku raptularzy obszar może mieć albo nie mieć raptularza.
        /// </summary>
        public void RefreshRaptularz(bool raptularz)
        {
            Raptularz = raptularz;
        }
    }
}
