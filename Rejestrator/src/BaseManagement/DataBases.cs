namespace Rejestrator.BaseManagement
{
    using System.Data.SqlServerCe;

    /// <summary>
    /// Brakarz is 0 and Lesnik is 1.
    /// </summary>
    public enum DataBases
    {
        Brakarz,
        Lesnik
    }
}
