/*
 * Selects one of two opening modes for a configuration form: at startup or from within the app.
 */
namespace Srednicomierz
{
    public enum FrmConfigOpenMode { OnStartup, FromApp}
}
