// Stand-in for the installation of the Brakarz and forester's register programs, which are not to
// be had here: writes the registry values they leave (Brakarz's FlashDir, the operator) and the
// settings that point Średnicomierz at the example caliper and the printer stand-in. The start
// script lays out the files (see the README).
using System.IO;
using Microsoft.Win32;

static class Install
{
    static void Main(string[] args)
    {
        string state = Path.GetFullPath(args[0]);
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Apps\Brakarz"))
            key.SetValue("FlashDir", Path.Combine(state, "flash"));
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Apps\Srednicomierz"))
        {
            if (string.IsNullOrEmpty((string)key.GetValue("Operator")))
                key.SetValue("Operator", "jan");
            key.SetValue("DEVICE_IMPORT_DIRECTORY", Path.Combine(state, "caliper"));
            key.SetValue("PRINTER_COM", Path.Combine(state, "printer"));
            key.SetValue("PRINTER_BAUD", "9600");
        }
    }
}
