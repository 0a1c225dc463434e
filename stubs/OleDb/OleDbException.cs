// Stand-in for the Jet OLE DB provider over SQLite: the error the provider raises.
using System;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// An error from the provider. ErrorCode carries the HRESULT Jet gives for the same failure.
    /// </summary>
    [Serializable]
    public sealed class OleDbException : DbException
    {
        /// <summary>E_FAIL: Jet's code for a duplicate key and other failed changes.</summary>
        internal const int E_FAIL = unchecked((int)0x80004005);
        /// <summary>DB_E_ERRORSINCOMMAND: syntax errors, unknown columns.</summary>
        internal const int DB_E_ERRORSINCOMMAND = unchecked((int)0x80040E14);
        /// <summary>DB_E_NOTABLE: the table does not exist.</summary>
        internal const int DB_E_NOTABLE = unchecked((int)0x80040E37);
        /// <summary>DB_E_PARAMNOTOPTIONAL: no value given for a parameter.</summary>
        internal const int DB_E_PARAMNOTOPTIONAL = unchecked((int)0x80040E10);

        private readonly OleDbErrorCollection errors;

        internal OleDbException(string message, int errorCode)
            : base(message, errorCode)
        {
            errors = new OleDbErrorCollection(new OleDbError(string.Empty));
        }

        internal OleDbException(string message, int errorCode, string jetError, Exception inner)
            : base(message, inner)
        {
            HResult = errorCode;
            errors = new OleDbErrorCollection(new OleDbError(jetError));
        }

        /// <summary>The provider's one error.</summary>
        public OleDbErrorCollection Errors
        {
            get { return errors; }
        }

        /// <summary>The provider's error for a failure in SQLite.</summary>
        internal static OleDbException FromSqlite(SqliteException ex)
        {
            int code;
            string jetError = string.Empty;
            string message = ex.Message;
            if (ex.ErrorCode == SQLiteErrorCode.Constraint && (message.IndexOf("UNIQUE", StringComparison.OrdinalIgnoreCase) >= 0 || message.IndexOf("PRIMARY KEY", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                code = E_FAIL;
                jetError = "3022";
                message = "The changes you requested to the table were not successful because they would create duplicate values in the index, primary key, or relationship. (" + ex.Message.Replace("\n", " ") + ")";
            }
            else if (message.IndexOf("no such table", StringComparison.OrdinalIgnoreCase) >= 0)
                code = DB_E_NOTABLE;
            else if (ex.ErrorCode == SQLiteErrorCode.Error)
                code = DB_E_ERRORSINCOMMAND;
            else
                code = E_FAIL;
            return new OleDbException(message.Replace("\n", " "), code, jetError, ex);
        }
    }

    /// <summary>The errors of an OleDbException (one here).</summary>
    public sealed class OleDbErrorCollection
    {
        private readonly OleDbError error;

        internal OleDbErrorCollection(OleDbError error)
        {
            this.error = error;
        }

        public OleDbError this[int index]
        {
            get
            {
                if (index != 0)
                    throw new ArgumentOutOfRangeException("index");
                return error;
            }
        }
    }

    /// <summary>One provider error. SQLState is Jet's error number for a duplicate key, 3022; empty for the other failures.</summary>
    public sealed class OleDbError
    {
        private readonly string sqlState;

        internal OleDbError(string sqlState)
        {
            this.sqlState = sqlState;
        }

        public string SQLState
        {
            get { return sqlState; }
        }
    }
}
