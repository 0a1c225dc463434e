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

        internal OleDbException(string message, int errorCode)
            : base(message, errorCode)
        {
        }

        internal OleDbException(string message, int errorCode, Exception inner)
            : base(message, inner)
        {
            HResult = errorCode;
        }

        /// <summary>The provider's error for a failure in SQLite.</summary>
        internal static OleDbException FromSqlite(SqliteException ex)
        {
            int code;
            string message = ex.Message;
            if (ex.ErrorCode == SQLiteErrorCode.Constraint)
            {
                code = E_FAIL;
                message = "The changes you requested to the table were not successful because they would create duplicate values in the index, primary key, or relationship. (" + ex.Message.Replace("\n", " ") + ")";
            }
            else if (message.IndexOf("no such table", StringComparison.OrdinalIgnoreCase) >= 0)
                code = DB_E_NOTABLE;
            else if (ex.ErrorCode == SQLiteErrorCode.Error)
                code = DB_E_ERRORSINCOMMAND;
            else
                code = E_FAIL;
            return new OleDbException(message.Replace("\n", " "), code, ex);
        }
    }
}
