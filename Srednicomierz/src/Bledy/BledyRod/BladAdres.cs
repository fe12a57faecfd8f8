/*
 * Checks a forest address held by the base error class by splitting it into parts and asking
 * RejestratorProxy whether that address exists.
 */
using Rejestrator;
using System;

namespace Srednicomierz.Bledy.BledyRod
{
	internal class BladAdres : BladBase
	{
		private const string HEADER = "Błąd adresu leśnego";
		private const string CAPTION = "Nieprawidłowy adres leśny";


		public BladAdres(string adresLesny, string gatunek, string id_sztuki, StandingTreesStatus status)
			: base(adresLesny, gatunek, HEADER, CAPTION, id_sztuki, status)
		{
		}

		/// <summary>
		/// Metoda sprawdzajaca prawidłowość adresu leśnego, pierwsza wersja
		/// </summary>
		internal bool SprawdzAdres()
		{
			// Exactly three dash-separated parts are needed. For example, "12-a-3" gives "12", "a"
			// and "3", while "12-a" returns false without calling the service.
			string[] adresLesny = this.adres_lesny.Split('-');

			if (adresLesny.Length != 3)
				return false;
			else
				try
				{
					return SprawdzAdres(adresLesny[0].Trim(), adresLesny[1].Trim(), adresLesny[2].Trim());
				}
				catch
				{
					throw;
				}		
		}

		/// <summary>
		/// A FormatException from the service becomes an Exception about the 'Wydzielenie' field.
		/// Any other exception propagates unchanged.
		/// </summary>
		public static bool SprawdzAdres(string oddzial, string pododdzial, string wydzielenie)
		{
		    try
		    {
		        RejestratorProxy serwis = new RejestratorProxy();
		        return serwis.CheckAddressExist(oddzial, pododdzial, wydzielenie);
		    }
		    catch (FormatException)
		    {
		        throw new Exception("Pole 'Wydzielenie' może zawierać jedynie cyfry'");
		    }
		    catch
			{
				throw;
			}
		}

		/// <summary>
		/// Returns CAPTION rather than HEADER.
		/// </summary>
		public override string ToString()
		{
			return CAPTION;
		}
	}
}
