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

        public static string Install(params string[] sql)
        {
            string dir = Path.Combine(Path.GetTempPath(), "brakarz-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Apps\Brakarz"))
                key.SetValue("FlashDir", dir);
            File.Copy(typeof(PasswordEngine).Assembly.Location, "Program Files\\Lasy\\DataBaseEngine.dll", true);
            Execute(Path.Combine(dir, DbFile), File.ReadAllText("Brakarz.sql"));
            Execute(Path.Combine(dir, DbFile), sql);
            Rejestrator.BaseManagement.Database.GetInstance.CloseConnection();
            return dir;
        }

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

        public static object Scalar(string dir, string sql)
        {
            using (var con = new SqliteConnection("Data Source=" + Path.Combine(dir, DbFile)))
            {
                con.Open();
                using (var cmd = new SqliteCommand(sql, con))
                    return cmd.ExecuteScalar();
            }
        }
    }
}
