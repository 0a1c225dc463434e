/*
 * Gives every database type one way to run SQL. Commands are built from text, and each execution
 * gets a fresh connection that closes when it finishes. Readers close their connection when the
 * reader is closed. Subclasses supply the connection, the adapter, the parameter token and the SQL
 * fragments. The shared filter helpers build half-open date ranges from the subclass's date
 * literal.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 数据库访问基类。每次执行取一个新连接，执行完即关闭（ExecuteReader 的连接随读取器关闭）。
    /// 连接串取自 Manager.GetManagerInstance().ConnectionString。
    /// 各数据库不同的 SQL 片段（日期常量、长度函数等）由子类给出。
    /// </summary>
    public abstract class DataBase
    {
        /// <summary>
        /// 参数前缀，语句中写作 ParameterToken + 列名
        /// </summary>
        public abstract string ParameterToken { get; }

        /// <summary>
        /// 配置的连接串
        /// </summary>
        protected string ConnectionString
        {
            // The string is read from the Manager singleton on every call, so a changed setting
            // applies to the next connection.
            get { return Manager.GetManagerInstance().ConnectionString; }
        }

        /// <summary>
        /// 新建（未打开的）连接
        /// </summary>
        protected abstract DbConnection CreateConnection();

        /// <summary>
        /// 新建数据适配器
        /// </summary>
        protected abstract DbDataAdapter CreateDataAdapter();

        /// <summary>
        /// 参数对象的名字。默认与语句中的写法相同。
        /// </summary>
        protected internal virtual string BuildParameterName(string name)
        {
            return name;
        }

        /// <summary>
        /// 日期时间常量
        /// </summary>
        protected abstract string DateLiteral(DateTime value);

        #region 命令

        /// <summary>
        /// 由 SQL 语句创建命令
        /// </summary>
        /// <param name="query">SQL 语句</param>
        public DBCommandWrapper GetSqlStringCommandWrapper(string query)
        {
            // The connection made here is never opened, because execution swaps in a fresh one, so
            // a wrapper can run more than once.
            DbCommand command = CreateConnection().CreateCommand();
            command.CommandText = query;
            command.CommandType = CommandType.Text;
            return new DBCommandWrapper(this, command);
        }

        /// <summary>
        /// 执行命令，返回受影响的行数
        /// </summary>
        public int ExecuteNonQuery(DBCommandWrapper command)
        {
            using (DbConnection connection = OpenConnection(command))
            {
                // The connection is disposed when the using block ends, even when the command
                // throws.
                return command.Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行命令，返回第一行第一列；没有行时返回 null
        /// </summary>
        public object ExecuteScalar(DBCommandWrapper command)
        {
            using (DbConnection connection = OpenConnection(command))
            {
                // ADO.NET gives null when there are no rows and DBNull when the first value is
                // NULL.
                return command.Command.ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行命令，返回读取器。关闭读取器时关闭连接。
        /// </summary>
        public IDataReader ExecuteReader(DBCommandWrapper command)
        {
            DbConnection connection = OpenConnection(command);
            try
            {
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close the reader.
                return command.Command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // The connection is closed if the reader never came into being, since nobody else
                // would close it.
                connection.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行查询，把结果填入 dataSet 的 tableName 表（表不存在时新建）
        /// </summary>
        public void LoadDataSet(DBCommandWrapper command, DataSet dataSet, string tableName)
        {
            using (DbConnection connection = OpenConnection(command))
            {
                // The connection is already open, so Fill leaves it open and the using block
                // closes it.
                DbDataAdapter adapter = CreateDataAdapter();
                adapter.SelectCommand = command.Command;
                adapter.Fill(dataSet, tableName);
            }
        }

        /// <summary>
        /// 把 dataSet 中 tableName 表的改动写回数据库：新增行用 insertCommand，修改行用
        /// updateCommand，删除行用 deleteCommand（可为 null）。返回写入的行数。
        /// </summary>
        public int UpdateDataSet(DataSet dataSet, string tableName, DBCommandWrapper insertCommand,
            DBCommandWrapper updateCommand, DBCommandWrapper deleteCommand)
        {
            using (DbConnection connection = CreateConnection())
            {
                // All three commands share this one open connection for the whole Update call.
                connection.Open();
                DbDataAdapter adapter = CreateDataAdapter();
                if (insertCommand != null)
                {
                    insertCommand.Command.Connection = connection;
                    adapter.InsertCommand = insertCommand.Command;
                }
                if (updateCommand != null)
                {
                    updateCommand.Command.Connection = connection;
                    adapter.UpdateCommand = updateCommand.Command;
                }
                if (deleteCommand != null)
                {
                    deleteCommand.Command.Connection = connection;
                    adapter.DeleteCommand = deleteCommand.Command;
                }
                // Only rows whose state has a command can be written. A table with, say, deleted
                // rows and a null deleteCommand makes the adapter throw.
                return adapter.Update(dataSet.Tables[tableName]);
            }
        }

        /// <summary>
        /// 给命令一个新的已打开连接
        /// </summary>
        private DbConnection OpenConnection(DBCommandWrapper command)
        {
            DbConnection connection = CreateConnection();
            connection.Open();
            command.Command.Connection = connection;
            return connection;
        }

        #endregion

        #region SQL 片段

        /// <summary>
        /// 日期常量，如 Access 的 #2024-01-05 00:00:00#
        /// </summary>
        public string GetDateString(DateTime value)
        {
            return DateLiteral(value);
        }

        /// <summary>
        /// 列 column 落在 month 所在的月份内
        /// </summary>
        public string GetMonthFilterString(string column, DateTime month)
        {
            // The range runs from the first of the month to the first of the next month. AddMonths
            // rolls December into January of the next year.
            DateTime first = new DateTime(month.Year, month.Month, 1);
            return RangeFilter(column, first, first.AddMonths(1));
        }

        /// <summary>
        /// 列 column 落在 day 这一天内
        /// </summary>
        public string GetYYYYMMDDFilterString(string column, DateTime day)
        {
            return RangeFilter(column, day.Date, day.Date.AddDays(1));
        }

        /// <summary>
        /// 列 column 落在 beginDay 到 endDay 之间（两天都含）
        /// </summary>
        public string GetYYYYMMDDFilterString(string column, DateTime beginDay, DateTime endDay)
        {
            // Adding a day to endDay and using "<" makes both days inclusive. Equal begin and end
            // days give a range exactly one day long.
            return RangeFilter(column, beginDay.Date, endDay.Date.AddDays(1));
        }

        /// <summary>
        /// 列 column 为空：NULL 或空串
        /// </summary>
        public virtual string GetIsNullFilterString(string column)
        {
            // The two tests are joined by OR without outer parentheses, so AND binds tighter in
            // any condition that contains this fragment.
            return column + " IS NULL OR " + column + "=''";
        }

        /// <summary>
        /// 列 column 的长度
        /// </summary>
        public abstract string LengthFilterString(string column);

        /// <summary>
        /// 列 column 的文本转成数值（用于排序）
        /// </summary>
        public abstract string StringToInt(string column);

        private string RangeFilter(string column, DateTime from, DateTime before)
        {
            // The lower bound is inclusive and the upper bound is exclusive, so times late on the
            // last day still match.
            return "(" + column + ">=" + DateLiteral(from) + " AND " + column + "<" + DateLiteral(before) + ")";
        }

        /// <summary>
        /// 日期按 format 写成文本（不随区域设置变化）
        /// </summary>
        protected static string FormatDate(DateTime value, string format)
        {
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
