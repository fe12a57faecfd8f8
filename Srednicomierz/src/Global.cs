/*
 * Application-wide static state and helpers. GetKeyValue maps enum members to a text key through
 * reflection. Shared fields hold the diary year, title and user, and ApplicationPath gives the
 * executable's folder. An operator name is kept in the local-machine registry, and there are fixed
 * lists of code strings. Two helpers maintain the error-log folder. The three registry members use
 * one key under HKLM, which is created when missing. Both log helpers take their folder from
 * Settings.ERROR_LOG_DIRECTORY and ignore every exception.
 */
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using Melvavan.Core;


namespace Srednicomierz
{
    /// <summary>
    /// Holds one text given to the constructor. Description() and ToString() both return that text
    /// unchanged, so GetKeyValue, which returns an attribute's ToString(), yields exactly that
    /// text.
    /// </summary>
    public class LogCatKeyAttribute : Attribute
    {
        private readonly string _description;

        public LogCatKeyAttribute(string value)
        {
            _description = value;
        }

        public string Description()
        {
            return _description;
        }

        public override string ToString()
        {
            return _description;
        }
    }

    public static class Global
    {
        #region [KLUCZE LOGOWANIA]
        /// <summary>
        /// Finds the LogCategory member whose name equals logType.ToString() and returns the text
        /// of its first TAttribute. Inherited attributes are not searched. When the member has no
        /// such attribute, the member name itself is returned. A value with no named member, such
        /// as an out-of-range cast, turns into a number string; GetMember finds nothing for it, so
        /// that number string is returned.
        /// </summary>
        public static string GetKeyValue<TAttribute>(LogCategory logType) where TAttribute : Attribute
        {
            var t = typeof(LogCategory);
            var mbrInfo = t.GetMember(logType.ToString());
            if (mbrInfo != null && mbrInfo.Length > 0)
            {
                var attr = mbrInfo[0].GetCustomAttributes(typeof(TAttribute), false);
                if (attr != null && attr.Length > 0)
                {
                    // LogCatKeyAttribute's ToString() is its description.
                    return attr[0].ToString();
                }
            }
            return logType.ToString();
        }
        #endregion

        /// <summary>
        /// A plain static field. It stays 0 until assigned, and Obszar passes it to its
        /// diary-existence query.
        /// </summary>
        public static int RokRaptularzy;
        public static string Title { get; set; }

        public static string ApplicationPath
        {
            // CodeBase is the assembly's URI, so its local path gives the folder holding the
            // executable.
            get { return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath); }
        }

        public static string CurrentUser { get; set; }

        public static string OperatorFromRegistry
        {
            get
            {
                // The key is opened writable. If it is absent, it is created with an empty
                // Operator value, so a first read returns "". Any exception, such as lacking
                // rights on the machine hive, also gives "". Null is returned only when
                // CreateSubKey itself yields null.
                try
                {
                    var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Apps\\Srednicomierz", true);
                    if (key == null)
                    {
                        key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Apps\\Srednicomierz");
                        if (key != null) key.SetValue("Operator", "");
                    }
                    if (key != null)
                        using (key)
                            return (string)key.GetValue("Operator");
                }
                catch
                {
                    return "";
                }
                return null;
            }
            set
            {
                // Opens or creates the same key and writes the value. Every failure is swallowed,
                // so the caller cannot tell whether the name was stored.
                try
                {
                    var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Apps\\Srednicomierz", true) ?? Registry.LocalMachine.CreateSubKey("SOFTWARE\\Apps\\Srednicomierz");
                    if (key != null) using (key) key.SetValue("Operator", value);
                }
                catch (Exception)
                {
                }
            }
        }

        public static readonly List<string> Rebne = new List<string>
                                                        {
                                                            "IA", "IB", "IC", "IIA", "IIB", "IIC", "IID", "IIAU", "IIBU", "IICU", "IIDU", "IIIA", "IIIB", "IIIAU",
                                                            "IIIBU", "IVA", "IVB", "IVC", "IVD", "IVAU", "IVBU", "IVCU", "IVDU", "V",
                                                            "IAK", "IBK", "ICK", "IIAK", "IIBK", "IICK", "IIDK", "IIAUK", "IIBUK", "IICUK", "IIDUK", "IIIAK", "IIIBK", "IIIAUK",
                                                            "IIIBUK", "IVAK", "IVBK", "IVCK", "IVDK", "IVAUK", "IVBUK", "IVCUK", "IVDUK", "VK", "PR", "PRK"
                                                        };

