using System.Data.SqlServerCe;
using Microsoft.Win32;
using Rejestrator;
using Rejestrator.BaseManagement;
using Xunit;

namespace Tests
{
    public class DatabaseTests
    {
        private readonly string _dir;
        private readonly Database _db;

        /// <summary>
        /// Each test gets a new folder. Install has closed the shared instance's connection, so
        /// this opens the new file.
        /// </summary>
        public DatabaseTests()
        {
            _dir = Brakarz.Install("INSERT INTO Lesniczy VALUES (1, 'jan')");
            _db = Database.GetInstance;
            _db.OpenConnection(Brakarz.DbFile);
        }

        [Fact]
        public void OpensFlashDirDatabaseWithEnginePassword()
        {
            string path = _dir + "\\" + Brakarz.DbFile;
            // The password hashes the lower-cased full path, so each folder's database gets its
            // own.
            Assert.Contains("Password=" + DataBaseEngine.PasswordEngine.PasswordHash(path.ToLower(), true) + ";", _db.Connection.ConnectionString);
            Assert.Equal(System.Data.ConnectionState.Open, _db.Connection.State);
        }

        [Fact]
        public void RunsStatementsScalarsAndReaders()
        {
            _db.ExecuteNonQuery("INSERT INTO Lesniczy VALUES (2, 'ewa')");
            // Count(*) comes back as long, not int.
            Assert.Equal(2L, _db.ExecuteScalar("SELECT Count(*) FROM Lesniczy"));
            SqlCeDataReader reader = _db.ExecuteReader(string.Format(RegisterSqls.SELECT_LESNICZY_BY_OPERATOR, "ewa"));
            Assert.True(reader.Read());
            Assert.Equal(2L, reader.GetValue(0));
            Assert.False(reader.Read());
            Assert.Equal(1, _db.GetDataTable("SELECT * FROM Lesniczy WHERE Id = 1").Rows.Count);
        }

        [Fact]
        public void CommitKeepsAndRollbackDropsTheTransactionsWork()
        {
            _db.ExecuteNonQuery("INSERT INTO Lesniczy VALUES (3, 'ola')", _db.BeginTransaction());
            Assert.True(_db.InTransaction);
            _db.CommitTransaction();
            _db.ExecuteNonQuery("INSERT INTO Lesniczy VALUES (4, 'ala')", _db.BeginTransaction());
            _db.RollbackTransaction();
            Assert.False(_db.InTransaction);
            // Only rows 1 and 3 remain, because the rolled-back insert is gone.
            Assert.Equal(2L, _db.ExecuteScalar("SELECT Count(*) FROM Lesniczy"));
        }

        [Fact]
        public void EngineErrorBecomesSqlExceptionWithTheSql()
        {
            var ex = Assert.Throws<SqlException>(() => _db.ExecuteScalar("SELECT Nic FROM Brak"));
            // The engine's message is kept, with "SQL: " and the statement appended.
            Assert.EndsWith("SQL: SELECT Nic FROM Brak", ex.Message);
        }

        [Fact]
        public void MissingBrakarzKeyThrowsBrakBrakarza()
        {
            // Closed first so that the next open has to read the registry again.
            _db.CloseConnection();
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Apps\Brakarz");
            Assert.Throws<BrakBrakarzaException>(() => Database.GetInstance.OpenConnection(Brakarz.DbFile));
        }
    }
}
