/*
 * Lists the result codes for checks, with PRAWIDLOWY as the one non-error value.
 */
namespace Srednicomierz.Bledy
{
    public enum enumKodyBledow
    {
        BLEDNA_PIERSNICA_DLA_SORTYMENTU,
        BLAD_WYZNACZANIA_SRODKA_KLASY_DLA_PIERSNICY,
        BRAK_WYSOKOSCI,
        WYSOKOSC_POZA_ZAKRESEM,
        PRAWIDLOWY
    }
}