        public static readonly List<string> Przedrebne = new List<string> { "PTW", "PTP", "PTWK", "PTPK", "TWP", "TWN", "TPP", "TPN", "TWPK", "TWNK", "TPPK", "TPNK", "CP-P", "CP-PK" };
        public static readonly List<string> Pozostale = new List<string> { "PŁAZ", "PRZEST", "DRZEW", "UPRZPOZ", "PŁAZK", "PRZESTK", "DRZEWK", "UPRZPOZK", "CSS", "CSSK" };

        /// <summary>
        /// Same codes in the same order as Rebne, minus PR and PRK, which are held alone in
        /// PrzygodnePRrod.
        /// </summary>
        public static readonly List<string> RebneRod = new List<string>
                                                           {
                                                               "IA", "IB", "IC", "IIA", "IIB", "IIC", "IID", "IIAU", "IIBU", "IICU", "IIDU", "IIIA", "IIIB", "IIIAU",
                                          "IIIBU", "IVA", "IVB", "IVC", "IVD", "IVAU", "IVBU", "IVCU", "IVDU", "V",
                                          "IAK", "IBK", "ICK", "IIAK", "IIBK", "IICK", "IIDK", "IIAUK", "IIBUK", "IICUK", "IIDUK", "IIIAK", "IIIBK", "IIIAUK",
                                          "IIIBUK", "IVAK", "IVBK", "IVCK", "IVDK", "IVAUK", "IVBUK", "IVCUK", "IVDUK", "VK"
                                                           };

        /// <summary>
        /// Przedrebne without its four PTW/PTP codes, which are split into PrzygodnePTWrod and
        /// PrzygodnePTProd.
        /// </summary>
        public static readonly List<string> PrzedrebneRod = new List<string> { "TWP", "TWN", "TPP", "TPN", "TWPK", "TWNK", "TPPK", "TPNK", "CP-P", "CP-PK" };
        public static readonly List<string> PrzygodnePTProd = new List<string> { "PTP", "PTPK" };
        public static readonly List<string> PrzygodnePTWrod = new List<string> { "PTW", "PTWK" };
        public static readonly List<string> PrzygodnePRrod = new List<string> { "PR", "PRK" };
        /// <summary>
        /// Same ten codes, in the same order, as Pozostale.
        /// </summary>
        public static readonly List<string> INNEROD = new List<string> { "PŁAZ", "PRZEST", "DRZEW", "UPRZPOZ", "PŁAZK", "PRZESTK", "DRZEWK", "UPRZPOZK", "CSS", "CSSK" };

        /// <summary>
        /// Creates the folder only when it is missing. Any failure, such as a bad path or missing
        /// rights, is ignored.
        /// </summary>
        public static void CreateErrorLogDirectory()
        {
            string path = Settings.ERROR_LOG_DIRECTORY;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception) { }
        }

        public static void DeleteOldErrorLogFiles()
        {
            string path = Settings.ERROR_LOG_DIRECTORY;
            List<string> files = new List<string>();

            try
            {
                // Only files directly in the folder are listed, not files in subfolders. A file is
                // chosen when its creation time plus 14 days is before now. With now at day 20, a
                // file from day 5 (5+14=19) is deleted and one from day 7 is kept.
                files.AddRange(Directory.GetFiles(path).Where(filePath => File.GetCreationTime(filePath).AddDays(14) < DateTime.Now));

                // The first exception, from listing or from any delete, silently ends the pass and
                // leaves the remaining old files in place.
                foreach (string file in files)
                {
                    File.Delete(file);
                }

                files.Clear();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Creates the key when OpenSubKey returns null. Unlike the other registry code here, this
        /// method has no try block, so exceptions reach the caller.
        /// </summary>
        public static void CreateRegistryKeys()
        {
            var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Apps\\Srednicomierz", true);
            if (key == null) Registry.LocalMachine.CreateSubKey("SOFTWARE\\Apps\\Srednicomierz");
        }
    }
}
