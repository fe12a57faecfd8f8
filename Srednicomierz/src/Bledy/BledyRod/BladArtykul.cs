namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// Error for a piece that matches more than one article.
    /// </summary>
    internal class BladArtykul : BladBase
    {
        private const string HEADER = "Więcej niż jeden artykuł dla sztuki";
        private const string CAPTION = "Więcej niż jeden artykuł dla sztuki";

        public BladArtykul(string adresLesny, string gatunek, string id_sztuki, StandingTreesStatus status)
            : base(adresLesny, gatunek, HEADER, CAPTION, id_sztuki, status)
        {
        }

        public override string ToString()
        {
            return CAPTION;
        }
    }
}
