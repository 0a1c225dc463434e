// Stand-in for the Jet OLE DB provider over SQLite: a command, its Jet SQL run as SQLite SQL.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A Jet SQL statement. Its parameters fill the statement's markers by position; extra
    /// parameters are ignored, missing ones are an error, as with Jet.
    /// </summary>
    public sealed class OleDbCommand : DbCommand
    {
        private string commandText = string.Empty;
        private OleDbConnection connection;
        private OleDbTransaction transaction;
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();
        private int commandTimeout = 30;
        private UpdateRowSource updatedRowSource = UpdateRowSource.Both;

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            commandText = cmdText ?? string.Empty;
            this.connection = connection;
        }

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? string.Empty; }
        }

        public override int CommandTimeout
        {
            get { return commandTimeout; }
            set { commandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set
            {
                // Any value but Text throws here, unlike the OLE DB provider's command, which also
                // accepts StoredProcedure and TableDirect.
                if (value != CommandType.Text)
                    throw new NotSupportedException("Only CommandType.Text is supported.");
            }
        }

        /// <summary>
        /// Starts false in this stub, whereas the real OleDbCommand starts with DesignTimeVisible
        /// true.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return updatedRowSource; }
            set { updatedRowSource = value; }
        }

        public new OleDbConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OleDbConnection)value; }
        }

        public new OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        public new OleDbTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (OleDbTransaction)value; }
        }

        /// <summary>
        /// Does nothing in this stub; the real Cancel asks the provider to stop the running
        /// command.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// Does nothing in this stub; the real Prepare has the provider compile the statement and
        /// requires an open connection.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Build())
            {
                try
                {
                    return cmd.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw OleDbException.FromSqlite(ex);
                }
            }
        }

        public override object ExecuteScalar()
        {
            using (OleDbDataReader r = ExecuteReader(CommandBehavior.Default))
            {
                return r.Read() && r.FieldCount > 0 ? r.GetValue(0) : null;
            }
        }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = Build();
            try
            {
                // The SQLite connection stays open; closing it is this connection's business.
                SqliteDataReader r = cmd.ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
                return new OleDbDataReader(r, cmd, (behavior & CommandBehavior.CloseConnection) != 0 ? connection : null);
            }
            catch (SqliteException ex)
            {
                cmd.Dispose();
                throw OleDbException.FromSqlite(ex);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>The SQLite command for this Jet statement, parameters bound in order.</summary>
        private SqliteCommand Build()
        {
            if (connection == null)
                throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized.");
            if (connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
            if (commandText.Trim().Length == 0)
                throw new InvalidOperationException("Command text was not set for the command object.");

            int markers;
            string sql = JetSql.Translate(ConvertDateTextInInsert(commandText), out markers);
            if (markers > parameters.Count)
                throw new OleDbException("No value given for one or more required parameters.", OleDbException.DB_E_PARAMNOTOPTIONAL);

            SqliteCommand cmd = connection.Sqlite.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandTimeout = commandTimeout;
            // When the command has no transaction of its own, this stub uses the connection's open
            // one; the real OleDbCommand throws InvalidOperationException when its connection has
            // a pending local transaction that the command was not given.
            OleDbTransaction tx = transaction ?? connection.Transaction;
            if (tx != null && tx.Sqlite != null)
                cmd.Transaction = tx.Sqlite;
            for (int i = 0; i < markers; i++)
            {
                object v = ((OleDbParameter)parameters[i]).ValueForSqlite();
                SqliteParameter p = new SqliteParameter(JetSql.ParameterName(i + 1));
                if (v is long)
                    p.DbType = DbType.Int64;
                else if (v is double)
                    p.DbType = DbType.Double;
                else if (v is byte[])
                    p.DbType = DbType.Binary;
                else if (v is string)
                    p.DbType = DbType.String;
                p.Value = v;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        /// <summary>
        /// Jet converts text given for a Date/Time column in INSERT ... VALUES (...) to a date
        /// with the regional settings. The same text is turned into the stored date form here.
        /// </summary>
        private string ConvertDateTextInInsert(string sql)
        {
            string table;
            List<string> columns, values;
            int start, end;
            if (sql.IndexOf('\'') < 0 || !JetSql.SplitInsert(sql, out table, out columns, out values, out start, out end))
                return sql;
            Dictionary<string, string> types;
            try
            {
                types = connection.ColumnTypes(table);
            }
            catch (SqliteException)
            {
                return sql;
            }
            bool changed = false;
            for (int i = 0; i < columns.Count; i++)
            {
                string v = values[i];
                string type;
                if (v.Length < 2 || v[0] != '\'' || v[v.Length - 1] != '\''
                    || !types.TryGetValue(columns[i].Trim().Trim('[', ']'), out type)
                    || (type.IndexOf("DATE", StringComparison.Ordinal) < 0 && type.IndexOf("TIME", StringComparison.Ordinal) < 0))
                    continue;
                DateTime d;
                if (JetSql.TryParseDateText(v.Substring(1, v.Length - 2).Replace("''", "'"), out d))
                {
                    values[i] = "'" + JetSql.FormatDate(d) + "'";
                    changed = true;
                }
            }
            if (!changed)
                return sql;
            return sql.Substring(0, start) + string.Join(", ", values.ToArray()) + sql.Substring(end);
        }
    }
}
