namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// Umieszczać wyjątek w Execptions nie będzie można do czasu uzupełniania kodów uszkodzeń
    /// w systemie Rejestrator.
    /// </summary>
    internal class BladKodUszkodzenia : BladBase
    {
        private const string HEADER = "Brak kodu uszkodzenia";
        private const string CAPTION = "Brak kodu uszkodzenia";
        public BladKodUszkodzenia(string adresLesny,string gatunek,string id_sztuki, StandingTreesStatus status)
            : base(adresLesny, gatunek, HEADER, CAPTION, id_sztuki, status)
        {
            
        }

        public override string ToString()
        {
            return CAPTION;
        }
    }
}
