/*
 * Supplies the SQL Server pieces of the database layer: a SqlClient connection and adapter, @name
 * parameters, and SQL fragments for date literals, string length and integer conversion.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// SQL Server 数据库（SqlClient），参数按名字绑定
    /// </summary>
    public class SQLSERVERDataBase : DataBase
    {
        public override string ParameterToken
        {
            get { return "@"; }
        }

        protected override DbConnection CreateConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        protected override DbDataAdapter CreateDataAdapter()
        {
            return new SqlDataAdapter();
        }

        protected override string DateLiteral(DateTime value)
        {
            // yyyyMMdd 不受 DATEFORMAT 和语言设置影响
            return "'" + FormatDate(value, "yyyyMMdd HH:mm:ss") + "'";
        }

        public override string LengthFilterString(string column)
        {
            // LEN does not count trailing spaces, so 'AB  ' has length 2.
            return "LEN(" + column + ")";
        }

        public override string StringToInt(string column)
        {
            // For a column named C the fragment is CAST(C AS INT).
            return "CAST(" + column + " AS INT)";
        }
    }
}
