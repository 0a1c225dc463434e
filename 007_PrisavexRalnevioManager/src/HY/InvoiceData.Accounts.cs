/*
 * Account-level data access for InvoiceData: a shared instance, send batch numbers that are unique
 * per account, the ledger query text, and inserts, updates and deletes of account rows. Each
 * method gets its own DataBase from DataBaseFactory, except UpdateRZSF, which can reuse one from
 * the caller. Most statements bind their values as parameters named after db.ParameterToken.
 * GetSqlString instead returns a complete SQL text built with Quote, for the caller to run.
 * NewProxyAccount builds on NewAccount: it inserts the ZHXX row first, then the group membership
 * and the operator grant that use its ZH.
 */
using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    public partial class InvoiceData
    {
        /// <summary>
        /// Set on the first read of Instance; nothing in this class resets it.
        /// </summary>
        private static InvoiceData instance;

        /// <summary>
        /// Raised by UpdateDYQD: the backing field of ProxyToDoListRefreshed.
        /// </summary>
        private EventHandler proxyToDoListRefreshed;

        /// <summary>
        /// The instance the views share, so that ProxyToDoListRefreshed reaches them all.
        /// </summary>
        public static InvoiceData Instance
        {
            get
            {
                // The first caller creates the instance and every later caller gets the same
                // object.
                if (instance == null)
                    instance = new InvoiceData();
                return instance;
            }
        }

        private Manager manager
        {
            get { return Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// Both manager and hyManager return Manager.GetManagerInstance() on each read. This class
        /// reads ServerTime, ServerDate and CZH through hyManager.
        /// </summary>
        private Manager hyManager
        {
            get { return Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// A new send batch number for account zhh: the server time to the second, moved on a
        /// second while the account already has a batch of that number.
        /// </summary>
        public string GenerateFSPC(string zhh)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            DateTime time = hyManager.ServerTime;
            while (true)
            {
                // The format gives 14 digits. A server time of 14:05:09 gives a number ending in
                // 140509; if that number is taken, the next pass tries 140510.
                string fspc = time.ToString("yyyyMMddHHmmss");
                DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT COUNT(*) FROM RZSF WHERE ZHH="
                    + db.ParameterToken + "ZHH AND FSPC=" + db.ParameterToken + "FSPC");
                command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
                command.AddInParameter(db.ParameterToken + "FSPC", DbType.String, fspc);
                // COUNT(*) comes back as an object, and its text is parsed. Zero means no RZSF row
                // of this account uses the number, so it is returned. Otherwise the loop moves on
                // one second, and it only ends when it finds a free number.
                if (Int32.Parse(db.ExecuteScalar(command).ToString()) == 0)
                    return fspc;
                time = time.AddSeconds(1);
            }
        }

        /// <summary>
        /// 台帐查询的 SQL：帐号的底账，按查询条件过滤
        /// </summary>
        public string GetSqlString(TZCXSqlSelect sqlSelect)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Values go into the text through Quote rather than parameters, because the caller
            // receives only a SQL string with no parameter list.
            string sql = "SELECT * FROM DKL WHERE ZHH=" + Quote(sqlSelect.ZHH);
            // Each date range is added only when its Use flag is set. The text of the filter comes
            // from db.GetYYYYMMDDFilterString.
            if (sqlSelect.UseKPRQ)
                sql += " AND " + db.GetYYYYMMDDFilterString("KPRQ", sqlSelect.KPRQFrom, sqlSelect.KPRQTo);
            if (sqlSelect.UseLRSJ)
                sql += " AND " + db.GetYYYYMMDDFilterString("LRSJ", sqlSelect.LRSJFrom, sqlSelect.LRSJTo);
            if (sqlSelect.UseFSSJ)
                sql += " AND " + db.GetYYYYMMDDFilterString("FSSJ", sqlSelect.FSSJFrom, sqlSelect.FSSJTo);
            // A null or empty FPDM, FPHM or XFSBH adds no filter.
            if (!String.IsNullOrEmpty(sqlSelect.FPDM))
                sql += " AND FPDM=" + Quote(sqlSelect.FPDM);
            if (!String.IsNullOrEmpty(sqlSelect.FPHM))
                sql += " AND FPHM=" + Quote(sqlSelect.FPHM);
            if (!String.IsNullOrEmpty(sqlSelect.XFSBH))
                sql += " AND XFSBH=" + Quote(sqlSelect.XFSBH);
            // Status codes become an IN list: {"01", "11"} gives RZZT IN ('01', '11'). A null or
            // empty array leaves the status unfiltered.
            if (sqlSelect.RZZT != null && sqlSelect.RZZT.Length > 0)
            {
                string[] list = new string[sqlSelect.RZZT.Length];
                for (int i = 0; i < list.Length; i++)
                    list[i] = Quote(sqlSelect.RZZT[i]);
                sql += " AND RZZT IN (" + String.Join(", ", list) + ")";
            }
            return sql + " ORDER BY LRSJ";
        }

        /// <summary>
        /// A string literal for SQL that goes out as text.
        /// </summary>
        private static string Quote(string value)
        {
            // Doubles every single quote and wraps the result in quotes, so a'b becomes 'a''b'. A
            // null value is treated as empty text.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Removes the account's invoices, send records and scanned rows from the shared database.
        /// </summary>
        public void DeleteAccount(string zhh)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Each DELETE runs as its own ExecuteNonQuery, in the order DKL, RZSF, DKL_LR. If one
            // of them throws, the tables before it have already been emptied for this account. The
            // ZHXX row itself is not touched here.
            foreach (string table in new string[] { "DKL", "RZSF", "DKL_LR" })
            {
                DBCommandWrapper command = db.GetSqlStringCommandWrapper("DELETE FROM " + table + " WHERE ZHH=" + db.ParameterToken + "ZHH");
                command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
                db.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Inserts one ZHXX row from newRow.
        /// </summary>
        public void NewAccount(DataRow newRow)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            string[] columns = new string[] { "ZH", "ZHMC", "NSRSBH", "NSRMC", "SWJGDM", "MMBHBZ", "SYMM" };
            // GetInsertCommandString builds the INSERT for the seven listed columns, with
            // parameter markers named after those columns.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(GetInsertCommandString("ZHXX", columns, db.ParameterToken));
            // A column that newRow's table lacks is written as DBNull instead of throwing, so rows
            // from narrower tables can still be inserted.
            foreach (string column in columns)
                command.AddInParameter(db.ParameterToken + column, DbType.String, newRow.Table.Columns.Contains(column) ? newRow[column] : DBNull.Value);
            db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Inserts the account the way NewAccount does, then adds it to group zhz in ZHZ_CY and
        /// grants operator czy access to it in CZY_SQ. Both link rows take their ZH from newRow, so
        /// newRow must have a ZH column.
        /// </summary>
        public void NewProxyAccount(DataRow newRow, string zhz, string czy)
        {
            // The ZHXX row goes in first and the two link rows after it. Each insert is a separate
            // statement, so a failure in a later insert leaves the earlier rows in place.
            NewAccount(newRow);
            DataBase dataBase = DataBaseFactory.CreateDataBase();
            string[] columns = new string[]{
                                               "ZBH", "ZH"
                                           };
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
        /// Updates the listed ZHXX columns of the row whose ZH equals dataRow["ZH"]. Every listed
        /// column must exist in dataRow's table, since each value is read by name.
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
            // ZH is only the WHERE key and is not among the columns being set.
            string[] conditions = new string[] { "ZH" };
            string updateString = GetUpdateCommandString("ZHXX", columns, conditions, dataBase.ParameterToken);
            DBCommandWrapper commandWrapper = dataBase.GetSqlStringCommandWrapper(updateString);
            commandWrapper.AddInParameter(dataBase.ParameterToken + "ZHMC", DbType.String, dataRow["ZHMC"]);
            commandWrapper.AddInParameter(dataBase.ParameterToken + "WJCABZ", DbType.String, dataRow["WJCABZ"]);
            commandWrapper.AddInParameter(dataBase.ParameterToken + "BCMMBZ", DbType.String, dataRow["BCMMBZ"]);
            commandWrapper.AddInParameter(dataBase.ParameterToken + "ZNJYTSBZ", DbType.String, dataRow["ZNJYTSBZ"]);
            commandWrapper.AddInParameter(dataBase.ParameterToken + "ZDSQHZBZ", DbType.String, dataRow["ZDSQHZBZ"]);
            // SQHZJG and RQGZJGTS are bound as Int32; every other column here is bound as String.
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
        /// 加载表ZHZ
        /// </summary>
        public void LoadZHZ(DataSet dataSet, string tableName)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Loads every ZHZ row, with no filter, into the table of dataSet named tableName.
            db.LoadDataSet(db.GetSqlStringCommandWrapper("SELECT * FROM ZHZ"), dataSet, tableName);
        }

        /// <summary>
        /// Writes the changed RZSF rows of dataSet back, on db's connection or a new one.
        /// </summary>
        public void UpdateRZSF(DataSet dataSet, DataBase db)
        {
            // A null db gets a new DataBase. Passing one in lets the caller run this write on the
            // same DataBase as its other work.
            if (db == null) db = DataBaseFactory.CreateDataBase();
            string[] columns = new string[] { "RZXH", "FS_SJ", "FS_RQ", "FS_FS", "FS_JEHJ", "FS_SEHJ",
                "HZHM", "HZ_SCSJ", "HZ_SDSJ", "HZ_RZYF", "HZ_FS", "HZ_BFFS", "HZ_JEHJ", "HZ_SEHJ", "HZ_LX",
                "HZ_YCLXDM", "HZ_YCLXMC", "HZ_YDBZ", "FS_SCBZ", "HZ_SCBZ" };
            // The UPDATE sets the listed columns and finds each row by ZHH and FSPC.
            DBCommandWrapper updateCommand = db.GetSqlStringCommandWrapper(
                GetUpdateCommandString("RZSF", columns, new string[] { "ZHH", "FSPC" }, db.ParameterToken));
            DataTable table = dataSet.Tables["RZSF"];
            // Each parameter is bound to the source column of the same name, using
            // DataRowVersion.Current, so it is filled from every modified row. Its DbType follows
            // the DataTable column type through ParameterType. The RZSF table must have every
            // listed column, otherwise table.Columns[column] is null.
            foreach (string column in columns)
                updateCommand.AddInParameter(db.ParameterToken + column, ParameterType(table.Columns[column]), column, DataRowVersion.Current);
            // The key values are also taken from the current version, so a row whose ZHH or FSPC
            // was edited in memory is matched by its new values.
            updateCommand.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "ZHH", DataRowVersion.Current);
            updateCommand.AddInParameter(db.ParameterToken + "FSPC", DbType.String, "FSPC", DataRowVersion.Current);
            // Only an update command is passed; the insert and delete commands are null.
            db.UpdateDataSet(dataSet, "RZSF", null, updateCommand, null);
        }

        /// <summary>
        /// Maps a column's CLR type to a DbType. DateTime, decimal and int each get their own type;
        /// any other type, bool included, is bound as String.
        /// </summary>
        private static DbType ParameterType(DataColumn column)
        {
            if (column.DataType == typeof(DateTime)) return DbType.DateTime;
            if (column.DataType == typeof(decimal)) return DbType.Decimal;
            if (column.DataType == typeof(int)) return DbType.Int32;
            return DbType.String;
        }
    }
}
