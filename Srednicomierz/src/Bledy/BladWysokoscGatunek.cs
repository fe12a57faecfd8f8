using System.Text;

namespace Srednicomierz.Bledy
{
    /// <summary>
    /// Error for a species on a floor of which no tree has a height.
    /// </summary>
    class BladWysokoscGatunek : BladBase
    {
        private const string HEADER = "Gatunek";
        private const string CAPTION = "Brak wysokości dla gatunku";

        public BladWysokoscGatunek(string adres_lesny, string gatunek, string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<tr>");
            sb.Append("<td>"); sb.Append(gatunek); sb.Append("</td>");
            sb.Append("</tr>");
            return sb.ToString();
        }
    }
}
