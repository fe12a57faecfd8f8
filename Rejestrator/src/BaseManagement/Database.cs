using System;
using Rejestrator;

using System.Data.SqlServerCe;
using System.Data;
using Rejestrator.BaseManagement;


namespace Rejestrator.BaseManagement
{
    /// <summary>
    /// Podstawowy obiekt zarządzający baza danych. 
    /// Oferuje obsługę transakcji i metody pozwalające na wykonanie operacji na bazie.
    /// </summary>
    internal class Database
    {
        /// <summary>
        /// Prywatne pole bazy danych
        /// </summary>
        private static Database _db;
        /// <summary>
        /// Połączenia z bazą danych
        /// </summary>
        private SqlCeConnection _con;
        /// <summary>
        /// Transakcja
        /// </summary>
        private SqlCeTransaction _tran;

        /// <summary>
        /// Nazwa pliku bazy danych do ktorej sie odwołujemy.
        /// </summary>

        private static String dbFileName;

        /// <summary>
        /// Changing the file name closes the shared connection and drops the shared instance, so
        /// the next GetInstance builds a new object. Assigning the same name keeps the open
        /// connection.
        /// </summary>
        public static String DbFileName
        {
            get { return Database.dbFileName; }
            private set 
            {
                if (dbFileName != value)
                {
                    _db.CloseConnection();
                    _db = null;

                    dbFileName = value;
                }
            }
        }
        /// <summary>
        /// zwraca istniejącą lub tworzy nową instancję obiektu bazy danych
        /// jeżeli istnieje już instancja i jej połączenie nie zostało zamknięte 
        /// to zwraca już istiejący obiekt instancji bazy danych
        /// </summary>
        public static Database GetInstance
        {
            // Every instance member reads and writes the static _db, not this object's own fields,
            // so all callers share one connection and one transaction.
            get 
            {
                try
                {
                    //utworzenie instancji, jeżeli jej nie ma
                    if ((_db == null) || (_db._con == null))
                    {
                        return new Database();
                    }
                    else
                    {
                        return _db;
                    }
                }
                catch (SqlCeException ex)
                {
                    throw new SqlException(ex.Message, "");
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Zwraca transakcje
        /// </summary>
        /// <returns>aktualnie uzywany obiekt transakcji danych z bazy danych</returns>
        public SqlCeTransaction BeginTransaction()
        {
            // Without a connection no transaction is started.
            if (_db._con != null)
            {
                _db._tran = _db._con.BeginTransaction();
            }

            return _tran;
        }
        // employ your own isolation level               
        public SqlCeTransaction BeginTransaction(IsolationLevel level)
        {
            if (_db._con != null)
            {
                _db._tran = _db._con.BeginTransaction(level);
            }

            return _tran;
        }
        /// <summary>
        /// Zwraca transakcje
        /// </summary>
        /// <returns>aktualnie uzywany obiekt transakcji danych z bazy danych</returns>
        public SqlCeTransaction Transaction
        {
            get { return _db._tran; }
        }
        /// <summary>
        /// Zmienna określająca czy została otwarta transakcja
        /// </summary>
        public bool InTransaction
        {
            // True from BeginTransaction until commit, rollback or CloseConnection clears the
            // field.
            get { return _db._tran != null; }
        }
        /// <summary>
        /// Zwraca połączenie
        /// </summary>
        /// <returns>połączenie z bazą</returns>
        public SqlCeConnection Connection
        {
            get { return _db._con; }
        }
        void DisposeTran()
        {
            _db._tran.Dispose();
            // Clearing the field makes InTransaction report false and allows a new transaction to
            // be begun.
            _db._tran = null;
        }


        /// <summary>
        /// Zakończenie transakcji
        /// </summary>
        public void CommitTransaction()
        {
            // Precondition: a transaction must have been begun, otherwise _tran is null and this
            // call throws. Immediate mode writes the commit to the database file before returning
            // instead of deferring it.
            _db._tran.Commit(CommitMode.Immediate);

            DisposeTran();
        }
        /// <summary>
        /// Wycofanie transakcji
        /// </summary>
        public void RollbackTransaction()
        {
            // Same precondition as CommitTransaction.
            _db._tran.Rollback();

            DisposeTran();
        }
        /// <summary>
        /// Tworzenie bazy danych
        /// </summary>
        private Database()
        {
            // Each new object replaces the shared instance at once.
            _db = this;
        }
        /// <summary>
        /// Zamykanie połączenia bazy danych
        /// </summary>
        public void CloseConnection()
        {
            // Repeated calls are harmless, because after the first one _db is null and this
            // returns.
            if (_db == null)
                return;

            // The transaction is released before its connection is closed.
            if (_db._tran != null)
            {
                _db._tran.Dispose();
                _db._tran = null;
            }

            if (_db._con != null)
            {
                _db._con.Close();
                _db._con.Dispose();
                _db._con = null;
            }

            // Clearing _db makes the next GetInstance create a fresh object.
            _db = null;
        }

        /// <summary>
        /// Wykonanie polecenia SQL SqlCe 
        /// </summary>
        /// <param name="sql">tekst polecenia SqlCe</param>
        public void ExecuteNonQuery(String sql)
        {
            SqlCeCommand cmd = null;

            try
            {
                // Without a connection the statement is skipped and no exception signals it.
                if (_db._con != null)
                {

                    cmd = _db._con.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Connection = _db._con;

                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlCeException ex)
            {
                // The SQL text travels with the exception so the failing statement can be
                // identified.
                throw new SqlException(ex.Message, sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The command is disposed on success and failure alike.
                Finalize(ref cmd);
            }
        }
        /// <summary>
        /// Wykonanie polecenia SQL SqlCe
        /// </summary>
        /// <param name="sql">tekst polecenia SqlCe</param>
        /// <param name="tran">Transakcja, w której wykonywane jest polecenie</param>
        public void ExecuteNonQuery(String sql, SqlCeTransaction tran)
        {
            SqlCeCommand cmd = null;

            try
            {
                if (_db._con != null)
                {

                    cmd = _db._con.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Connection = _db._con;
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
        }
        /// <summary>
        /// Wykonanie przygotowanego polecenia SQL SqlCe 
        /// </summary>
        /// <param name="cmd">obiekt ze skompilowanym poleceniem SqlCe</param>
        public void ExecuteNonQuery(SqlCeCommand cmd)
        {
            try
            {
                if (_db._con != null)
                {
                    // The caller's command is bound to the shared connection, replacing any
                    // connection it carried. It is disposed in the finally block, so it cannot be
                    // executed again afterwards.
                    cmd.Connection = _db._con;

                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, cmd.CommandText);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Only the local parameter is nulled. The caller's variable still refers to the
                // disposed command.
                Finalize(ref cmd);
            }
        }
        /// <summary>
        /// Wykonanie polecenia SQL SqlCe z wynikiem
        /// </summary>
        /// <param name="sql">tekst polecenia SqlCe</param>
        /// <returns>obiekt zawierający wynik zapytania SqlCe</returns>
        public object ExecuteScalar(string sql)
        {
            object obj = null;
            SqlCeCommand cmd = null;

            try
            {
                if (_db._con != null)
                {
                    cmd = _db._con.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Connection = _db._con;

                    // Returns the first column of the first row. An empty result gives null, and a
                    // SQL NULL gives DBNull.Value.
                    obj = cmd.ExecuteScalar();

                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
            // Null is also returned when there is no connection, which cannot be told apart from
            // an empty result.
            return obj;
        }
        /// <summary>
        /// Wykonanie polecenia SQL SqlCe z wynikiem
        /// </summary>
        /// <param name="sql">tekst polecenia SqlCe</param>
        /// <param name="tran">Transakcja w której wykonywane jest polecenie</param>
        /// <returns>obiekt zawierający wynik zapytania SqlCe</returns>
        public object ExecuteScalar(string sql, SqlCeTransaction tran)
        {
            SqlCeCommand cmd = null;
            object obj = null;

            try
            {
                if (_db._con != null)
                {
                    cmd = _db._con.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Connection = _db._con;
                    cmd.Transaction = tran;

                    obj = cmd.ExecuteScalar();
                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
            return obj;
        }
        /// <summary>
        /// Wykonanie wcześniej przygotowanego polecenia SQL SqlCe z wynikiem
        /// </summary>
        /// <param name="cmd">obiekt zawierający przygotowane polecenie SqlCe</param>
        /// <returns>obiekt zawierający wynik zapytania SqlCe</returns>
        public object ExecuteScalar(SqlCeCommand cmd)
        {
            object obj = null;

            try
            {
                if (_db._con != null)
                {
                    cmd.Connection = _db._con;

                    obj = cmd.ExecuteScalar();

                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, cmd.CommandText);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
            return obj;
        }

        /// <summary>
        /// Wykonanie polecenia SQL SqlCe z zestawem wyników w formie obiektu DataReader
        /// </summary>
        /// <param name="sql">tekst polecenia SqlCe</param>
        /// <returns>obiekt SqlCeDataReader zawierający wyniki zapytania SqlCe</returns>
        public SqlCeDataReader ExecuteReader(String sql)
        {
            SqlCeCommand cmd = null;
            SqlCeDataReader reader = null;

            try
            {
                if (_db._con != null)
                {
                    cmd = _db._con.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Connection = _db._con;

                    // The caller owns the returned reader and must close it. Null is returned when
                    // there is no connection.
                    reader = cmd.ExecuteReader();
                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
            return reader;
        }
        /// <summary>
        /// Wykonanie polecenia SQL SqlCe z zestawem wyników w formie obiektu DataReader
        /// </summary>
        /// <param name="sql">tekst polecenia SqlCe</param>
        /// <param name="tran">Transakcja w której wykonywane jest polecenie</param>
        /// <returns>obiekt SqlCeDataReader zawierający wyniki zapytania SqlCe</returns>
        public SqlCeDataReader ExecuteReader(string sql, SqlCeTransaction tran)
        {
            SqlCeCommand cmd = null;
            SqlCeDataReader reader = null;

            try
            {
                if (_db._con != null)
                {
                    cmd = _db._con.CreateCommand();
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Transaction = tran;
                    cmd.Connection = _db._con;

                    reader = cmd.ExecuteReader();
                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
            return reader;
        }
        /// <summary>
        /// Wykonanie wcześniej przygotowanego polecenia SQL SqlCe z zestawem wyników w formie obiektu DataReader
        /// </summary>
        /// <param name="cmd">obiekt zawierający przygotowane polecenie SqlCe</param>
        /// <returns>obiekt SqlCeDataReader zawierający wyniki zapytania SqlCe</returns>
        public SqlCeDataReader ExecuteReader(SqlCeCommand cmd)
        {

            SqlCeDataReader reader = null;

            try
            {
                if (_db._con != null)
                {
                    cmd.Connection = _db._con;
                    reader = cmd.ExecuteReader();
                }
            }
            catch (SqlCeException ex)
            {
                throw new SqlException(ex.Message, cmd.CommandText);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Finalize(ref cmd);
            }
            return reader;
        }

        /// <summary>
        /// Nulling affects only the variable passed by ref.
        /// </summary>
        private static void Finalize(ref SqlCeCommand cmd)
        {
            if (cmd == null)
                return;

            cmd.Dispose();
            cmd = null;
        }

        /// <summary>
        /// Funkcja zwalnia zasoby przydzielone dla patmetrów polecenia SqlCe
        /// </summary>
        /// <param name="cmd">obiekt skompilowanego polecenia SqlCe</param>
        /// <param name="reader">Obiekt SqlCeDataReader z wynikami zapytania SqlCe</param>
		public static void Finalize(ref SqlCeCommand cmd, ref SqlCeDataReader reader)
        {
            // Either argument may be null. Both of the caller's variables are set to null
            // afterwards.
            if (cmd != null)
            {
                cmd.Dispose();
                cmd = null;
            }

            if (reader != null)
            {
                // Close is called only on a reader that is still open, and Dispose follows in
                // every case.
                if (!reader.IsClosed)
                    reader.Close();

                reader.Dispose();
                reader = null;
            }
        }

        /// <summary>
        /// Nawiązanie połączenia za pomocą obiektu SqlCeConnection
        /// </summary>
        /// <param name="dbFileName">nazwa pliku bazy danych</param>
        internal void OpenConnection(String dbFileName)
		{
            // The name is set first. If it differs from the current one, the old connection is
            // closed and _db cleared, so the check below fails and a new connection is opened for
            // the new file.
            DbFileName = dbFileName;

			// The same file with an open connection is reused as it is.
			if ((_db != null) && (_db._con != null) && _db._con.State == System.Data.ConnectionState.Open)
				return;

			try
			{
                String dbPath = BaseSettings.DATA_SOURCE + "\\" + dbFileName;
                // The password is derived from the lower-cased full path, so a different letter
                // case in the folder or file name yields the same password.
                String password = BaseSettings.CallPasswordHash(dbPath.ToLower());

                String connection = String.Format(@"Data Source={0};Password={1};Persist Security Info=True;", dbPath, password);

                _con = new SqlCeConnection(connection);
                // _db is set before Open so that CloseConnection in the catch blocks can dispose a
                // connection that failed to open.
                _db = this;
                _con.Open();
			}
            catch (BrakBrakarzaException ex)
            {
                // Every failure path clears the shared state before throwing, so a later
                // GetInstance starts from scratch.
                CloseConnection();
                throw ex;
            }
			catch (SqlCeException ex)
			{
				CloseConnection();
				// SQL CE errors carry the file name here instead of SQL text.
				throw new SqlException(ex.Message, dbFileName);
			}
			catch (Exception ex)
			{
				CloseConnection();
				// Any other failure is reported as a connection failure carrying only the original
				// message.
				throw new BrakPolaczeniaDBException(ex.Message);
			}
		}

        /// <summary>
        /// Wywołanie zapytania do bazy usługodawcę 
        /// </summary>
        internal DataTable GetDataTable(String sql)
        {
            // Requires an open connection. The command gets no transaction assigned.
            SqlCeCommand command = _db.Connection.CreateCommand();

            command.CommandText = sql;

            SqlCeDataAdapter da = new SqlCeDataAdapter(command);

            DataTable data = new DataTable();
            // The command and adapter are disposed once Fill completes. The returned DataTable
            // keeps its rows in memory and does not depend on them.
            using (command)
            using (da)
                da.Fill(data);

            return data;
        }
    }
}
