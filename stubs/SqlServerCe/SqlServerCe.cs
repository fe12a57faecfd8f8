// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which no registry serves for this
// platform. Only the members that Rejestrator and Srednicomierz call are here; the work is handed
// on to SQLite through Mono.Data.Sqlite, so a database file is an SQLite file. A Data Source
// written with '\' is opened at the same path with '/'; the password is not checked.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum CommitMode
    {
        Deferred,
        Immediate
    }

    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner)
        {
        }

        internal static T Wrap<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message, ex);
            }
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string path = ((string)builder["Data Source"]).Replace('\\', '/');
            Inner = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True;");
        }

        public string ConnectionString { get; private set; }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            SqlCeException.Wrap(() => { Inner.Open(); return 0; });
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(SqlCeException.Wrap(() => Inner.BeginTransaction()));
        }

        public SqlCeTransaction BeginTransaction(IsolationLevel level)
        {
            return new SqlCeTransaction(SqlCeException.Wrap(() => Inner.BeginTransaction(level)));
        }
    }

    public class SqlCeTransaction : IDisposable
    {
        internal readonly SqliteTransaction Inner;

        internal SqlCeTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit(CommitMode mode)
        {
            // The mode is ignored in this stub. In SQL Server Compact, Immediate flushes the
            // commit to disk at once and Deferred may leave it for a later flush; here every
            // commit is SQLite's own.
            SqlCeException.Wrap(() => { Inner.Commit(); return 0; });
        }

        public void Rollback()
        {
            SqlCeException.Wrap(() => { Inner.Rollback(); return 0; });
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection _inner;

        internal SqlCeParameterCollection(SqliteParameterCollection inner)
        {
            _inner = inner;
        }

        /// <summary>
        /// A null value is sent as NULL.
        /// </summary>
        public void AddWithValue(string name, object value)
        {
            // This stub returns nothing, unlike SQL Server Compact, whose AddWithValue returns the
            // added SqlCeParameter.
            _inner.AddWithValue(name, value ?? DBNull.Value);
        }
    }

    public class SqlCeCommand : IDisposable
    {
        internal readonly SqliteCommand Inner = new SqliteCommand();
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText)
        {
            CommandText = commandText;
        }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public CommandType CommandType
        {
            get { return Inner.CommandType; }
            set { Inner.CommandType = value; }
        }

        public SqlCeConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                Inner.Connection = value == null ? null : value.Inner;
            }
        }

        public SqlCeTransaction Transaction
        {
            get { return _transaction; }
            set
            {
                _transaction = value;
                if (value != null || Inner.Connection != null)
                    Inner.Transaction = value == null ? null : value.Inner;
            }
        }

        public SqlCeParameterCollection Parameters
        {
            get { return new SqlCeParameterCollection(Inner.Parameters); }
        }

        public int ExecuteNonQuery()
        {
            return SqlCeException.Wrap(() => Inner.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            return SqlCeException.Wrap(() => Inner.ExecuteScalar());
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(SqlCeException.Wrap(() => Inner.ExecuteReader()));
        }

        /// <summary>
        /// A reader that is still open keeps the SQLite command alive until it is closed.
        /// </summary>
        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader _inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            _inner = inner;
        }

        public bool IsClosed
        {
            get { return _inner.IsClosed; }
        }

        public object this[string name]
        {
            get { return _inner[name]; }
        }

        public bool Read()
        {
            return SqlCeException.Wrap(() => _inner.Read());
        }

        public int FieldCount
        {
            get { return _inner.FieldCount; }
        }

        public string GetName(int ordinal)
        {
            return _inner.GetName(ordinal);
        }

        public object GetValue(int ordinal)
        {
            return _inner.GetValue(ordinal);
        }

        public void Close()
        {
            _inner.Close();
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        private readonly SqliteDataAdapter _inner;

        public SqlCeDataAdapter(SqlCeCommand command)
        {
            _inner = new SqliteDataAdapter(command.Inner);
        }

        public int Fill(DataTable table)
        {
            return SqlCeException.Wrap(() => _inner.Fill(table));
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
