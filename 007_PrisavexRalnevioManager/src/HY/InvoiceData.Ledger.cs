/*
 * Ledger, processing-status and resend queries over an account's invoices (DKL) and its send
 * records (RZSF). The DKL loaders clear the caller's DKL table before filling it, so a page shows
 * only the latest query. LoadDKLByRZZT is the shared path for the status pages and binds each
 * status code as its own parameter. MonthFilter and AddMonthParameters must be used on the same
 * command: the filter names the FROMDAY and TODAY markers, and AddMonthParameters supplies their
 * values. The status and resend queries leave out send records whose FS_SCBZ is 'Y'.
 */
using System;
using System.Collections;
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// 发票台帐各页的数据：按认证状态 RZZT 取帐户的底账（DKL），发送记录取自 RZSF。
    /// 认证状态：00 未发送，01 已发送未收到回执，10 认证通过，11 认证未通过，12 两次认证未通过，
    /// 13、14、30、99 处理异常（纳税人未授权、超过认证期限、异常回执、其它结果）。
    /// </summary>
    public partial class InvoiceData
    {
        #region 台帐

        /// <summary>
        /// 已发送、尚未收到回执的发票（RZZT 01）
        /// </summary>
        public void LoadWSHZData(string zhh, DataSet dataSet)
        {
            // Ordering by batch and then by entry time keeps each batch's invoices together.
            LoadDKLByRZZT(zhh, dataSet, new string[] { "01" }, " ORDER BY FSPC, LRSJ");
        }

        /// <summary>
        /// 认证未通过的发票：第一次（RZZT 11）和两次（12）
        /// </summary>
        public void LoadRZWTGFPData(string zhh, DataSet dataSet)
        {
            LoadDKLByRZZT(zhh, dataSet, new string[] { "11", "12" }, " ORDER BY FSPC, LRSJ");
        }

        /// <summary>
        /// 处理异常的发票（RZZT 13、14、30、99）
        /// </summary>
        public void LoadCLYCData(string zhh, DataSet dataSet)
        {
            LoadDKLByRZZT(zhh, dataSet, new string[] { "13", "14", "30", "99" }, " ORDER BY FSPC, LRSJ");
        }

        /// <summary>
        /// 两次认证未通过的发票（RZZT 12）
        /// </summary>
        public void LoadRZLCWTGData(string zhh, DataSet dataSet)
        {
            LoadDKLByRZZT(zhh, dataSet, new string[] { "12" }, " ORDER BY FSPC, LRSJ");
        }

        /// <summary>
        /// 删除帐户全部两次认证未通过的发票，并清空 dataSet 中的 DKL 表
        /// </summary>
        public void ClearRZLCWTGData(string zhh, DataSet dataSet)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Deletes by status in the database, not by the rows in dataSet, so status-12 rows
            // that were never loaded are deleted as well.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("DELETE FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH AND RZZT='12'");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            db.ExecuteNonQuery(command);
            // Afterwards the whole in-memory DKL table is cleared, whatever statuses its rows had.
            dataSet.Tables["DKL"].Clear();
        }

        /// <summary>
        /// 发送日期在 fromDay 到 toDay 之间（两天都含）的认证通过发票（RZZT 10）
        /// </summary>
        public void LoadRZTGFPData(string zhh, DataSet dataSet, DateTime fromDay, DateTime toDay)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Cleared first because LoadDataSet fills the existing table, which would otherwise
            // keep rows from earlier queries.
            dataSet.Tables["DKL"].Clear();
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT * FROM DKL WHERE ZHH=" + db.ParameterToken
                + "ZHH AND RZZT='10' AND FSSJ>=" + db.ParameterToken + "FROMDAY AND FSSJ<" + db.ParameterToken + "TODAY ORDER BY FSPC, LRSJ");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            // .Date drops the time of day. A fromDay of 15:30 on the 3rd and a toDay on the 5th
            // give FSSJ >= 00:00 on the 3rd and FSSJ < 00:00 on the 6th, so the whole of toDay is
            // included.
            command.AddInParameter(db.ParameterToken + "FROMDAY", DbType.DateTime, fromDay.Date);
            command.AddInParameter(db.ParameterToken + "TODAY", DbType.DateTime, toDay.Date.AddDays(1));
            db.LoadDataSet(command, dataSet, "DKL");
        }

        /// <summary>
        /// 清空 dataSet 的 DKL 表，再载入帐户认证状态为 rzztList 之一的发票
        /// </summary>
        private void LoadDKLByRZZT(string zhh, DataSet dataSet, string[] rzztList, string orderBy)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            dataSet.Tables["DKL"].Clear();
            // Writes one marker per status. {"11", "12"} gives RZZT IN (RZZT0, RZZT1), each name
            // preceded by the parameter token.
            string sql = "SELECT * FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH AND RZZT IN (";
            for (int i = 0; i < rzztList.Length; i++)
                sql += (i > 0 ? ", " : "") + db.ParameterToken + "RZZT" + i;
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql + ")" + orderBy);
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            // Values are added in the same index order in which the markers were written, so
            // marker RZZTi gets rzztList[i].
            for (int i = 0; i < rzztList.Length; i++)
                command.AddInParameter(db.ParameterToken + "RZZT" + i, DbType.String, rzztList[i]);
            db.LoadDataSet(command, dataSet, "DKL");
        }

        #endregion

        #region 处理状态

        /// <summary>
        /// 帐户在 month 所在月份发送的批次（新的在前），发送记录已删除的除外
        /// </summary>
        public ArrayList GetRZSFFSPCByMonth(string zhh, DateTime month)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // A temporary DataSet with an empty RZSF table receives the single DISTINCT FSPC
            // column.
            DataTable table = new DataTable("RZSF");
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(table);
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT DISTINCT FSPC FROM RZSF WHERE ZHH="
                + db.ParameterToken + "ZHH AND " + MonthFilter(db, "FS_SJ") + " AND (FS_SCBZ IS NULL OR FS_SCBZ<>'Y') ORDER BY FSPC DESC");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            AddMonthParameters(db, command, month);
            db.LoadDataSet(command, dataSet, "RZSF");
            ArrayList list = new ArrayList();
            // Null batch numbers come back as DBNull, not string, and are skipped. The list keeps
            // the query's newest-first order.
            foreach (DataRow row in table.Rows)
                if (row["FSPC"] is string)
                    list.Add(row["FSPC"]);
            return list;
        }

        /// <summary>
        /// 处理状态（内存表 CLZT）：帐户在 fsyf 所在月份的发送记录，fspc 不空时只取该批次
        /// </summary>
        public void LoadCLZTData(string zhh, DataSet dataSet, DateTime fsyf, string fspc)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            string sql = "SELECT FSPC, RZXH, FS_RQ, HZHM, HZ_LX, HZ_YCLXMC, FS_SJ, FS_FS, FS_JEHJ, FS_SEHJ FROM RZSF WHERE ZHH="
                + db.ParameterToken + "ZHH AND " + MonthFilter(db, "FS_SJ") + " AND (FS_SCBZ IS NULL OR FS_SCBZ<>'Y')";
            // The FSPC filter and its parameter are added under the same test, so the marker and
            // its value always go together.
            if (fspc != null && fspc.Length > 0)
                sql += " AND FSPC=" + db.ParameterToken + "FSPC";
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql + " ORDER BY FSPC DESC, RZXH");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            AddMonthParameters(db, command, fsyf);
            if (fspc != null && fspc.Length > 0)
                command.AddInParameter(db.ParameterToken + "FSPC", DbType.String, fspc);
            // Rows go into the CLZT table of dataSet. Unlike the DKL loaders, this method does not
            // clear that table first.
            db.LoadDataSet(command, dataSet, DataTableCLZT.TableNameString);
        }

        /// <summary>
        /// 列 column 落在参数 FROMDAY 到 TODAY（不含）之间
        /// </summary>
        private static string MonthFilter(DataBase db, string column)
        {
            return column + ">=" + db.ParameterToken + "FROMDAY AND " + column + "<" + db.ParameterToken + "TODAY";
        }

        /// <summary>
        /// MonthFilter 的参数：month 所在月份的第一天和下月第一天
        /// </summary>
        private static void AddMonthParameters(DataBase db, DBCommandWrapper command, DateTime month)
        {
            // A month value of the 20th at 10:00 gives FROMDAY = the 1st at 00:00 and TODAY = the
            // 1st of the next month. AddMonths(1) moves December into January of the next year.
            DateTime first = new DateTime(month.Year, month.Month, 1);
            command.AddInParameter(db.ParameterToken + "FROMDAY", DbType.DateTime, first);
            command.AddInParameter(db.ParameterToken + "TODAY", DbType.DateTime, first.AddMonths(1));
        }

        #endregion

        #region 已发送待认证数据重发

        /// <summary>
        /// 待重发的批次：发送已超过 cfjg 小时仍没有回执的发送记录，批次 FSPC 对应认证序号 RZXH
        /// </summary>
        public Hashtable GetDRZSJCFFSPCList(string zhh, double cfjg)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            DataSet dataSet = new DataSet();
            // Selects records that have no receipt number (by db.GetIsNullFilterString), were sent
            // before the cutoff and are not marked deleted.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT FSPC, RZXH FROM RZSF WHERE ZHH=" + db.ParameterToken
                + "ZHH AND (" + db.GetIsNullFilterString("HZHM") + ") AND FS_SJ<" + db.ParameterToken
                + "FS_SJ AND (FS_SCBZ IS NULL OR FS_SCBZ<>'Y')");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            // The cutoff is server time minus cfjg hours. With cfjg 24 and a server time of 10:00,
            // it picks records sent before 10:00 the day before.
            command.AddInParameter(db.ParameterToken + "FS_SJ", DbType.DateTime, hyManager.ServerTime.AddHours(-cfjg));
            db.LoadDataSet(command, dataSet, "RZSF");
            Hashtable list = new Hashtable();
            // Keyed by FSPC, so a batch with several rows keeps the RZXH of the last row read.
            // Rows with a null FSPC are skipped, and a null RZXH is stored as null.
            foreach (DataRow row in dataSet.Tables["RZSF"].Rows)
                if (row["FSPC"] is string)
                    list[row["FSPC"]] = row["RZXH"] as string;
            return list;
        }

        /// <summary>
        /// 批次 fspc 中仍在等待回执的发票（RZZT 01），载入 dataSet 的 DKL 表（先清空）
        /// </summary>
        public void LoadDRZSJCFDKL(string zhh, DataSet dataSet, string fspc)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            dataSet.Tables["DKL"].Clear();
            // Only invoices of the batch that are still at 01 are loaded; invoices with any other
            // status are left out.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT * FROM DKL WHERE ZHH=" + db.ParameterToken
                + "ZHH AND FSPC=" + db.ParameterToken + "FSPC AND RZZT='01' ORDER BY LRSJ");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            command.AddInParameter(db.ParameterToken + "FSPC", DbType.String, fspc);
            db.LoadDataSet(command, dataSet, "DKL");
        }

        #endregion
    }
}
