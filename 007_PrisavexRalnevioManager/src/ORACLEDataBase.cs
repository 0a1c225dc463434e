/*
 * Supplies the Oracle pieces of the database layer: an OracleClient connection and adapter,
 * parameters written :name in statement text, and SQL fragments for dates, null tests, string
 * length and number conversion.
 */
using System;
using System.Data.Common;
using System.Data.OracleClient;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// Oracle 数据库（OracleClient），参数按名字绑定，语句中写作 :名字
    /// </summary>
    public class ORACLEDataBase : DataBase
    {
        public override string ParameterToken
        {
            get { return ":"; }
        }

        protected override DbConnection CreateConnection()
        {
            return new OracleConnection(ConnectionString);
        }

        protected override DbDataAdapter CreateDataAdapter()
        {
            return new OracleDataAdapter();
        }

        /// <summary>
        /// OracleParameter 的名字不带冒号
        /// </summary>
        protected internal override string BuildParameterName(string name)
        {
            // Strips every leading colon, so ":ZHH" and "ZHH" both give "ZHH".
            return name.TrimStart(':');
        }

        protected override string DateLiteral(DateTime value)
        {
            // The 24-hour format is spelled out in TO_DATE so the literal does not depend on the
            // session's date settings.
            return "TO_DATE('" + FormatDate(value, "yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
        }

        /// <summary>
        /// Oracle 把空串当作 NULL
        /// </summary>
        public override string GetIsNullFilterString(string column)
        {
            return column + " IS NULL";
        }

        /// <summary>
        /// Because an empty string is NULL here, LENGTH of an empty value gives NULL rather than 0.
        /// </summary>
        public override string LengthFilterString(string column)
        {
            return "LENGTH(" + column + ")";
        }

        public override string StringToInt(string column)
        {
            return "TO_NUMBER(" + column + ")";
        }
    }
}
