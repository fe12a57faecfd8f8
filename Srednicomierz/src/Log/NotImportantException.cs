/**
 * Klasa reprezentująca wyjątki, których wystąpienie nie jest ważne z punktu widzenia funkcjonowania systemów
 * (wyjątki występujące podczas próby wykonania operacji zwolnienia zasobów, jeżeli te zasoby zostały już wcześniej zwolnione
 */
namespace Srednicomierz.Log
{
    /// <summary>
    /// This class does not derive from Exception, so it cannot be thrown or caught. It only acts as
    /// a marker type.
    /// </summary>
    public class NotImportantException
    {
        public NotImportantException() { }
    }
}
