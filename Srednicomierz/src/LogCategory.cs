/*
 * Log categories, each tagged through LogCatKey with a Polish label for that kind of error.
 */
namespace Srednicomierz
{
    public enum LogCategory
    {
        
        [LogCatKey("Błąd pobierania danych")]
        BladPobieraniaDanych,
        [LogCatKey("Błąd interfejsu")]
        BladInterfejsu,
        [LogCatKey("Błąd zmiany adresu leśnego")]
        BladChangeAdress
    }
}
