/*
 * Base for error records tied to a forest address, species and id, plus static helpers that turn
 * them into HTML appended to a shared StringBuilder. DodajDoPlikuHTMLBledow filters a list by
 * address, and also by gr_czyn for status-transfer errors. It writes the first match's caption and
 * header row once, then each error's own ToString row. The ROD helpers build a separate
 * four-column table: DodajDoPlikuHTMLAdresROD opens it, DodajDoPlikuHTMLnaglowekROD adds a
 * measurement row, and DodajDoPlikuHTMLBledyROD adds error rows until a null argument closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Srednicomierz.Bledy
{
    public abstract class BladBase
    {
        private string _adres_lesny;
        private StandingTreesStatus _status;
        private string _gatunek;
        private string _caption;
        private string _header;
        private string _id;


        #region Metody abstrakcyjne

        /// <summary>
        /// Each subclass renders its own table row here, and DodajDoPlikuHTMLBledow appends that
        /// output directly inside the open table.
        /// </summary>
        public abstract string ToString();

        #endregion

        #region Wlasciwosci

        public virtual string Header
        {
            get { return _header; }
        }

        public virtual string Caption
        {
            get { return "<B>" + _caption + "</B>"; }
        }

        /// <summary>
        /// Splits the semicolon-separated header into cells, so "Nr;Adres" gives
        /// &lt;tr&gt;&lt;td&gt;Nr&lt;/td&gt;&lt;td&gt;Adres&lt;/td&gt;&lt;/tr&gt;; a header without
        /// semicolons yields a single cell, and a null header makes Split throw.
        /// </summary>
        public string HeaderTR
        {
            get {                
                var tr = new StringBuilder();
                var tds = _header.Split(';');

                tr.Append("<tr>");

                foreach(var td in tds)
                {
                    tr.Append("<td>");
                    tr.Append(td);
                    tr.Append("</td>");
                }
                
                tr.Append("</tr>");

                return tr.ToString(); 
            }
        }

        public string adres_lesny
        {
            get { return _adres_lesny; }
            set { _adres_lesny = value; }
        }

        public string gatunek
        {
            get { return _gatunek; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public StandingTreesStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        #endregion

        #region Konstruktory

        public BladBase(string adres_lesny, string gatunek, string header, string caption, string id, StandingTreesStatus status)
        {
            _adres_lesny = adres_lesny;
            _gatunek = gatunek;
            _header = header;
            _caption = caption;
            _id = id;

            // Status is assigned through its property setter, unlike the other fields, which are
            // written directly.
            this.Status = status;
        }


        #endregion

        #region Pliki HTML

        public static void DodajDoPlikuHTMLBledow(List<BladBase> lstBledy, string adres_lesny, string gr_czyn, ref StringBuilder body)
        {
            var sb = new StringBuilder();
            var cnt = 0;
            List<BladBase> lst = null;


            if (lstBledy != null && lstBledy.Count() > 0)
            {
                // The list's kind is judged from its first element alone, so for Cast to succeed
                // every element must then be a BladRaptularzStatusTransfer.
                if (gr_czyn != null && (lstBledy[0] as BladRaptularzStatusTransfer) != null)
                {
                    lst = lstBledy.Cast<BladRaptularzStatusTransfer>().Where(b => b.adres_lesny == adres_lesny && b.gr_czyn == gr_czyn).ToList().ConvertAll((b) => { return (BladBase)b; });
                }
                else
                {
                    lst = lstBledy.Where(b => b.adres_lesny == adres_lesny).ToList();
                }
            }

            if (lst != null)
            {
                foreach (var blad in lst)
                {
                    // Caption and column header come from the first matching error only, so all
                    // errors in one list share that error's caption and columns.
                    if (cnt == 0)
                    {
                        sb.Append(blad.Caption).Append("<BR><BR>");
                        sb.Append("<TABLE width=\"100%\">");
                        sb.Append(blad.HeaderTR);
                    }
                    sb.Append(blad.ToString());

                    cnt++;
                }

                // When nothing matched, body is left untouched and no empty table is written.
                if (cnt > 0)
                {
                    sb.Append("</TABLE>").Append("<BR><BR>");

                    body.Append(sb.ToString());
                }
            }


            sb = null;

            // Clearing lst leaves lstBledy intact, because both filtering branches build a new
            // list with ToList.
            if (lst != null)
            {
                lst.Clear();
                lst = null;
            }
        }

        /// <summary>
        /// The table opened here stays open; a later DodajDoPlikuHTMLBledyROD call with null closes
        /// it.
        /// </summary>
        public static void DodajDoPlikuHTMLAdresROD(string adres, ref StringBuilder body)
        {
            body.Append("<table width=\"100%\">");
            body.Append("<caption style=\"text-align: left\">");
            body.Append(String.Format("Lista błędów dla adresu <b>{0}</b>", adres)).Append("<br></br>");
            body.Append("</caption>");

            body.Append("<tr>");
            body.Append("<td><b>");
            body.Append("Nr");
            body.Append("</td></b>");

            body.Append("<td><b>");
            body.Append("Wym/r.śr");
            body.Append("</td></b>");

            body.Append("<td><b>");
            body.Append("Art.");
            body.Append("</td></b>");

            body.Append("<td><b>");
            body.Append("Grupa");
            body.Append("</td></b>");
            body.Append("</tr>");
        }

        public static void DodajDoPlikuHTMLnaglowekROD(PiersnicaRod piersnicaRod, ref StringBuilder body)
        {
            // A blank full-width spacer row separates this measurement from the previous one's
            // error rows.
            body.Append("<tr><td colspan=\"4\">&nbsp;</td></tr>");
            body.Append("<tr>");

            body.Append("<td>");
            body.Append(piersnicaRod.FormattedId);
            body.Append("</td>");

            body.Append("<td>");
            body.Append(GetFormatStringWym(piersnicaRod));
            body.Append("</td>");

            body.Append("<td>");
            body.Append(String.Format("{0}/{1}", piersnicaRod.Sortyment, piersnicaRod.Gatunek));
            body.Append("</td>");

            body.Append("<td>");
            body.Append(piersnicaRod.StatusRp);
            body.Append("</td>");

            body.Append("</tr>");
        }

        /// <summary>
        /// A null blad marks the end of the errors for this address and closes the table opened by
        /// DodajDoPlikuHTMLAdresROD.
        /// </summary>
        public static void DodajDoPlikuHTMLBledyROD(BladBase blad,ref StringBuilder body)
        {
            if (blad != null)
            {                
                body.Append("<tr>");
                body.Append("<td colspan=\"4\">");
                body.Append(blad.Header);                
                body.Append("</td>");
                body.Append("</tr>");
            }
            else
            {
                body.Append("</table>").Append("<br></br>");
            }
        }

        /// <summary>
        /// Sortyment values starting with W give length/100 with two decimals, width/10 and the
        /// diameter kind, so Dlugosc 450 and Szerokosc 235 give 4.50/23.5/ followed by
        /// RodzajSrednicy. Other values give length/100, the height as is, and width/100 with two
        /// decimals. The decimal separator follows the current culture.
        /// </summary>
        private static string GetFormatStringWym(PiersnicaRod piersnicaRod)
        {
            var dlugosc = piersnicaRod.Dlugosc;
            var szerokosc = piersnicaRod.Szerokosc;
            var wymiar = "";

            if (piersnicaRod.Sortyment.StartsWith("W"))
                wymiar = String.Format("{0:0.00}/{1}/{2}", dlugosc / 100d, szerokosc / 10d, piersnicaRod.RodzajSrednicy);
            else
                wymiar = String.Format("{0:0.00}/{1}/{2:0.00}", dlugosc / 100d, piersnicaRod.Wysokosc, szerokosc / 100d);

            return wymiar;
        }
	    #endregion
 
    }
}
