using System.Text;

namespace Srednicomierz.Bledy
{
    /// <summary>
    /// Error for a tree whose height lies outside the band of its diameter class; przekroczenie
    /// is "min" or "max".
    /// </summary>
    class BladWysokoscZakres : BladBase
    {
        /// <summary>
        /// The five semicolon-separated headings match, in order, the five cells that ToString
        /// writes.
        /// </summary>
        private const string HEADER = "Numer;Gatunek;Pierśnica;Rodzaj przekroczenia;Wysokość";
        private const string CAPTION = "Wysokość poza zakresem";

        private decimal _piersnica;
        private string _przekroczenie;
        private int _wysokosc;

        public decimal piersnica
        {
            get { return _piersnica; }
        }

        public string przekroczenie
        {
            get { return _przekroczenie; }
        }

        public int wysokosc
        {
            get { return _wysokosc; }
        }

        public BladWysokoscZakres(string adres_lesny, string gatunek, decimal piersnica, string przekroczenie, int wysokosc, string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {
            _piersnica = piersnica;
            _przekroczenie = przekroczenie;
            _wysokosc = wysokosc;
        }

        /// <summary>
        /// Each error becomes one HTML table row: id, species, diameter, the bound crossed, and
        /// height.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<tr>");
            sb.Append("<td>"); sb.Append(Id); sb.Append("</td>");
            sb.Append("<td>"); sb.Append(gatunek); sb.Append("</td>");
            // Appending a decimal uses the current culture, so the decimal separator follows the
            // device's regional settings.
            sb.Append("<td>"); sb.Append(_piersnica); sb.Append("</td>");
            sb.Append("<td>"); sb.Append(_przekroczenie); sb.Append("</td>");
            sb.Append("<td>"); sb.Append(_wysokosc); sb.Append("</td>");
            sb.Append("</tr>");
            return sb.ToString();
        }
    }
}
