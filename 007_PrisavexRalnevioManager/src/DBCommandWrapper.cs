using System.Data;
using System.Data.Common;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 数据库命令包装类：一条 SQL 语句及其参数。由 DataBase.GetSqlStringCommandWrapper 创建，
    /// 交给同一个 DataBase 的 Execute*/LoadDataSet/UpdateDataSet 执行。
    /// </summary>
    public class DBCommandWrapper
    {
        private readonly DbCommand command;
        private readonly DataBase dataBase;

        internal DBCommandWrapper(DataBase dataBase, DbCommand command)
        {
            this.dataBase = dataBase;
            this.command = command;
        }

        /// <summary>
        /// 被包装的命令。执行之后 Connection 是执行时用的连接（已关闭的连接可以再次 Close）。
        /// </summary>
        public DbCommand Command
        {
            get { return command; }
        }

        /// <summary>
        /// SQL 语句。参数保持不变，可以用同一组参数执行另一条语句。
        /// </summary>
        public string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        /// <summary>
        /// 添加输入参数，值固定。Access 按添加的顺序对应语句中的参数位置。
        /// </summary>
        /// <param name="name">参数名（ParameterToken + 列名）</param>
        /// <param name="dbType">参数类型</param>
        /// <param name="value">参数值，null 作为 DBNull</param>
        public void AddInParameter(string name, DbType dbType, object value)
        {
            DbParameter parameter = CreateParameter(name, dbType);
            parameter.Value = value ?? System.DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// 添加输入参数，值在 UpdateDataSet 时取自每一行的 sourceColumn 列。
        /// </summary>
        /// <param name="name">参数名（ParameterToken + 列名）</param>
        /// <param name="dbType">参数类型</param>
        /// <param name="sourceColumn">数据行中的列名</param>
        /// <param name="sourceVersion">取值的行版本</param>
        public void AddInParameter(string name, DbType dbType, string sourceColumn, DataRowVersion sourceVersion)
        {
            DbParameter parameter = CreateParameter(name, dbType);
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            command.Parameters.Add(parameter);
        }

        private DbParameter CreateParameter(string name, DbType dbType)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = dataBase.BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            return parameter;
        }
    }
}
