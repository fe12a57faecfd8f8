/*
 * Enums for the kind of printed document and the supported printer models.
 */
namespace Srednicomierz.Wydruki
{
    internal enum DocumentKind
    {
        Notes,
        Summary,
        Errors
    }

    internal enum Printers
    {
        /// <summary>
        /// Declaration order fixes the underlying values, 0 through 10 for the eleven printers.
        /// </summary>
        Extech_S45,
        Extech_S45_iso,
        MEFA_Printa_Line,
        O_Neil_MF4t,
        PORTI_W40,
        Printek_MtP400,
        SP_2000,
        Voyager_40_DT,
        Voyager_S,
        Printek_FieldPro,
        Zebra_RW_420
    }
}
