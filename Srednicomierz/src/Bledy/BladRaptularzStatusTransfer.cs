/*
 * An error entry for a forest address that carries a year and an activity group. ToString renders
 * it as one HTML table row.
 */
using System.Linq;
using System.Text;

namespace Srednicomierz.Bledy
{
	class BladRaptularzStatusTransfer : Bledy.BladBase
	{

		private const string CAPTION = "W bazie szacunek zaznaczony do transferu";
		private const string HEADER = "Rok;Grupa czynności";

		private int _rok;
		private string _gr_czyn;

		public int rok { 
			get{ 
				return this._rok;
			}
		}
		public string gr_czyn { 
			get{ 
				return this._gr_czyn;
			}
		}

		/// <summary>
		/// The base receives a null species, an empty identifier and the fixed status P.
		/// </summary>
		public BladRaptularzStatusTransfer(string adres_lesny, int rok, string gr_czyn, string id)
			: base(adres_lesny, null, HEADER, CAPTION, "", StandingTreesStatus.P)
		{
			this._rok = rok;
			this._gr_czyn = gr_czyn;
		}

		
		/// <summary>
		/// The cells follow the order of the semicolon-separated HEADER: year first, then activity
		/// group.
		/// </summary>
		public override string ToString()
		{
			StringBuilder raptularz_bledy = new StringBuilder();
			raptularz_bledy.Append("<tr>");
			raptularz_bledy.Append("<td>");
			raptularz_bledy.Append(this._rok);
			raptularz_bledy.Append("</td>");
			raptularz_bledy.Append("<td>");
			raptularz_bledy.Append(this._gr_czyn);
			raptularz_bledy.Append("</td>");
			raptularz_bledy.Append("</tr>");


			return raptularz_bledy.ToString();
		}
	}
}
