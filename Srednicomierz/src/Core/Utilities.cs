using System.Globalization;

namespace Melvavan.Core
{
    public static class Utilities
    {
        /// <summary>
        /// Liczba z pliku CSV średnicomierza, z przecinkiem albo kropką; pusty tekst to 0.
        /// </summary>
        public static decimal ToDecimal(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
                return 0;
            return decimal.Parse(value.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture);
        }
    }
}
