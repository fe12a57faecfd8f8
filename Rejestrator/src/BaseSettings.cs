namespace Rejestrator
{
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Reflection;

    internal static class BaseSettings
    {
        public const string REG_KEY_DB_DIRECTORY = @"SOFTWARE\Apps\Brakarz";

        public static string CallPasswordHash(string dbFileName)
        {
            try
            {
                // The register program's folder at the root of the file system, wherever the
                // current directory is.
                string path = Path.DirectorySeparatorChar + "Program Files\\Lasy\\DataBaseEngine.dll";
                if (File.Exists(path))
                {
                    Assembly assembly = Assembly.LoadFrom(new FileInfo(path).FullName);
                    foreach (Type type in assembly.GetTypes())
                    {
                        // The first type exposing a public PasswordHash method wins; GetMethod
                        // throws AmbiguousMatchException if that name is overloaded.
                        MethodInfo method = type.GetMethod("PasswordHash");
                        if (method != null)
                        {
                            // Arguments are the database file name and true, in that order.
                            return (string) method.Invoke(type, new object[] { dbFileName, true });
                        }
                    }
                }
                // Reached when the library file is missing or no type has PasswordHash.
                throw new Exception("Nie znaleziono aplikacji Rejestrator Leśniczego!");
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public static string DATA_SOURCE
        {
            get
            {
                // Opened read-only under HKLM; a missing key means the program is not installed.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_KEY_DB_DIRECTORY, false);
                if (key != null)
                {
                    // Returns null when FlashDir is absent; a non-string value makes the cast
                    // throw.
                    using (key)
                        return (string) key.GetValue("FlashDir");
                }
                throw new BrakBrakarzaException("Brak zainstalowanego programu Brakarz");
            }
        }
    }
}
