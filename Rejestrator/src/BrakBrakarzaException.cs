using System;

namespace Rejestrator
{
    /// <summary>
    /// Wyjątek zgłaszany, gdy w rejestrze brak klucza zainstalowanego programu Brakarz
    /// </summary>
    public class BrakBrakarzaException : System.Exception
    {
        public BrakBrakarzaException(string message)
            : base(message)
        {
        }
    }
}
