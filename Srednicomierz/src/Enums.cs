/*
 * Shared enums for the data kind, diameter kind, standing-tree status, login result, and the
 * actions and operations offered for estimate and ROD data.
 */
namespace Srednicomierz
{
    public enum RodzajDanych
    {
        Szacunki,
        ROD
    }

    public enum RodzajSrednicy
    {
        BK,
        WK,
        DZ,
        DG,
        BRAK,
        W
    }

    public enum StandingTreesStatus
    {
        /// <summary>
        /// Values are explicit and not sequential, so casts to and from int depend on these exact
        /// numbers; reordering the members is harmless, but renumbering them is not.
        /// </summary>
        R = 10,
        P = 20,
        I = 40,
        PTW = 31,
        PTP = 32,
        PR = 33
    }

    public enum enumAuthenticate
    {
        FALSE,
        OK,
        NO_DB_CONNECTION
    }

    public enum enumCzynnosc
    {
        NADPISZ_SZTUKI,
        DODAJ_SZTUKI,
        KORYGUJ_ADRES,
        POKAZ_BLEDY,
        NIEZNANA
    }

    public enum enumOperacja
    {
        OdbieranieDanych,
        ZmianaRokuRaptularzy,
        KorygowanieAdresuLesnego,
        OdswiezDaneZBazy
    }

    public enum enumOperacjaRod
    {
        OdbieranieDanych,
        KorygowanieAdresuLesnego,
        OdswiezDaneZBazy
    }

    public enum enumRodCzynnosc
    {
        NADPISZ_SZTUKI,
        DODAJ_SZTUKI,
        KORYGUJ_ADRES,
        POKAZ_BLEDY,
        NIEZNANA
    }
}
