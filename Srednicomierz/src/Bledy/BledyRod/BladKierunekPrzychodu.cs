namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// Error for a piece whose list row has no direction of income.
    /// </summary>
    internal class BladKierunekPrzychodu : BladBase
    {
        private const string HEADER = "Brak kierunku przychodu";
        private const string CAPTION = "Brak kierunku przychodu";

        public BladKierunekPrzychodu(string adresLesny, string gatunek, string id_sztuki, StandingTreesStatus status)
            : base(adresLesny, gatunek, HEADER, CAPTION, id_sztuki, status)
        {
        }

        public override string ToString()
        {
            return CAPTION;
        }
    }
}
