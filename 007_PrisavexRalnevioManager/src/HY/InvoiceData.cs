/*
 * Reads invoice counts and loads or saves invoice-related tables for an account. Each method
 * builds its own DataBase from DataBaseFactory, puts SQL together from db.ParameterToken and the
 * dialect helpers, binds the account (ZHH) and other values as parameters, then runs a scalar
 * count, a DataSet load or a batched DataSet save. The count methods filter DKL by entry month
 * (LRSJ) and status columns, or RZSF by flag columns. The load and save methods share
 * hyManager.DataSetManager, hyManager.ServerDate, TS and CZH, and manager.VersionType with the
 * rest of the partial class. UpdateDYQD raises ProxyToDoListRefreshed when a batch changes rows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
	/// <summary>
	/// 接收数据管理
	/// </summary>
	public partial class InvoiceData
	{

        /// <summary>
		/// 根据费用月份取发票份数
		/// </summary>
		/// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
		/// <returns>发票份数</returns>
		public int GetGRZFS(string zhh, DateTime yf)
		{
			// Counts DKL rows for account zhh whose LRSJ falls in the month of yf and whose RZZT
			// is anything but '00'. Rows with a NULL RZZT are left out, because a <> comparison
			// with NULL is never true in SQL.
			int result;

			DataBase db = DataBaseFactory.CreateDataBase();

			// The month filter is spliced in as SQL text, while ZHH is a placeholder. The name
			// given to AddInParameter must be the same ParameterToken + "ZHH" string, or the
			// placeholder goes unbound.
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " 
                + db.GetMonthFilterString("LRSJ", yf) 
				+ " AND RZZT<>'00' AND ZHH=" + db.ParameterToken + "ZHH";
			DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
			dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
			object v = db.ExecuteScalar(dbCommand);
			// COUNT(*) returns one value whose .NET type depends on the provider. Going through
			// ToString and Int32.Parse accepts any integer type, but a count above Int32.MaxValue
			// makes Parse throw.
			result = Int32.Parse(v.ToString());

			return result;
		}

		/// <summary>
		/// 根据费用月份取认证通过发票份数
		/// </summary>
		/// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
		/// <returns>发票份数</returns>
		public int GetRZTGFS(string zhh, DateTime yf)
		{
			// Same month and account filter as GetGRZFS, but this one counts only rows with RZZT
			// exactly '10'.
			int result;

			DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM DKL WHERE "
                + db.GetMonthFilterString("LRSJ", yf)
                + " AND RZZT='10' AND ZHH=" + db.ParameterToken + "ZHH";
			DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
			dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
			object v = db.ExecuteScalar(dbCommand);
			result = Int32.Parse(v.ToString());

			return result;
		}

		
		/// <summary>
		/// 未认证发票份数
		/// </summary>
		/// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
		/// <returns>发票份数</returns>
		public int GetWFFS(string zhh, DateTime yf)
        {
            // Counts the month's rows with RZZT '00', which is the exact complement of GetGRZFS.
            // For example, 10 rows with 3 at '00', 6 at other codes and 1 NULL give 3 here, 6
            // there and 10 in GetLRFS.
            int result;
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM DKL WHERE "
                + db.GetMonthFilterString("LRSJ", yf)
                + " AND RZZT='00' AND ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            // The wall-clock timing covers only ExecuteScalar, not building the command. The
            // elapsed milliseconds go to the log after each call.
            DateTime beginTime = DateTime.Now;
            object v = db.ExecuteScalar(dbCommand);
            TimeSpan ts = DateTime.Now - beginTime;
            StaticLib.WriteLog("GetWFFS耗时：" + ts.TotalMilliseconds.ToString());
            result = Int32.Parse(v.ToString());

            return result;
        }
		
		
		/// <summary>
		/// 认证成功发票份数
		/// </summary>
		/// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
		/// <returns>发票份数</returns>
		public int GetWSHZFS(string zhh, DateTime yf)
        {
            // Counts the month's rows with RZZT '01'. Like GetWFFS, it times the query and logs
            // the duration.
            int result;
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM DKL WHERE "
                + db.GetMonthFilterString("LRSJ", yf) 
				+ " AND RZZT='01' AND ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            DateTime beginTime = DateTime.Now;
            object v = db.ExecuteScalar(dbCommand);
            TimeSpan ts = DateTime.Now - beginTime;
            StaticLib.WriteLog("GetWSHZFS耗时：" + ts.TotalMilliseconds.ToString());
            result = Int32.Parse(v.ToString());

            return result;
        }

        /// <summary>
        /// 作废发票份数
        /// </summary>
        /// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
        /// <returns>发票份数</returns>
        public int GetRZBFFS(string zhh, DateTime yf)
        {
            int result;
            DataBase db = DataBaseFactory.CreateDataBase();

            // The parentheses around the two RZZT tests are needed because AND binds tighter than
            // OR. Without them, the month and ZHH filters would apply only to the '12' branch, and
            // every '11' row of every account and month would be counted.
            string sqlString = "SELECT COUNT(*) FROM DKL WHERE "
                + db.GetMonthFilterString("LRSJ", yf) 
                + " AND (RZZT='11' OR RZZT='12') AND ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            DateTime beginTime = DateTime.Now;
            object v = db.ExecuteScalar(dbCommand);
            TimeSpan ts = DateTime.Now - beginTime;
            StaticLib.WriteLog("GetRZBFFS耗时：" + ts.TotalMilliseconds.ToString());
            result = Int32.Parse(v.ToString());

            return result;
        }
      
        /// <summary>
        /// 取录入发票份数
        /// </summary>
        /// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
        /// <returns>发票份数</returns>
        public int GetLRFS(string zhh, DateTime yf)
        {
            // Counts every DKL row entered in the month for the account, whatever its status. This
            // total is the sum of GetWFFS, GetGRZFS and any rows whose RZZT is NULL.
            int result;
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM DKL WHERE "
                + db.GetMonthFilterString("LRSJ", yf) 
                + " AND ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            DateTime beginTime = DateTime.Now;
            object v = db.ExecuteScalar(dbCommand);
            TimeSpan ts = DateTime.Now - beginTime;
            // The logged SQL holds the month filter text and the ZHH placeholder, but not the
            // account value, which travels only as a parameter.
            StaticLib.WriteLog(sqlString);
            StaticLib.WriteLog("GetLRFS耗时：" + ts.TotalMilliseconds.ToString());
            result = Int32.Parse(v.ToString());
      
            return result;
        }

        /// <summary>
        /// 取已认证发票份数
        /// </summary>
        /// <param name="zhh">账号</param>
        /// <param name="yf">月份</param>
        /// <returns>发票份数</returns>
        public int GetYRZFS(string zhh, DateTime yf)
        {
            // Filters on RZJG being present rather than on RZZT. This count therefore need not
            // match any sum of the RZZT-based counts for the same month.
            int result;
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM DKL WHERE "
                + db.GetMonthFilterString("LRSJ", yf) 
				+ " AND RZJG IS NOT NULL AND ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            DateTime beginTime = DateTime.Now;
            object v = db.ExecuteScalar(dbCommand);
            TimeSpan ts = DateTime.Now - beginTime;
            StaticLib.WriteLog("GetYRZFS耗时：" + ts.TotalMilliseconds.ToString());
            result = Int32.Parse(v.ToString());

            return result;
        }

        /// <summary>
        /// 取未认证发票批次数
        /// </summary>
        /// <param name="zhh">账号</param>
        /// <returns>认证批次数</returns>
        public int GetWSHZPCS(string zhh)
		{
			// Counts RZSF rows for the account that have no month filter, where the helper's null
			// test on HZHM holds and FS_SCBZ is not 'Y'. The helper's expression is wrapped in
			// parentheses so it stays grouped against the following AND.
			int result;
			DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM RZSF WHERE (" + db.GetIsNullFilterString("HZHM")
				+ ") AND ZHH=" + db.ParameterToken + "ZHH AND (FS_SCBZ<>'Y' OR FS_SCBZ IS NULL)";
            StaticLib.WriteLog(sqlString);
			DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
			dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
			object v = db.ExecuteScalar(dbCommand);
			result = Int32.Parse(v.ToString());

			return result;
		}

		/// <summary>
		/// 取红字信息总数
		/// </summary>
		/// <param name="zhh">账号</param>
		/// <returns>红字信息总数</returns>
		public int GetHZZS(string zhh)
		{
			// Counts RZSF rows whose HZHM is both non-null and of positive length, so empty
			// strings are excluded as well as NULLs, and whose HZ_SCBZ is not 'Y' (NULL counts as
			// not 'Y').
			int result;
			DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM RZSF WHERE HZHM IS NOT NULL AND "
				+ db.LengthFilterString("HZHM") + ">0 AND ZHH=" + db.ParameterToken 
				+ "ZHH AND (HZ_SCBZ<>'Y' OR HZ_SCBZ IS NULL)";
			DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
			dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
			object v = db.ExecuteScalar(dbCommand);
			result = Int32.Parse(v.ToString());

			return result;
		}

		/// <summary>
		/// 取未读红字信息总数
		/// </summary>
		/// <param name="zhh">账号</param>
		/// <returns>未读红字信息总数</returns>
		public int GetWDHZZS(string zhh)
		{
			// Uses the same filter as GetHZZS plus HZ_YDBZ not being 'Y'. For the same account it
			// can never return more than GetHZZS.
			int result;
			DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM RZSF WHERE HZHM IS NOT NULL AND "
				+ db.LengthFilterString("HZHM") + ">0 AND ZHH=" + db.ParameterToken 
				+ "ZHH AND (HZ_YDBZ<>'Y' OR HZ_YDBZ IS NULL) AND (HZ_SCBZ<>'Y' OR HZ_SCBZ IS NULL)";
            StaticLib.WriteLog(sqlString);
			DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
			dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
			object v = db.ExecuteScalar(dbCommand);
			result = Int32.Parse(v.ToString());

			return result;
		}
		
		/// <summary>
		/// 判断指定的账号是否存在未认证发票
		/// </summary>
		/// <param name="zhh"></param>
		/// <returns></returns>
		public bool ExistWFS(string zhh)
        {
            // True when the account has at least one DKL row with RZZT '00' and KPRQ strictly
            // after hyManager.ServerDate minus hyManager.TS days. For example, with TS 30, only
            // KPRQ values later than the server date minus 30 days count, and a row dated exactly
            // on the cutoff does not.
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT COUNT(*) FROM DKL WHERE RZZT='00' AND KPRQ>"
                + db.GetDateString(hyManager.ServerDate.AddDays(-hyManager.TS)) 
				+ " AND ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            return Int32.Parse(db.ExecuteScalar(dbCommand).ToString()) > 0;
        }

		/// <summary>
		/// 判断指定的账号是否存在认证被拒的发票
		/// </summary>
		/// <param name="zhh">账号</param>
		/// <returns></returns>
		public bool ExistRZBF(string zhh)
		{
			DataBase db = DataBaseFactory.CreateDataBase();

			// Looks back over the same TS-day window as ExistWFS, but requires RZZT '11' and RZJG
			// other than '04'. Rows with a NULL RZJG fail the <> test and are not counted.
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE RZZT='11' AND RZJG<>'04' AND KPRQ>"
				+ db.GetDateString(hyManager.ServerDate.AddDays(-hyManager.TS)) 
				+ " AND ZHH=" + db.ParameterToken + "ZHH";
			DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
			dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);

			return Int32.Parse(db.ExecuteScalar(dbCommand).ToString()) > 0;
		}

        /// <summary>
        /// 加载进项方索引
        /// </summary>
        public void LoadJLXFSBH()
        {
            // Empties the JL_XFSBH table first, so rows from an earlier load are dropped before
            // this query's result goes in.
            hyManager.DataSetManager.DataTableJLXFSBH.Clear();

            DataBase db = DataBaseFactory.CreateDataBase();

            // Groups RZSF rows that have a non-empty HZHM by XFSBH across all accounts, with no
            // ZHH filter, giving a row count per XFSBH. MID takes 23 characters of MW starting at
            // position 60 and 13 characters starting at 83, so together they cover positions 60 to
            // 95 without a gap.
            string sqlString = "SELECT XFSBH, COUNT(*) AS FSFS, MID(MW, 60, 23), MID(MW, 83, 13) FROM RZSF WHERE HZHM IS NOT NULL AND "
                + db.LengthFilterString("HZHM") + ">0 GROUP BY XFSBH";
            StaticLib.WriteLog(sqlString);
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);

            // The result is loaded under the table name JL_XFSBH, so column names in the DataSet
            // table come from what the query returns.
            db.LoadDataSet(dbCommand, hyManager.DataSetManager, "JL_XFSBH");
        }

        /// <summary>
        /// 更新进项方索引表
        /// </summary>
        /// <param name="dataRow">进项方索引</param>
        public void UpdateJLXFSBH(DataRow dataRow)
        {
            // Adds to the stored count for one ZHH and NSRSBH pair. It first reads FSFS, then
            // either inserts a new row or updates the existing one, adding the incoming FSFS to
            // the stored value.
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT FSFS FROM JL_XFSBH WHERE ZHH=" + db.ParameterToken
                + "ZHH AND NSRSBH=" + db.ParameterToken + "NSRSBH";
            StaticLib.WriteLog(sqlString);
            DBCommandWrapper selectCommand = db.GetSqlStringCommandWrapper(sqlString);
            selectCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            selectCommand.AddInParameter(db.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
            object fsfs = db.ExecuteScalar(selectCommand);

            // Both null and DBNull.Value are treated as "no row yet". ExecuteScalar yields null
            // when the select matches nothing.
            if (fsfs == null || fsfs == DBNull.Value)
            {

                // The insert writes six columns taken from dataRow. FSFS is stored as given, and
                // ZJFSRQ is the row's date value.
                string insertString = GetInsertCommandString("JL_XFSBH", new string[] {
                    "ZHH",
                    "NSRSBH",
                    "MW1",
                    "MW2",
                    "FSFS",
                    "ZJFSRQ"
                }, db.ParameterToken);

                DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(insertString);

                dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
                dbCommand.AddInParameter(db.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
                dbCommand.AddInParameter(db.ParameterToken + "MW1", DbType.String, dataRow["MW1"]);
                dbCommand.AddInParameter(db.ParameterToken + "MW2", DbType.String, dataRow["MW2"]);
                dbCommand.AddInParameter(db.ParameterToken + "FSFS", DbType.Int32, dataRow["FSFS"]);
                dbCommand.AddInParameter(db.ParameterToken + "ZJFSRQ", DbType.DateTime, dataRow["ZJFSRQ"]);
                db.ExecuteNonQuery(dbCommand);

                // The connection reached through the command is closed after each write, in both
                // branches.
                dbCommand.Command.Connection.Close();
            }
            else
            {
                // colName1 lists the columns to set, and colName2 lists the key columns that pick
                // the row.
                string[] colName1 = new string[] {
                    "MW1",
                    "MW2",
                    "FSFS",
                    "ZJFSRQ"
                };

                string[] colName2 = new string[] {
                    "ZHH",
                    "NSRSBH"
                };

                DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(GetUpdateCommandString("JL_XFSBH", colName1, colName2, db.ParameterToken));

                dbCommand.AddInParameter(db.ParameterToken + "MW1", DbType.String, dataRow["MW1"]);
                dbCommand.AddInParameter(db.ParameterToken + "MW2", DbType.String, dataRow["MW2"]);
                // Accumulates rather than overwrites. For example, a stored FSFS of 5 plus an
                // incoming FSFS of 3 writes 8. The cast needs dataRow["FSFS"] to hold a boxed int;
                // a DBNull or other type throws InvalidCastException.
                dbCommand.AddInParameter(db.ParameterToken + "FSFS", DbType.Int32, (int)dataRow["FSFS"] + Int32.Parse(fsfs.ToString()));
                dbCommand.AddInParameter(db.ParameterToken + "ZJFSRQ", DbType.DateTime, dataRow["ZJFSRQ"]);
                // 筛选条件
                dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
                // Parameters follow the column lists' order, with SET values first and key values
                // last.
                dbCommand.AddInParameter(db.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
                db.ExecuteNonQuery(dbCommand);

                dbCommand.Command.Connection.Close();
            }
        }

        /// <summary>
        /// 加载通知处理查询结果集
        /// </summary>
        /// <param name="sqlSelect">查询条件集</param>
        /// <param name="dataSet">返回的数据集</param>
        public void LoadTZCXResult(TZCXSqlSelect sqlSelect, DataSet dataSet)
        {
            // Clears the caller's DKL table, then fills it from the SQL that GetSqlString builds
            // from sqlSelect. The statement is run with no parameters, so all values must already
            // be in the text.
            dataSet.Tables["DKL"].Clear();
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlstring = GetSqlString(sqlSelect);
            StaticLib.WriteLog(sqlstring);
            DBCommandWrapper cmd = db.GetSqlStringCommandWrapper(sqlstring);
            db.LoadDataSet(cmd, dataSet, "DKL");
        }

        /// <summary>
        /// 加载代业务清单查询结果集
        /// </summary>
        /// <param name="sqlstring"></param>
        /// <param name="dataset"></param>
        /// <param name="tableName"></param>
        public void LoadDYQPResult(string sqlstring, DataSet dataset, String tableName)
        {
            // Only the rows of the named table are cleared, and its columns stay. The caller's
            // sqlstring is run as is, plus an appended ORDER BY, so it must not already end in an
            // ORDER BY clause.
            dataset.Tables[tableName].Rows.Clear();
            DataBase db = DataBaseFactory.CreateDataBase();

            // Sorts by SMPC, then by FLD1 converted to a number through StringToInt. A plain text
            // sort would order '1', '10', '2', whereas the numeric sort gives 1, 2, 10.
            DBCommandWrapper cmd = db.GetSqlStringCommandWrapper(sqlstring + " ORDER BY SMPC,"+ db.StringToInt("FLD1"));

            db.LoadDataSet(cmd, dataset, tableName);
        }

        /// <summary>
        /// 加载代业务清单结果集
        /// </summary>
        /// <param name="dataset"></param>
        /// <param name="tableName"></param>
        /// <param name="zhh"></param>
        public void LoadDYQDFSPC(DataSet dataset, String tableName, String zhh)
        {
            // Loads FSPC and RZJG for every DKL row of the account that has an RZJG, with no month
            // filter. The target table is not cleared first.
            DataBase db = DataBaseFactory.CreateDataBase();
            string sqlstring = "SELECT FSPC, RZJG FROM DKL WHERE RZJG IS NOT NULL AND ZHH=" + db.ParameterToken + "ZHH";

            DBCommandWrapper cmd = db.GetSqlStringCommandWrapper(sqlstring);
            cmd.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);

            db.LoadDataSet(cmd, dataset, tableName);
        }

        /// <summary>
        /// 更新当月未完成清单
        /// </summary>
        /// <param name="zhh"></param>
        /// <param name="fspcList"></param>
        public void UpdateDYQD(string zhh, string[] fspcList)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            string sqlstring;
            DBCommandWrapper cmd;

            // Runs one UPDATE per FSPC, marking the account's RZSF rows FLD1='Y'. An empty
            // fspcList does nothing.
            foreach (string fspc in fspcList)
            {
                sqlstring = "UPDATE RZSF SET FLD1='Y' WHERE ZHH=" + db.ParameterToken + "ZHH AND FSPC=" + db.ParameterToken + "FSPC";
                cmd = db.GetSqlStringCommandWrapper(sqlstring);
                cmd.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
                cmd.AddInParameter(db.ParameterToken + "FSPC", DbType.String, fspc);
                // The event fires once for each FSPC whose update changed at least one row, so one
                // call can raise it several times. It is raised with a null sender and null
                // EventArgs.
                if(db.ExecuteNonQuery(cmd)>0 && proxyToDoListRefreshed != null)
                    proxyToDoListRefreshed(null,null);
            }

        }

        /// <summary>
        /// Custom accessors store handlers in the proxyToDoListRefreshed delegate field.
        /// MethodImplOptions.Synchronized on an instance method locks the instance, so concurrent
        /// add and remove calls are serialized.
        /// </summary>
        public event EventHandler ProxyToDoListRefreshed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                proxyToDoListRefreshed += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                proxyToDoListRefreshed -= value;
            }
        }
		#region 临时底账

        /// <summary>
        /// 加载临时底账
        /// </summary>
        /// <param name="zhh">账号</param>
        /// <param name="dataSet">数据集</param>
        public void LoadDKLLR(string zhh, DataSet dataSet)
        {
            // Loads DKL_LR rows for the account. In the SYJ version every operator's rows are
            // loaded; in other versions the query is limited to the current operator,
            // hyManager.CZH.
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT * FROM DKL_LR WHERE ZHH=" + db.ParameterToken + "ZHH";

            // The same VersionType test guards both the CZY clause and its parameter. The two must
            // stay in step, or the placeholder and parameter counts diverge.
            if (manager.VersionType != VersionType.SYJ)
                sqlString += " AND CZY=" + db.ParameterToken + "CZY";

            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            if (manager.VersionType != VersionType.SYJ)
                dbCommand.AddInParameter(db.ParameterToken + "CZY", DbType.String, hyManager.CZH);

            db.LoadDataSet(dbCommand, dataSet, "DKL_LR");
        }

        /// <summary>
        /// 更新临时底帐表
        /// </summary>
        /// <param name="dataSet">临时底账dataset</param>
        public void UpdateDKLLR(DataSet dataSet)
        {
            DataBase db = DataBaseFactory.CreateDataBase();

            // Builds the three commands DataBase.UpdateDataSet uses for DKL_LR. Parameters are
            // bound to source column names with DataRowVersion.Current, so each value is read from
            // the row being saved rather than fixed now.
            string insertString = GetInsertCommandString("DKL_LR", new string[] {
					"ZHH",
					"CZY",
					"XH",
					"SMPC",
					"FPDM",
					"FPHM",
					"KPRQ",
					"JE",
					"SE",
					"XFSBH",
					"GFSBH",
					"MW",
					"TPWJM",
					"SWJGDM",
					"FPZLDM",
					"SL",
					"JQBH",
					"DKDWDM",
					"HZFW",
					"GFMC",
					"XFMC",
					"WPHS",
					"WPXX"
					}, db.ParameterToken);

            // The insert writes all 23 listed columns. The update below rewrites only 10 of them,
            // so columns such as SWJGDM, SL, GFMC or WPXX keep their inserted values after later
            // edits.
            DBCommandWrapper insertCommand = db.GetSqlStringCommandWrapper(insertString);

            insertCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "ZHH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "CZY", DbType.String, "CZY", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "XH", DbType.Int32, "XH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "SMPC", DbType.String, "SMPC", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "FPDM", DbType.String, "FPDM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "FPHM", DbType.String, "FPHM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "KPRQ", DbType.DateTime, "KPRQ", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "JE", DbType.Decimal, "JE", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "SE", DbType.Decimal, "SE", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "XFSBH", DbType.String, "XFSBH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "GFSBH", DbType.String, "GFSBH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "MW", DbType.String, "MW", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "TPWJM", DbType.String, "TPWJM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "SWJGDM", DbType.String, "SWJGDM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "FPZLDM", DbType.String, "FPZLDM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "SL", DbType.Decimal, "SL", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "JQBH", DbType.String, "JQBH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "DKDWDM", DbType.String, "DKDWDM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "HZFW", DbType.Int32, "HZFW", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "GFMC", DbType.String, "GFMC", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "XFMC", DbType.String, "XFMC", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "WPHS", DbType.Int32, "WPHS", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "WPXX", DbType.String, "WPXX", DataRowVersion.Current);

            string[] colName1 = new string[] {
                                  "SMPC",
                                  "FPDM",
                                  "FPHM",
                                  "KPRQ",
                                  "JE",
                                  "SE",
                                  "XFSBH",
                                  "GFSBH",
                                  "MW",
                                  "TPWJM"
                                  };

            string[] colName2;

            // The row key is ZHH plus XH in the SYJ version, and ZHH, CZY and XH otherwise. This
            // matches the operator filtering in LoadDKLLR.
            if (manager.VersionType == VersionType.SYJ)
            {
                colName2 = new string[] {
                    "ZHH",
                    "XH"
                    };
            }
            else
            {
                colName2 = new string[] {
                    "ZHH",
                    "CZY",
                    "XH"
                    };
            }

            string updateString = GetUpdateCommandString("DKL_LR", colName1, colName2, db.ParameterToken);

            DBCommandWrapper updateCommand = db.GetSqlStringCommandWrapper(updateString);
            updateCommand.AddInParameter(db.ParameterToken + "SMPC", DbType.String, "SMPC", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "FPDM", DbType.String, "FPDM", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "FPHM", DbType.String, "FPHM", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "KPRQ", DbType.DateTime, "KPRQ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "JE", DbType.Decimal, "JE", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "SE", DbType.Decimal, "SE", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "XFSBH", DbType.String, "XFSBH", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "GFSBH", DbType.String, "GFSBH", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "MW", DbType.String, "MW", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "TPWJM", DbType.String, "TPWJM", DataRowVersion.Current);
            // Key parameters come after the ten SET values, and CZY is added only when the key
            // list includes it.
            updateCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "ZHH", DataRowVersion.Current);

            if (manager.VersionType != VersionType.SYJ)
                updateCommand.AddInParameter(db.ParameterToken + "CZY", DbType.String, "CZY", DataRowVersion.Current);

            updateCommand.AddInParameter(db.ParameterToken + "XH", DbType.Int32, "XH", DataRowVersion.Current);

            string deleteString = "DELETE FROM DKL_LR WHERE ZHH=" + db.ParameterToken
                    + "ZHH AND XH=" + db.ParameterToken + "XH";
            // The CZY condition is appended after XH, so its parameter must be added last.
            if (manager.VersionType != VersionType.SYJ)
                deleteString += " AND CZY=" + db.ParameterToken + "CZY";
            DBCommandWrapper deleteCommand = db.GetSqlStringCommandWrapper(deleteString);

            // 注意参数顺序
            deleteCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "ZHH", DataRowVersion.Current);
            deleteCommand.AddInParameter(db.ParameterToken + "XH", DbType.Int32, "XH", DataRowVersion.Current);
            if (manager.VersionType != VersionType.SYJ)
                deleteCommand.AddInParameter(db.ParameterToken + "CZY", DbType.String, hyManager.CZH);

            // Rows are sent according to their DataRowState, using the insert, update or delete
            // command.
            db.UpdateDataSet(dataSet, "DKL_LR", insertCommand, updateCommand, deleteCommand);
        }
	
        #endregion
		
		#region 组合集

        /// <summary>
        /// 更新组合集
        /// </summary>
        public void UpdateGroupSet()
        {
            // Saves the ZHZ table of hyManager.DataSetManager back to the database, keyed on ZBH.
            DataBase db = DataBaseFactory.CreateDataBase();

            // 添加
            string insertString = "INSERT INTO ZHZ(ZBH, ZM, ZDCABZ, CAXH,WJCABZ,FWSDM) VALUES("
                + db.ParameterToken + "ZBH, "
                + db.ParameterToken + "ZM, "
                + db.ParameterToken + "ZDCABZ, "
                + db.ParameterToken + "CAXH, "
                + db.ParameterToken + "WJCABZ, "
                + db.ParameterToken + "FWSDM)";

            DBCommandWrapper insertCommand = db.GetSqlStringCommandWrapper(insertString);
            insertCommand.AddInParameter(db.ParameterToken + "ZBH", DbType.String, "ZBH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "ZM", DbType.String, "ZM", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "ZDCABZ", DbType.String, "ZDCABZ", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "CAXH", DbType.String, "CAXH", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "WJCABZ", DbType.String, "WJCABZ", DataRowVersion.Current);
            insertCommand.AddInParameter(db.ParameterToken + "FWSDM", DbType.String, "FWSDM", DataRowVersion.Current);

            // 修改
            string[] changeCols = new string[] {
                "ZM",
                "ZDCABZ",
                "CAXH",
                "WJCABZ",
                "BCMMBZ",
                "SYMM",
                "ZNJYTSBZ",
			    "RQGZJYTSBZ",
			    "RQGZJGTS",
			    "HMDZJYTSBZ",
			    "RQJYZMTSBZ",
			    "RQDZJYTSBZ1",
			    "RQDZJYTSBZ2" };

            // ZBH alone identifies a row, and its parameter is added after the thirteen SET
            // values.
            string[] keyCols = new string[] { "ZBH" };

            string updateString = GetUpdateCommandString("ZHZ", changeCols, keyCols, db.ParameterToken);

            DBCommandWrapper updateCommand = db.GetSqlStringCommandWrapper(updateString);
            updateCommand.AddInParameter(db.ParameterToken + "ZM", DbType.String, "ZM", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "ZDCABZ", DbType.String, "ZDCABZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "CAXH", DbType.String, "CAXH", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "WJCABZ", DbType.String, "WJCABZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "BCMMBZ", DbType.String, "BCMMBZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "SYMM", DbType.String, "SYMM", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "ZNJYTSBZ", DbType.String, "ZNJYTSBZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "RQGZJYTSBZ", DbType.String, "RQGZJYTSBZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "RQGZJGTS", DbType.Int32, "RQGZJGTS", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "HMDZJYTSBZ", DbType.String, "HMDZJYTSBZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "RQJYZMTSBZ", DbType.String, "RQJYZMTSBZ", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "RQDZJYTSBZ1", DbType.String, "RQDZJYTSBZ1", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "RQDZJYTSBZ2", DbType.String, "RQDZJYTSBZ2", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "ZBH", DbType.String, "ZBH", DataRowVersion.Current);

            // 删除
            string deleteString = "DELETE FROM ZHZ WHERE ZBH = " + db.ParameterToken + "ZBH";
            DBCommandWrapper deleteCommand = db.GetSqlStringCommandWrapper(deleteString);
            deleteCommand.AddInParameter(db.ParameterToken + "ZBH", DbType.String, "ZBH", DataRowVersion.Current);

            // UpdateDataSet applies the table's pending inserts, updates and deletes with the
            // three commands built above.
            int result = db.UpdateDataSet(hyManager.DataSetManager, "ZHZ", insertCommand, updateCommand, deleteCommand);
        }
		
        #endregion

		#region 其他

        /// <summary>
        /// 给指定的底账设置各种近接数据
        /// </summary>
        /// <param name="dzbszhh">指定的底账设置账号</param>
        public void GetDKLSet(string dzbszhh)
        {
            // Loads every DKL row and then every RZSF row of the given account into the DKL and
            // RZSF tables of hyManager.DataSetManager. Neither table is cleared first.
            DataBase db = DataBaseFactory.CreateDataBase();

            string sqlString = "SELECT * FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dzbszhh);
            db.LoadDataSet(dbCommand, hyManager.DataSetManager, "DKL");

            // The same command variable is reused for the second query, with a fresh wrapper and
            // its own ZHH parameter.
            sqlString = "SELECT * FROM RZSF WHERE ZHH=" + db.ParameterToken + "ZHH";
            dbCommand = db.GetSqlStringCommandWrapper(sqlString);
            dbCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dzbszhh);
            db.LoadDataSet(dbCommand, hyManager.DataSetManager, "RZSF");
        }

		#endregion

	}
}
