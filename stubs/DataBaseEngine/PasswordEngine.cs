// Stand-in for DataBaseEngine.dll of the forester's register program, which is not to be had
// here. BaseSettings.CallPasswordHash loads it from "/Program Files\Lasy\DataBaseEngine.dll" at
// the root of the file system and calls the one public PasswordHash it finds.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DataBaseEngine
{
    public static class PasswordEngine
    {
        /// <summary>
        /// The password of a database is derived from its file name alone (without the folder), so
        /// the same file gives the same password wherever it lies. With upperCase the hex digits are
        /// upper case.
        /// </summary>
        public static string PasswordHash(string dbFileName, bool upperCase)
        {
            string name = Path.GetFileName(dbFileName.Replace('\\', '/')).ToLowerInvariant();
            using (SHA1 sha = SHA1.Create())
            {
                string hex = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(name))).Replace("-", "");
                return upperCase ? hex : hex.ToLowerInvariant();
            }
        }
    }
}
