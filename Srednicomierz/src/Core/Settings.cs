/*
 * Program settings live as named values under one registry key in HKEY_LOCAL_MACHINE. Each
 * property getter reads through Get, which falls back to a built-in default when the key or the
 * value is missing. Each setter writes through Set, which stores the value as text. The integer
 * and boolean properties parse that text on every read, so a malformed stored value throws instead
 * of falling back to the default.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Srednicomierz;

namespace Melvavan.Core
{
    /// <summary>
    /// Ustawienia programu, trzymane w rejestrze pod SOFTWARE\Apps\Srednicomierz; wartość, której
    /// tam nie ma, ma swoją domyślną.
    /// </summary>
    public static class Settings
    {
        private const string REG_KEY = "SOFTWARE\\Apps\\Srednicomierz";

        private static string Get(string name, string defaultValue)
        {
            // The key is opened read-only and can be null when it does not exist yet, so every
            // property then returns its default.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_KEY, false))
            {
                object value = key == null ? null : key.GetValue(name);
                // Any stored registry type is turned into text, so a DWORD 4800 reads as "4800"
                // and still parses.
                return value == null ? defaultValue : value.ToString();
            }
        }

        private static void Set(string name, object value)
        {
            // CreateSubKey opens the key or creates it, and values are always written as strings:
            // true becomes "True".
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(REG_KEY))
                key.SetValue(name, Convert.ToString(value) ?? string.Empty);
        }

        /// <summary>
        /// Port i prędkość średnicomierza.
        /// </summary>
        public static string COM
        {
            get { return Get("COM", "COM7"); }
            set { Set("COM", value); }
        }

        public static int BAUD
        {
            // int.Parse has no fallback, so a non-numeric stored value throws on every read.
            get { return int.Parse(Get("BAUD", "4800")); }
            set { Set("BAUD", value); }
        }

        /// <summary>
        /// Nazwa drukarki z listy Printers, jej port i prędkość.
        /// </summary>
        public static string PRINTER
        {
            get { return Get("PRINTER", "Extech_S45_iso"); }
            set { Set("PRINTER", value); }
        }

        public static string PRINTER_COM
        {
            get { return Get("PRINTER_COM", "COM1"); }
            set { Set("PRINTER_COM", value); }
        }

        public static int PRINTER_BAUD
        {
            get { return int.Parse(Get("PRINTER_BAUD", "9600")); }
            set { Set("PRINTER_BAUD", value); }
        }

        /// <summary>
        /// Czy brak wysokości dla gatunku jest błędem szacunku.
        /// </summary>
        public static bool HEIGHT_CONTROLS
        {
            // bool.Parse ignores case, so the "True" or "False" text that Set writes reads back
            // correctly.
            get { return bool.Parse(Get("HEIGHT_CONTROLS", "True")); }
            set { Set("HEIGHT_CONTROLS", value); }
        }

        /// <summary>
        /// Katalog, w którym leży pamięć średnicomierza.
        /// </summary>
        public static string DEVICE_IMPORT_DIRECTORY
        {
            // This default is built from Global.ApplicationPath on each read and is not stored
            // until something sets it.
            get { return Get("DEVICE_IMPORT_DIRECTORY", Path.Combine(Global.ApplicationPath, "Import")); }
            set { Set("DEVICE_IMPORT_DIRECTORY", value); }
        }

        public static string ERROR_LOG_DIRECTORY
        {
            get { return Get("ERROR_LOG_DIRECTORY", Path.Combine(Global.ApplicationPath, "Logs")); }
            set { Set("ERROR_LOG_DIRECTORY", value); }
        }

        /// <summary>
        /// Wersje bazy, oprogramowania i protokołu średnicomierza z ostatniego odbioru.
        /// </summary>
        public static string BASE_VERSION
        {
            get { return Get("BASE_VERSION", string.Empty); }
            set { Set("BASE_VERSION", value); }
        }

        public static string FIRMWARE_VERSION
        {
            get { return Get("FIRMWARE_VERSION", string.Empty); }
            set { Set("FIRMWARE_VERSION", value); }
        }

        public static string PROTOCOL_VERSION
        {
            get { return Get("PROTOCOL_VERSION", string.Empty); }
            set { Set("PROTOCOL_VERSION", value); }
        }
    }
}
