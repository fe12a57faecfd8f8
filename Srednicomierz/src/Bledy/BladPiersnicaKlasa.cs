/*
 * Builds one error entry for a tree whose diameter does not fit its class. The constructor hands
 * location, species, id and status to BladBase with a fixed header and caption, and keeps the
 * diameter and sortyment. ToString renders the four fields as one HTML table row.
 */
using System.Text;

namespace Srednicomierz.Bledy
{
    class BladPiersnicaKlasa : BladBase
    {
        /// <summary>
        /// The four semicolon-separated names match, in order, the four cells that ToString writes.
        /// </summary>
        private const string HEADER = "Numer;Gatunek;Pierśnica;Klasa";
        private const string CAPTION = "Nieprawidłowy stopień pierśnicy w klasie";

        private decimal _piersnica;
        private string _sortyment;

        public decimal piersnica
        {
            get { return _piersnica; }
        }

        public string sortyment
        {
            get { return _sortyment; }
        }

        public BladPiersnicaKlasa(string adres_lesny, string gatunek, decimal piersnica, string sortyment, string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {
            _piersnica = piersnica;
            _sortyment = sortyment;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<tr>");
            sb.Append("<td>"); sb.Append(Id); sb.Append("</td>");
            sb.Append("<td>"); sb.Append(gatunek); sb.Append("</td>");
            // Append(decimal) formats with the current culture, so the decimal separator may be a
            // comma or a point.
            sb.Append("<td>"); sb.Append(_piersnica); sb.Append("</td>");
            sb.Append("<td>"); sb.Append(_sortyment); sb.Append("</td>");
            sb.Append("</tr>");

            return sb.ToString();
        }
    }
}
