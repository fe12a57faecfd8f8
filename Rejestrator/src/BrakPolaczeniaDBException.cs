using System;

namespace Rejestrator
{
    /// <summary>
    /// Ekcpetion reprezentujący brak możliwosci połączenia z baza danych
    /// </summary>
    public class BrakPolaczeniaDBException : System.Exception
    {
        /// <summary>
        /// Wyjątek ze wskazaniem komunikatu
        /// </summary>
        /// <param name="message"></param>
        public BrakPolaczeniaDBException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Wyjątek bez podania komunikatu
        /// </summary>
        public BrakPolaczeniaDBException()
        {
        }
    }
}
