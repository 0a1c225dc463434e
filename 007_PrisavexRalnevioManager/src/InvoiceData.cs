/*
 * Reads and writes the account, statistics and record tables through the DataBase abstraction, one
 * method per operation. Every method gets a fresh DataBase from DataBaseFactory, builds SQL text
 * whose placeholders are the provider's ParameterToken followed by a column name, and binds each
 * value with AddInParameter before executing. INSERT and UPDATE text comes from
 * GetInsertCommandString and GetUpdateCommandString, and the parameters are added in the same
 * order as the column arrays passed to them. The count methods return an int parsed from
 * ExecuteScalar, the Load methods fill named tables of a caller's DataSet, and UpdateDYQD raises
 * ProxyToDoListRefreshed after any batch that changed rows.
 */
namespace Prisavex.Ralnevio.Manager
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using Prisavex.Ralnevio;
	using Prisavex.Ralnevio.Data;
	using Prisavex.Ralnevio.ServerMetaData;
	using Prisavex.Ralnevio.Util;
	using System.Runtime.CompilerServices;
	using Dc;

	/// <summary>
	/// 本类负责与票亲数据库交互
	/// </summary>
	public partial class InvoiceData
	{
		#region 方法

		#region 账号
		/// <summary>
		/// Inserts one ZHXX row built from all 23 listed columns of newRow. SQHZJG and RQGZJGTS are
		/// bound as Int32 and the rest as String. newRow must contain every listed column, or the
		/// indexer throws before anything runs. FLD4 is not part of this insert; UpdateAccount is
		/// the method that writes it.
		/// </summary>
		public void NewAccount2(DataRow newRow)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			// The order of this array and the order of the AddInParameter calls below match; when
			// a column is added or removed, change both lists together.
			string[] columns = new string[]{
										   "ZH",
										   "ZHMC",
										   "NSRSBH",
										   "NSRNM",
										   "NSRMC",
										   "FWSDM",
										   "ZNJYTSBZ",
										   "WJCABZ",
										   "BCMMBZ",
										   "ZDSQHZBZ",
										   "SQHZJG",
										   "QJYTSBZ",
										   "HFSL",
										   "MMBHBZ",
										   "YXGLFS",
										   "RQGZJYTSBZ",
										   "RQGZJGTS",
										   "RQJYZMTSBZ",
										   "HMDZJYTSBZ",
										   "RQDZJYTSBZ1",
										   "RQDZJYTSBZ2",
										   "FLD1",
										   "SYMM"
				};
			string insertString = GetInsertCommandString("ZHXX", columns, dataBase.ParameterToken);
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(insertString);

			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, newRow["ZH"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHMC", DbType.String, newRow["ZHMC"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "NSRSBH", DbType.String, newRow["NSRSBH"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "NSRNM", DbType.String, newRow["NSRNM"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "NSRMC", DbType.String, newRow["NSRMC"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "FWSDM", DbType.String, newRow["FWSDM"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZNJYTSBZ", DbType.String, newRow["ZNJYTSBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "WJCABZ", DbType.String, newRow["WJCABZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "BCMMBZ", DbType.String, newRow["BCMMBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZDSQHZBZ", DbType.String, newRow["ZDSQHZBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "SQHZJG", DbType.Int32, newRow["SQHZJG"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "QJYTSBZ", DbType.String, newRow["QJYTSBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "HFSL", DbType.String, newRow["HFSL"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "MMBHBZ", DbType.String, newRow["MMBHBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "YXGLFS", DbType.String, newRow["YXGLFS"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "RQGZJYTSBZ", DbType.String, newRow["RQGZJYTSBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "RQGZJGTS", DbType.Int32, newRow["RQGZJGTS"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "RQJYZMTSBZ", DbType.String, newRow["RQJYZMTSBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "HMDZJYTSBZ", DbType.String, newRow["HMDZJYTSBZ"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "RQDZJYTSBZ1", DbType.String, newRow["RQDZJYTSBZ1"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "RQDZJYTSBZ2", DbType.String, newRow["RQDZJYTSBZ2"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "FLD1", DbType.String, newRow["FLD1"]);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "SYMM", DbType.String, newRow["SYMM"]);

			dataBase.ExecuteNonQuery(sqlWrapper);


		}

		/// <summary>
		/// Links a newly added account to an account group and to an operator. NewAccount runs
		/// first with the same row, then ZHZ_CY gets (zhz, ZH) and CZY_SQ gets (czy, ZH). The three
		/// statements run one after another as separate commands, and the key of both link rows is
		/// newRow["ZH"].
		/// </summary>
		public void NewProxyAccount(DataRow newRow, string zhz, string czy)
		{
			NewAccount(newRow);
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string[] columns = new string[]{
											   "ZBH", "ZH"
										   };
			// The same DataBase instance and its ParameterToken serve both link inserts; only the
			// command wrapper is rebuilt for the second one.
			string sqlString = GetInsertCommandString("ZHZ_CY", columns, dataBase.ParameterToken);
			DBCommandWrapper commandWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZBH", DbType.String, zhz);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, newRow["ZH"]);
			dataBase.ExecuteNonQuery(commandWrapper);
			string[] columns2 = new string[]{
												"BH", "ZH"
											};
			sqlString = GetInsertCommandString("CZY_SQ", columns2, dataBase.ParameterToken);
			commandWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, czy);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, newRow["ZH"]);
			dataBase.ExecuteNonQuery(commandWrapper);
		}

		/// <summary>
		/// Rewrites the 19 settings columns of the ZHXX row whose ZH matches dataRow["ZH"]. NSRSBH,
		/// NSRNM, NSRMC and FWSDM are not touched here (UpdateAccount2 covers the last three), and
		/// ZH itself is only used as the key.
		/// </summary>
		public void UpdateAccount(DataRow dataRow)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string[] columns = new string[]{
											   "ZHMC",
											   "WJCABZ",
											   "BCMMBZ",
											   "ZNJYTSBZ",
											   "ZDSQHZBZ",
											   "SQHZJG",
											   "QJYTSBZ",
											   "HFSL",
											   "MMBHBZ",
											   "YXGLFS",
											   "RQGZJYTSBZ",
											   "RQGZJGTS",
											   "RQJYZMTSBZ",
											   "HMDZJYTSBZ",
											   "RQDZJYTSBZ1",
											   "RQDZJYTSBZ2",
											   "FLD1",
											   "SYMM",
											   "FLD4"
										   };
			string[] conditions = new string[] { "ZH" };
			// Set columns come first and the ZH condition last. The AddInParameter calls follow
			// that same order, ending with ZH.
			string updateString = GetUpdateCommandString("ZHXX", columns, conditions, dataBase.ParameterToken);
			DBCommandWrapper commandWrapper = dataBase.GetSqlStringCommandWrapper(updateString);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZHMC", DbType.String, dataRow["ZHMC"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "WJCABZ", DbType.String, dataRow["WJCABZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "BCMMBZ", DbType.String, dataRow["BCMMBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZNJYTSBZ", DbType.String, dataRow["ZNJYTSBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZDSQHZBZ", DbType.String, dataRow["ZDSQHZBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "SQHZJG", DbType.Int32, dataRow["SQHZJG"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "QJYTSBZ", DbType.String, dataRow["QJYTSBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "HFSL", DbType.String, dataRow["HFSL"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "MMBHBZ", DbType.String, dataRow["MMBHBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "YXGLFS", DbType.String, dataRow["YXGLFS"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "RQGZJYTSBZ", DbType.String, dataRow["RQGZJYTSBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "RQGZJGTS", DbType.Int32, dataRow["RQGZJGTS"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "RQJYZMTSBZ", DbType.String, dataRow["RQJYZMTSBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "HMDZJYTSBZ", DbType.String, dataRow["HMDZJYTSBZ"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "RQDZJYTSBZ1", DbType.String, dataRow["RQDZJYTSBZ1"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "RQDZJYTSBZ2", DbType.String, dataRow["RQDZJYTSBZ2"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "FLD1", DbType.String, dataRow["FLD1"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "SYMM", DbType.String, dataRow["SYMM"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "FLD4", DbType.String, dataRow["FLD4"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, dataRow["ZH"]);

			dataBase.ExecuteNonQuery(commandWrapper);
		}

		/// <summary>
		/// Updates only NSRNM, NSRMC and FWSDM of the ZHXX row keyed by ZH. Callers can change
		/// these columns without rewriting the settings that UpdateAccount covers.
		/// </summary>
		public void UpdateAccount2(DataRow dataRow)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string[] columns = new string[]{
											   "NSRNM",
											   "NSRMC",
											   "FWSDM"
										   };
			string[] conditions = new string[] { "ZH" };
			string updateString = GetUpdateCommandString("ZHXX", columns, conditions, dataBase.ParameterToken);
			DBCommandWrapper commandWrapper = dataBase.GetSqlStringCommandWrapper(updateString);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "NSRNM", DbType.String, dataRow["NSRNM"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "NSRMC", DbType.String, dataRow["NSRMC"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "FWSDM", DbType.String, dataRow["FWSDM"]);
			commandWrapper.AddInParameter(dataBase.ParameterToken + "ZH", DbType.String, dataRow["ZH"]);

			dataBase.ExecuteNonQuery(commandWrapper);
		}

		#endregion

		#region 统计
		/// <summary>
		/// Counts the DKL rows of account zhh whose LRSJ falls in the month given by yf and whose
		/// RZZT is anything but '00'. Rows with a NULL RZZT fail the &lt;&gt; test, so they are
		/// counted neither here nor in GetWFFS. For that reason this count plus GetWFFS equals
		/// GetLRFS only when no row in the month has a NULL RZZT.
		/// </summary>
		public int GetGRZFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND RZZT<>'00' AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			// COUNT(*) always yields one value, so ExecuteScalar does not return null here.
			// Parsing its text accepts whatever numeric type the provider returns.
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Same month and account filter as GetGRZFS, but counts only the rows whose RZZT is
		/// exactly '10'.
		/// </summary>
		public int GetRZTGFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND RZZT='10' AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Counts the rows of the month whose RZZT is '00' and logs how many milliseconds the query
		/// took.
		/// </summary>
		public int GetWFFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND RZZT='00' AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			// The elapsed time uses DateTime.Now before and after ExecuteScalar, so it measures
			// only the query and not the building of the command.
			DateTime startTime = DateTime.Now;
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			TimeSpan span = DateTime.Now - startTime;
			StaticLib.WriteLog("GetWFFS耗时：" + span.TotalMilliseconds.ToString());
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Fixed SQL fragment matching RZZT values '01' to '04'. The outer parentheses let it be
		/// joined with AND without the ORs binding to the neighbouring terms.
		/// </summary>
		private static string notReceiveFilter
		{
			get
			{
				return "(RZZT='01' OR RZZT='02' OR RZZT='03' OR RZZT='04')";
			}
		}
		/// <summary>
		/// Counts the rows of the month whose RZZT is one of the four codes in notReceiveFilter,
		/// and logs the query time.
		/// </summary>
		public int GetWSHZFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND " + notReceiveFilter + " AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			DateTime startTime = DateTime.Now;
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			TimeSpan span = DateTime.Now - startTime;
			StaticLib.WriteLog("GetWSHZFS耗时：" + span.TotalMilliseconds.ToString());
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Counts the rows of the month whose RZZT is '11', '12', '21', '22' or '23', and logs the
		/// query time. The parenthesised OR list keeps the account filter applied to every code.
		/// </summary>
		public int GetRZBFFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND (RZZT='11' OR RZZT='12' OR RZZT='21' OR RZZT='22' OR RZZT='23') AND ZHH=" +
							   dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			DateTime startTime = DateTime.Now;
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			TimeSpan span = DateTime.Now - startTime;
			StaticLib.WriteLog("GetRZBFFS耗时：" + span.TotalMilliseconds.ToString());
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Counts every DKL row of the account in the month, whatever its RZZT. Both the SQL text
		/// and the elapsed time go to the log.
		/// </summary>
		public int GetLRFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			DateTime startTime = DateTime.Now;
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			TimeSpan span = DateTime.Now - startTime;
			StaticLib.WriteLog(sqlString);
			StaticLib.WriteLog("GetLRFS耗时：" + span.TotalMilliseconds.ToString());
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Counts the rows of the month that have any RZJG value, and logs the query time. This
		/// filter looks only at RZJG, not at RZZT.
		/// </summary>
		public int GetYRZFS(string zhh, DateTime yf)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE " + dataBase.GetMonthFilterString("LRSJ", yf) +
							   " AND RZJG IS NOT NULL AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			DateTime startTime = DateTime.Now;
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			TimeSpan span = DateTime.Now - startTime;
			StaticLib.WriteLog("GetYRZFS耗时：" + span.TotalMilliseconds.ToString());
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Counts the RZSF rows of account zhh that pass the HZHM null filter from
		/// GetIsNullFilterString and whose FS_SCBZ is not 'Y'. The filter sits in parentheses so
		/// that any OR inside it cannot escape the AND terms. The explicit IS NULL test is needed
		/// because FS_SCBZ&lt;&gt;'Y' alone would drop rows where the column is NULL.
		/// </summary>
		public int GetWSHZPCS(string zhh)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM RZSF WHERE (" + dataBase.GetIsNullFilterString("HZHM") +
							   ") AND ZHH=" + dataBase.ParameterToken + "ZHH AND (FS_SCBZ<>'Y' OR FS_SCBZ IS NULL)";
			StaticLib.WriteLog(sqlString);
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Counts the RZSF rows of the account whose HZHM is present and longer than zero, so empty
		/// strings are excluded as well as NULLs, and whose HZ_SCBZ is not 'Y' (NULL included).
		/// </summary>
		public int GetHZZS(string zhh)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM RZSF WHERE HZHM IS NOT NULL AND " +
							   dataBase.LengthFilterString("HZHM") +
							   ">0 AND ZHH=" + dataBase.ParameterToken + "ZHH AND (HZ_SCBZ<>'Y' OR HZ_SCBZ IS NULL)";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			return int.Parse(_obj.ToString());
		}

		/// <summary>
		/// Same filter as GetHZZS, plus HZ_YDBZ not being 'Y' or being NULL. Its result is
		/// therefore never larger than GetHZZS for the same account.
		/// </summary>
		public int GetWDHZZS(string zhh)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM RZSF WHERE HZHM IS NOT NULL AND " +
							   dataBase.LengthFilterString("HZHM") + ">0 AND ZHH=" + dataBase.ParameterToken +
							   "ZHH AND (HZ_YDBZ<>'Y' OR HZ_YDBZ IS NULL) " +
							   "AND (HZ_SCBZ<>'Y' OR HZ_SCBZ IS NULL)";
			StaticLib.WriteLog(sqlString);
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			object _obj = dataBase.ExecuteScalar(sqlWrapper);
			return int.Parse(_obj.ToString());
		}
		#endregion

		/// <summary>
		/// Returns true when account zhh has at least one DKL row with RZZT '00' and a KPRQ later
		/// than manager.ServerDate minus manager.TS days. For example, with TS = 30 only rows dated
		/// after the day 30 days before the server date count.
		/// </summary>
		public bool ExistWFS(string zhh)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			// The cutoff date is written into the SQL text through GetDateString instead of being
			// bound as a parameter. Only ZHH is a parameter.
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE RZZT='00' AND KPRQ>" +
							   dataBase.GetDateString(manager.ServerDate.AddDays(-manager.TS)) +
							   " AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			return int.Parse(dataBase.ExecuteScalar(sqlWrapper).ToString()) > 0;
		}

		/// <summary>
		/// Returns true when the account has a DKL row with RZZT '11', an RZJG other than '04', and
		/// a KPRQ after the same cutoff that ExistWFS uses. A NULL RZJG fails the &lt;&gt; test, so
		/// such rows are not counted.
		/// </summary>
		public bool ExistRZBF(string zhh)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT COUNT(*) FROM DKL WHERE RZZT='11' AND RZJG<>'04' AND KPRQ>" +
							   dataBase.GetDateString(manager.ServerDate.AddDays(-manager.TS)) + " AND ZHH=" +
							   dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			return int.Parse(dataBase.ExecuteScalar(sqlWrapper).ToString()) > 0;
		}

		/// <summary>
		/// Rebuilds the per-XFSBH summary from RZSF rows that have a non-empty HZHM. It groups them
		/// by XFSBH, counts each group as FSFS, and takes the MAX of two fixed-position substrings
		/// of MW per group.
		/// </summary>
		public void LoadJLXFSBH()
		{
			// DataTableJLXFSBH is cleared first. The result is then loaded into the table named
			// JL_XFSBH of manager.DataSetManager.
			manager.DataSetManager.DataTableJLXFSBH.Clear();
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			// MID(MW, 60, 23) takes 23 characters from position 60, and MID(MW, 83, 13) takes 13
			// characters from position 83. Because MAX is applied, each group keeps the largest of
			// those substrings, not necessarily the ones from the same row.
			string sqlString = "SELECT XFSBH, COUNT(*) AS FSFS, MAX(MID(MW, 60, 23)), MAX(MID(MW, 83, 13)) FROM RZSF WHERE HZHM IS NOT NULL AND " +
							   dataBase.LengthFilterString("HZHM") + ">0 GROUP BY XFSBH";
			StaticLib.WriteLog(sqlString);
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			dataBase.LoadDataSet(sqlWrapper, manager.DataSetManager, "JL_XFSBH");
		}

		/// <summary>
		/// Upserts the JL_XFSBH row keyed by ZHH and NSRSBH. It first reads the stored FSFS. With
		/// no stored value it inserts the row as given; otherwise it updates MW1, MW2 and ZJFSRQ
		/// and adds the incoming FSFS to the stored one.
		/// </summary>
		public void UpdateJLXFSBH(DataRow dataRow)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT FSFS FROM JL_XFSBH WHERE ZHH=" + dataBase.ParameterToken + "ZHH AND NSRSBH=" +
							   dataBase.ParameterToken + "NSRSBH";
			StaticLib.WriteLog(sqlString);
			DBCommandWrapper selectWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			selectWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
			selectWrapper.AddInParameter(dataBase.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
			object obj = dataBase.ExecuteScalar(selectWrapper);
			// A missing row makes ExecuteScalar return null, and a NULL FSFS comes back as DBNull.
			// Both cases take the insert branch.
			if (obj == null || obj == DBNull.Value)
			{
				string[] columns = new string[]{
												   "ZHH", "NSRSBH", "MW1", "MW2", "FSFS", "ZJFSRQ"
											   };
				string insertString = GetInsertCommandString("JL_XFSBH", columns, dataBase.ParameterToken);
				DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(insertString);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "MW1", DbType.String, dataRow["MW1"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "MW2", DbType.String, dataRow["MW2"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "FSFS", DbType.Int32, dataRow["FSFS"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZJFSRQ", DbType.DateTime, dataRow["ZJFSRQ"]);
				dataBase.ExecuteNonQuery(sqlWrapper);
				sqlWrapper.Command.Connection.Close();
			}
			else
			{
				string[] columns = new string[]{
												   "MW1", "MW2", "FSFS", "ZJFSRQ"
											   };
				string[] conditions = new string[] { "ZHH", "NSRSBH" };
				DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(GetUpdateCommandString("JL_XFSBH", columns, conditions, dataBase.ParameterToken));
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "MW1", DbType.String, dataRow["MW1"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "MW2", DbType.String, dataRow["MW2"]);
				// The new total is the row's FSFS plus the stored value; for example, stored 5 and
				// incoming 3 writes 8. The cast requires dataRow["FSFS"] to hold a boxed Int32, so
				// DBNull or another numeric type throws InvalidCastException before the update
				// runs.
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "FSFS", DbType.Int32, (int)dataRow["FSFS"] + int.Parse(obj.ToString()));
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZJFSRQ", DbType.DateTime, dataRow["ZJFSRQ"]);
				// The key parameters come last, after the four set columns, matching the order of
				// the columns and conditions arrays.
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
				dataBase.ExecuteNonQuery(sqlWrapper);
				sqlWrapper.Command.Connection.Close();
			}
		}

		/// <summary>
		/// Replaces the contents of the DKL table in dataSet with the rows selected by the SQL that
		/// GetSqlString builds from sqlSelect. The text is logged before it runs. dataSet must
		/// already contain a table named DKL, or the Clear call throws.
		/// </summary>
		public void LoadTZCXResult(TZCXSqlSelect sqlSelect, DataSet dataSet)
		{
			dataSet.Tables["DKL"].Clear();
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = GetSqlString(sqlSelect);
			StaticLib.WriteLog(sqlString);
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			dataBase.LoadDataSet(sqlWrapper, dataSet, "DKL");
		}

		/// <summary>
		/// Loads the caller's query into tableName after removing that table's rows. The caller's
		/// text is appended with an ORDER BY, so it must not already end in one.
		/// </summary>
		public void LoadDYQPResult(string sqlstring, DataSet dataset, string tableName)
		{
			dataset.Tables[tableName].Rows.Clear();
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			// FLD1 is sorted through StringToInt so its values order as numbers inside each SMPC:
			// "9" comes before "10", whereas string order would put "10" first.
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlstring + " ORDER BY SMPC," +
																			  dataBase.StringToInt("FLD1"));
			dataBase.LoadDataSet(sqlWrapper, dataset, tableName);
		}

		/// <summary>
		/// Adds (FSPC, RZJG) pairs for every DKL row of account zhh that has an RZJG. The table is
		/// not cleared first, so rows already in tableName stay alongside the newly loaded ones.
		/// </summary>
		public void LoadDYQDFSPC(DataSet dataset, string tableName, string zhh)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlstring = "SELECT FSPC, RZJG FROM DKL WHERE RZJG IS NOT NULL AND ZHH=" + dataBase.ParameterToken + "ZHH";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlstring);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			dataBase.LoadDataSet(sqlWrapper, dataset, tableName);
		}

		/// <summary>
		/// Sets FLD1 to 'Y' on the RZSF rows of account zhh for each batch number in fspcList,
		/// using one UPDATE per entry. An empty array does nothing.
		/// </summary>
		public void UpdateDYQD(string zhh, string[] fspcList)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			foreach (string FSPC in fspcList)
			{
				string sqlstring = "UPDATE RZSF SET FLD1='Y' WHERE ZHH=" + dataBase.ParameterToken + "ZHH AND FSPC=" +
								   dataBase.ParameterToken + "FSPC";
				DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlstring);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "FSPC", DbType.String, FSPC);
				// Handlers added through ProxyToDoListRefreshed are invoked with null sender and
				// null arguments, once for every entry whose UPDATE reports at least one affected
				// row. Several matching entries therefore raise the event several times.
				if (dataBase.ExecuteNonQuery(sqlWrapper) > 0 && w != null)
					w(null, null);
			}
		}

		/// <summary>
		/// Custom accessors combine handlers into the delegate that UpdateDYQD invokes.
		/// MethodImplOptions.Synchronized makes each instance accessor lock the instance, so
		/// concurrent add and remove calls do not lose handlers.
		/// </summary>
		public event EventHandler ProxyToDoListRefreshed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				w += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				w -= value;
			}
		}

		/// <summary>
		/// Loads the DKL_LR rows of account zhh into the DKL_LR table of dataSet. Unless
		/// VersionType is 陕西标准, the rows are also restricted to the operator in manager.CZH.
		/// </summary>
		public void LoadDKLLR(string zhh, DataSet dataSet)
		{
			DataBase dataBase = DataBaseFactory.CreateDataBase();
			string sqlString = "SELECT * FROM DKL_LR WHERE ZHH=" + dataBase.ParameterToken + "ZHH";
			// The CZY text and its parameter are added under the same condition, so the SQL text
			// and the bound parameters always agree in count.
			if (manager.VersionType != Prisavex.Ralnevio.VERSIONTYPE.陕西标准)
				sqlString += " AND CZY=" + dataBase.ParameterToken + "CZY";
			DBCommandWrapper sqlWrapper = dataBase.GetSqlStringCommandWrapper(sqlString);
			sqlWrapper.AddInParameter(dataBase.ParameterToken + "ZHH", DbType.String, zhh);
			if (manager.VersionType != Prisavex.Ralnevio.VERSIONTYPE.陕西标准)
				sqlWrapper.AddInParameter(dataBase.ParameterToken + "CZY", DbType.String, manager.CZH);
			dataBase.LoadDataSet(sqlWrapper, dataSet, "DKL_LR");
		}
		#endregion

	}
}
