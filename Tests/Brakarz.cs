using System;
using System.IO;
using DataBaseEngine;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Lays out what the Brakarz installation leaves on a machine: the registry's FlashDir, the
    /// register program's DataBaseEngine.dll at the path BaseSettings names, and a database file.
    /// </summary>
    internal static class Brakarz
    {
        public const string DbFile = "Brakarz.sdf";

        /// <summary>
        /// Each call makes its own folder and points the registry's FlashDir at it. The schema from
        /// Brakarz.sql runs before the given statements. Returns the folder.
        /// </summary>
        public static string Install(params string[] sql)
        {
            string dir = Path.Combine(Path.GetTempPath(), "brakarz-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Apps\Brakarz"))
                key.SetValue("FlashDir", dir);
            // Overwrites the copy left by an earlier test.
            File.Copy(typeof(PasswordEngine).Assembly.Location, "/Program Files\\Lasy\\DataBaseEngine.dll", true);
            Execute(Path.Combine(dir, DbFile), File.ReadAllText("Brakarz.sql"));
            Execute(Path.Combine(dir, DbFile), sql);
            // Closes the shared Database instance's connection, which may still hold an earlier
            // test's file.
            Rejestrator.BaseManagement.Database.GetInstance.CloseConnection();
            return dir;
        }

        /// <summary>
        /// The caliper's memory, Caliper.sdf, in a new folder that Settings.DEVICE_IMPORT_DIRECTORY
        /// names.
        /// </summary>
        public static string Device(params string[] sql)
        {
            string dir = Path.Combine(Path.GetTempPath(), "caliper-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Melvavan.Core.Settings.DEVICE_IMPORT_DIRECTORY = dir;
            string file = Path.Combine(dir, Srednicomierz.Caliper.DEVICE_FILE);
            Execute(file, File.ReadAllText("caliper.sql"));
            Execute(file, sql);
            return file;
        }

        public static object DeviceScalar(string file, string sql)
        {
            using (var con = new SqliteConnection("Data Source=" + file))
            {
                con.Open();
                using (var cmd = new SqliteCommand(sql, con))
                    return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// All statements share one connection and run in order, each on its own, so a failing one
        /// leaves the earlier ones written.
        /// </summary>
        public static void Execute(string file, params string[] sql)
        {
            using (var con = new SqliteConnection("Data Source=" + file))
            {
                con.Open();
                foreach (string s in sql)
                    using (var cmd = new SqliteCommand(s, con))
                        cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the Brakarz file directly rather than through the shared Database instance.
        /// </summary>
        public static object Scalar(string dir, string sql)
        {
            return DeviceScalar(Path.Combine(dir, DbFile), sql);
        }
    }
}
