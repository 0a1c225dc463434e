/*
 * Adapts the common DataBase to an Access file through Jet OLE DB. It appends the password part to
 * the configured connection string and writes dates as #…# literals. It uses LEN and VAL for the
 * length and numeric-text fragments.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// Access 数据库（Jet OLE DB）。参数按位置绑定：按语句中出现的顺序添加参数。
    /// </summary>
    public class ACCESSDataBase : DataBase
    {
        /// <summary>
        /// 连接串后加的数据库密码
        /// </summary>
        private const string PasswordPart = "Jet OLEDB:Database Password=<db-password>";

        /// <summary>
        /// The names of the parameters do not matter to Jet, which matches them by position, so
        /// this token only keeps the statement text readable.
        /// </summary>
        public override string ParameterToken
        {
            get { return "@"; }
        }

        protected override DbConnection CreateConnection()
        {
            // A null configured string becomes empty, and the connection string is then only the
            // password part.
            string connectionString = ConnectionString ?? string.Empty;
            // A missing trailing semicolon is added so the password key does not run into the last
            // key of the configured string.
            if (connectionString.Length > 0 && !connectionString.EndsWith(";"))
                connectionString += ";";
            return new OleDbConnection(connectionString + PasswordPart);
        }

        protected override DbDataAdapter CreateDataAdapter()
        {
            return new OleDbDataAdapter();
        }

        protected override string DateLiteral(DateTime value)
        {
            return "#" + FormatDate(value, "yyyy-MM-dd HH:mm:ss") + "#";
        }

        public override string LengthFilterString(string column)
        {
            return "LEN(" + column + ")";
        }

        public override string StringToInt(string column)
        {
            return "VAL(" + column + ")";
        }
    }
}
