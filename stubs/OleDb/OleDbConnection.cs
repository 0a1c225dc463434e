// Stand-in for the Jet OLE DB provider over SQLite: a connection to an .mdb file, kept as a SQLite database.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to a Jet database: "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=PATH;...".
    /// The file at PATH is a SQLite database. Only Data Source is used; the database password
    /// and the other keys are accepted and ignored.
    /// </summary>
    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private string provider = string.Empty;
        private string dataSource = string.Empty;
        private SqliteConnection sqlite;
        private Dictionary<string, Dictionary<string, string>> columnTypes;

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("Not allowed to change the 'ConnectionString' property. The connection's current state is open.");
                connectionString = value ?? string.Empty;
                provider = string.Empty;
                dataSource = string.Empty;
                // The string is cut at every ';', even one inside a quoted value, and a piece with
                // no key, such as "abc", is skipped in silence; the library's parser keeps quoted
                // semicolons and throws ArgumentException for such a piece. Quotes are stripped
                // from both ends of a value, but doubled quotes inside it are not unescaped.
                foreach (string part in connectionString.Split(';'))
                {
                    int eq = part.IndexOf('=');
                    if (eq <= 0)
                        continue;
                    string key = part.Substring(0, eq).Trim();
                    string val = part.Substring(eq + 1).Trim().Trim('"', '\'');
                    if (string.Equals(key, "Provider", StringComparison.OrdinalIgnoreCase))
                        provider = val;
                    else if (string.Equals(key, "Data Source", StringComparison.OrdinalIgnoreCase))
                        dataSource = val;
                }
            }
        }

        /// <summary>The Data Source as written in the connection string.</summary>
        public override string DataSource
        {
            get { return dataSource; }
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        public override string ServerVersion
        {
            // A fixed string, returned even while the connection is closed; the library's
            // OleDbConnection asks the provider for the version and throws
            // InvalidOperationException when the connection is closed.
            get { return "04.00.0000"; }
        }

        public override ConnectionState State
        {
            get { return sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public override void Open()
        {
            if (sqlite != null)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            if (!provider.StartsWith("Microsoft.Jet.OLEDB", StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("The '" + provider + "' provider is not registered on the local machine.");
            string path = FilePath;
            if (path.Length == 0 || !File.Exists(path))
                throw new OleDbException("Could not find file '" + dataSource + "'.", OleDbException.E_FAIL);
            SqliteConnection c = new SqliteConnection("Data Source=" + path + ";Version=3;");
            try
            {
                c.Open();
            }
            catch (SqliteException ex)
            {
                c.Dispose();
                throw OleDbException.FromSqlite(ex);
            }
            sqlite = c;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (sqlite == null)
                return;
            SqliteConnection c = sqlite;
            sqlite = null;
            Transaction = null;
            columnTypes = null;
            c.Close();
            c.Dispose();
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public new OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            SqliteConnection c = Sqlite;
            if (Transaction != null)
                throw new InvalidOperationException("OleDbConnection does not support parallel transactions.");
            // The isolation level is only recorded for OleDbTransaction.IsolationLevel, and the
            // SQLite transaction begins with its default; the library instead hands the level to
            // the provider when it starts the transaction.
            Transaction = new OleDbTransaction(this, c.BeginTransaction(), isolationLevel);
            return Transaction;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        public new OleDbCommand CreateCommand()
        {
            return new OleDbCommand(string.Empty, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A Jet database has no other database to change to.");
        }

        /// <summary>The transaction begun on this connection and not yet ended.</summary>
        internal OleDbTransaction Transaction { get; set; }

        /// <summary>The open SQLite connection.</summary>
        internal SqliteConnection Sqlite
        {
            get
            {
                if (sqlite == null)
                    throw new InvalidOperationException("The connection's current state is closed.");
                return sqlite;
            }
        }

        /// <summary>Data Source as a path SQLite can open: the code writes Windows separators.</summary>
        private string FilePath
        {
            get { return dataSource.Replace('\\', '/'); }
        }

        /// <summary>Declared type of each column of a table, upper case (empty when none).</summary>
        internal Dictionary<string, string> ColumnTypes(string table)
        {
            if (columnTypes == null)
                columnTypes = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> types;
            if (columnTypes.TryGetValue(table, out types))
                return types;
            types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand cmd = Sqlite.CreateCommand())
            {
                cmd.CommandText = "PRAGMA table_info(\"" + table.Replace("\"", "\"\"") + "\")";
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                        types[Convert.ToString(r["name"])] = Convert.ToString(r["type"]).ToUpperInvariant();
                }
            }
            columnTypes[table] = types;
            return types;
        }
    }

    /// <summary>A local transaction on a connection.</summary>
    public sealed class OleDbTransaction : DbTransaction
    {
        private OleDbConnection connection;
        private readonly SqliteTransaction sqlite;
        private readonly IsolationLevel isolationLevel;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction sqlite, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.sqlite = sqlite;
            this.isolationLevel = isolationLevel;
        }

        internal SqliteTransaction Sqlite
        {
            get { return sqlite; }
        }

        public new OleDbConnection Connection
        {
            get { return connection; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return isolationLevel; }
        }

        public override void Commit()
        {
            if (connection == null)
                throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
            try
            {
                sqlite.Commit();
            }
            catch (SqliteException ex)
            {
                throw OleDbException.FromSqlite(ex);
            }
            End();
        }

        public override void Rollback()
        {
            if (connection == null)
                throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
            sqlite.Rollback();
            End();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && connection != null)
                Rollback();
            base.Dispose(disposing);
        }

        private void End()
        {
            if (connection.Transaction == this)
                connection.Transaction = null;
            connection = null;
        }
    }
}
