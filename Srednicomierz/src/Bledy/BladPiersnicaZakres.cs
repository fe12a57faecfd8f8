/*
 * Carries one out-of-range diameter error for a tree. It stores the diameter and assortment class
 * next to the fields passed to BladBase, and gives the base a fixed caption and header. ToString
 * renders the record as a single HTML table row.
 */
using Srednicomierz;

namespace Srednicomierz.Bledy
{
    class BladPiersnicaZakres : BladBase
    {
        public decimal piersnica
        {
            get { return _piersnica; }
        }
        public string sortyment
        {
            get { return _sortyment; }
        }

        const string CAPTION = "Pierśnica poza zakresem";
        /// <summary>
        /// Four semicolon-separated column names, in the same order as the four cells ToString
        /// emits, so the two must change together.
        /// </summary>
        const string HEADER = "Numer;Gatunek;Pierśnica;Klasa";

        decimal _piersnica;
        string _sortyment;

        public BladPiersnicaZakres(string adres_lesny, string gatunek, decimal piersnica, string sortyment, string id, StandingTreesStatus status)
            : base(adres_lesny, gatunek, HEADER, CAPTION, id, status)
        {
            _piersnica = piersnica;
            _sortyment = sortyment;
        }

        /// <summary>
        /// Builds one row of four td cells: Id and gatunek from the base, then the stored diameter
        /// and sortyment, appended as they stand.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.Append("<tr>");
                builder.Append("<td>");
                builder.Append(Id);
                builder.Append("</td>");

                builder.Append("<td>");
                builder.Append(this.gatunek);
                builder.Append("</td>");

                builder.Append("<td>");
                builder.Append(_piersnica);
                builder.Append("</td>");

                builder.Append("<td>");
                builder.Append(_sortyment);
                builder.Append("</td>");
            builder.Append("</tr>");

            return builder.ToString();
        }
    }
}
