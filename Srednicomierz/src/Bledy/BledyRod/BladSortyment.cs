/*
 * Abstract base for dimension errors of one assortment. Subclasses decide which length, width,
 * height-or-diameter and diameter-kind values pass, and supply the assortment name and a note,
 * while this class fixes how the error is written as a table row.
 */
using System.Linq;
using System.Text;

namespace Srednicomierz.Bledy.BledyRod
{
    public abstract class BladSortyment : BladBase
    {
        #region Metody abstrakcyjne

        /// <summary>
        /// Each check returns true when the value is acceptable for the assortment, as the S3b
        /// overrides show.
        /// </summary>
        public abstract bool SprawdzDlugosc(float dlugosc);
        public abstract bool SprawdzSzerokosc(float szerokosc);
        public abstract bool SprawdzWysokoscSrednica(float wysokosc_srednica);
        public abstract bool SprawdzRodzajSrednicy(RodzajSrednicy rd);
        public abstract string SortymentNazwa { get; }
        public abstract string Uwagi { get; }

        #endregion

        #region Metody Overridable

        /// <summary>
        /// One row with two cells, Id then adres_lesny; species and status do not appear in it.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("<tr>");
            sb.Append("<td>");
            sb.Append(this.Id);
            sb.Append("</td>");
            sb.Append("<td>");
            sb.Append(this.adres_lesny);
            sb.Append("</td>");
            sb.Append("</tr>");
            return sb.ToString();
        }

        #endregion
        #region Konstruktory

        public BladSortyment(string adres_lesny, string gatunek, string header, string caption,string id,StandingTreesStatus status):
            base(adres_lesny, gatunek, header, caption,id,status)
        {}

        #endregion
    }
}
