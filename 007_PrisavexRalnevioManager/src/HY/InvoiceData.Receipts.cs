/*
 * Writes receipt and send results into the RZSF, RZSFMX and DKL tables, and checks whether a
 * receipt still has to be submitted. Each method gets a DataBase, either its own from
 * DataBaseFactory or one passed in, and builds SQL with db.ParameterToken in front of every
 * placeholder. Some methods build the statement through GetInsertCommandString or
 * GetUpdateCommandString; others write the SQL by hand. Values are bound from DataRow columns, an
 * RZHzsjb object, or, for the batch insert, per row from a DataSet. Several methods log the SQL
 * text and the elapsed milliseconds through StaticLib.WriteLog. The main status logic is in
 * UpdateDKLRowAfterRZJGHZ, which picks a new DKL RZZT code from the returned RZJG value.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Util;
using System.Data.SqlClient;
using Prisavex.Ralnevio.Data.Net;


namespace Prisavex.Ralnevio.Manager.HY
{
    public partial class InvoiceData
    {
        /// <summary>
        /// 写入发送表（往返发送结果返回）
        /// </summary>
        /// <param name="dataRow"></param>
        public void InsertRZSFAfterWZRZJG(DataRow dataRow)
        {
            //计算发送批次号
            DataBase db = DataBaseFactory.CreateDataBase();
            
            // GenerateFSPC receives ZHH through "as string", so a DBNull or non-string ZHH reaches
            // it as null. The result is written back into the caller's row, so the caller sees the
            // new FSPC after this method returns.
            dataRow["FSPC"] = GenerateFSPC(dataRow["ZHH"] as string);
            //设置发送日期时间
            dataRow["FS_RQ"] = hyManager.ServerDate;
            // Date and time both come from hyManager rather than the local clock, so send
            // timestamps follow the server.
            dataRow["FS_SJ"] = hyManager.ServerTime;
            // The send count and totals are copied from the receipt columns, so FS_FS, FS_JEHJ and
            // FS_SEHJ always equal HZ_FS, HZ_JEHJ and HZ_SEHJ in the inserted row.
            dataRow["FS_FS"] = dataRow["HZ_FS"];
            dataRow["FS_JEHJ"] = dataRow["HZ_JEHJ"];
            dataRow["FS_SEHJ"] = dataRow["HZ_SEHJ"];

            // Every name in this list gets a parameter below named ParameterToken plus the column
            // name. If a column is added here, a matching AddInParameter must be added too, or the
            // statement has an unbound placeholder.
            string[] columns = new string[]{
                            "ZHH",
                            "RZXH",
                            "NSRSBH",
                            "FS_SJ",
                            "FS_RQ",
                            "FS_WJM",
                            "FS_FS",
                            "FS_JEHJ",
                            "FS_SEHJ",
                            "FSPC",
                            "HZHM",
                            "HZ_SCSJ",
                            "HZ_SDSJ",
                            "HZ_RZYF",
                            "HZ_FS",
                            "HZ_BFFS",
                            "HZ_JEHJ",
                            "HZ_SEHJ",
                            "HZ_LX",
                            "HZ_YCLXDM",
                            "HZ_YCLXMC"
                                  };
            // The column names and the token are passed to the helper, which builds the INSERT
            // text. The placeholder names it produces must match the parameter names added below.
            string strSql = GetInsertCommandString("RZSF", columns, db.ParameterToken);

            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            // Row values are passed as they are, so a DBNull in the DataRow goes to the database
            // as NULL. No column is checked for null or range here.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, dataRow["RZXH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "NSRSBH", DbType.String, dataRow["NSRSBH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_SJ", DbType.DateTime, dataRow["FS_SJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_RQ", DbType.DateTime, dataRow["FS_RQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_WJM", DbType.String, dataRow["FS_WJM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_FS", DbType.Int32, dataRow["FS_FS"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_JEHJ", DbType.Decimal, dataRow["FS_JEHJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_SEHJ", DbType.Decimal, dataRow["FS_SEHJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FSPC", DbType.String, dataRow["FSPC"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZHM", DbType.String, dataRow["HZHM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SCSJ", DbType.DateTime, dataRow["HZ_SCSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SDSJ", DbType.DateTime, dataRow["HZ_SDSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_RZYF", DbType.DateTime, dataRow["HZ_RZYF"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_FS", DbType.Int32, dataRow["HZ_FS"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_BFFS", DbType.Int32, dataRow["HZ_BFFS"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_JEHJ", DbType.Decimal, dataRow["HZ_JEHJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SEHJ", DbType.Decimal, dataRow["HZ_SEHJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_LX", DbType.String, dataRow["HZ_LX"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_YCLXDM", DbType.String, dataRow["HZ_YCLXDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_YCLXMC", DbType.String, dataRow["HZ_YCLXMC"]);

            // The affected-row count is ignored. A failing insert, such as a duplicate key,
            // surfaces only as an exception from ExecuteNonQuery.
            db.ExecuteNonQuery(dbCommandWrapper);
        }

        /// <summary>
        /// 更新发送记录
        /// </summary>
        /// <param name="dataRow"></param>
        public int UpdateRZSFRow(DataRow dataRow)                  
        {
            // Updates only the receipt (HZ_) columns of one RZSF row. The send columns written by
            // the insert methods are left unchanged.
            DataBase db = DataBaseFactory.CreateDataBase();
            
            string[] columns = new string[]{
                            "HZHM",
                            "HZ_SCSJ",
                            "HZ_SDSJ",
                            "HZ_RZYF",
                            "HZ_FS",
                            "HZ_BFFS",
                            "HZ_JEHJ",
                            "HZ_SEHJ",
                            "HZ_LX",
                            "HZ_YCLXDM",
                            "HZ_YCLXMC"
                                  };
            // ZHH together with RZXH identifies the row. Both go into the WHERE part, not the SET
            // list.
            string[] keys = new string[]{"ZHH",
                                         "RZXH"
                                        };
            string strSql = GetUpdateCommandString("RZSF", columns, keys, db.ParameterToken);

            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            // The SET parameters are added first and the two key parameters last, in the same
            // order as the columns and keys arrays.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZHM", DbType.String, dataRow["HZHM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SCSJ", DbType.DateTime, dataRow["HZ_SCSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SDSJ", DbType.DateTime, dataRow["HZ_SDSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_RZYF", DbType.DateTime, dataRow["HZ_RZYF"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_FS", DbType.Int32, dataRow["HZ_FS"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_BFFS", DbType.Int32, dataRow["HZ_BFFS"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_JEHJ", DbType.Decimal, dataRow["HZ_JEHJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SEHJ", DbType.Decimal, dataRow["HZ_SEHJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_LX", DbType.String, dataRow["HZ_LX"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_YCLXDM", DbType.String, dataRow["HZ_YCLXDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_YCLXMC", DbType.String, dataRow["HZ_YCLXMC"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, dataRow["RZXH"]);

            // The logged text contains only placeholders, not the bound values.
            StaticLib.WriteLog(strSql);
            // Only the ExecuteNonQuery call is timed. The result is logged in milliseconds.
            DateTime dt = DateTime.Now;
            int n = db.ExecuteNonQuery(dbCommandWrapper);
            TimeSpan ts = DateTime.Now - dt;
            StaticLib.WriteLog("更新耗时：" + ts.TotalMilliseconds.ToString());

            // Returns the affected-row count. A result of 0 means no RZSF row matched the ZHH and
            // RZXH pair.
            return n;
        }


        /// <summary>
        /// 更新抵扣联记录（返回批量认证结果后）
        /// </summary>
        /// <param name="dataRow"></param>
        public int UpdateDKLRowAfterRZJGHZ(DataRow dataRow)
        {
            // Holds the count from whichever statement ran last. If the fallback statement runs,
            // its count replaces the first one.
            int n = 0;
            DataBase db = DataBaseFactory.CreateDataBase();
            // A shared SET prefix for every branch. It ends with ", ", so each branch completes it
            // by appending an RZZT assignment and then the WHERE clause.
            string strSql = "UPDATE DKL SET RZJG=" + db.ParameterToken + "RZJG, RZRQ=" + db.ParameterToken
                + "RZRQ, SDSJ=" + db.ParameterToken + "SDSJ, HZHM=" + db.ParameterToken
                + "HZHM, FHJE=" + db.ParameterToken + "FHJE, FHSE=" + db.ParameterToken + "FHSE, CWDM=" + db.ParameterToken + "CWDM, CWXX=" + db.ParameterToken + "CWXX, ";
            // Stays empty unless the branch needs a second, fallback statement. Both the logging
            // step and the second execution test for this.
            string strSql1 = string.Empty;
            // A DBNull or non-string RZJG gives null here. Null matches none of the listed codes
            // and falls to the '99' branch.
            string bj = dataRow["RZJG"] as string;
            string where = "WHERE FPDM=" + db.ParameterToken + "FPDM AND FPHM=" + db.ParameterToken + "FPHM";
            // For RZJG 0, 3 or 4, the WHERE clause tests the RZJG value already stored, not the
            // new one being set. Both statements also require RZZT='01'. Example: new RZJG "3"
            // with stored RZJG NULL. The first statement matches nothing, returns 0, and the
            // fallback sets RZZT='11'. With stored RZJG '0', the first statement sets '12' and the
            // fallback is skipped.
            if(bj == "0" || bj == "3" || bj == "4")
            {
                // The fallback covers rows whose stored RZJG is anything other than '0', including
                // NULL.
                strSql1 = strSql + "RZZT='11' " + where + " AND (RZJG<>'0' OR RZJG IS NULL) AND RZZT='01'";
                strSql = strSql + "RZZT='12' " + where + " AND RZJG='0' AND RZZT='01'";
            }
            else if (bj == "-4")
            {
                // For -4, the status changes to '13' only while the row is still in status '01'.
                strSql = strSql + "RZZT='13' " + where + " AND RZZT='01'";
            }
            else if (bj == "-7")
            {
                // Here, and in the next two branches, there is no RZZT condition. Any DKL row with
                // this FPDM and FPHM is updated, whatever its current status.
                strSql = strSql + "RZZT='14' " + where;
            }
            else if (bj == "1")
            {
                strSql = strSql + "RZZT='10' " + where;
            }
            else
            {
                // Every RZJG not handled above, including null, gives status '99'.
                strSql = strSql + "RZZT='99' " + where;
            }

            StaticLib.WriteLog(strSql);
            // The fallback SQL is logged up front, even though it runs only if the first statement
            // matches no rows.
            if (strSql1 != string.Empty) StaticLib.WriteLog(strSql1);
            // One parameter set serves both statements. The fallback only swaps CommandText, so
            // both must use exactly the same placeholders.
            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZJG", DbType.String, dataRow["RZJG"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZRQ", DbType.DateTime, dataRow["RZRQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SDSJ", DbType.DateTime, dataRow["SDSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZHM", DbType.String, dataRow["HZHM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FHJE", DbType.Decimal, dataRow["FHJE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FHSE", DbType.Decimal, dataRow["FHSE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "CWDM", DbType.String, dataRow["CWDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "CWXX", DbType.String, dataRow["CWXX"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);
            DateTime dt = DateTime.Now;
            // Runs the first statement. Its count decides whether the fallback runs.
            n = db.ExecuteNonQuery(dbCommandWrapper);
            TimeSpan ts = DateTime.Now - dt; 
            StaticLib.WriteLog("更新耗时：" + ts.TotalMilliseconds.ToString());

            if (strSql1 != string.Empty)
            {
                // Setting CommandText keeps the parameters already added, so the fallback runs
                // with the same values.
                dbCommandWrapper.CommandText = strSql1;
                // The fallback runs only when the first statement changed no rows, so at most one
                // of the two updates takes effect.
                if (n == 0)
                { dt = DateTime.Now; 
                    n = db.ExecuteNonQuery(dbCommandWrapper);  
                    // The command's connection is closed here, but only on this fallback path.
                    dbCommandWrapper.Command.Connection.Close();
                    ts = DateTime.Now - dt;
                    StaticLib.WriteLog("更新耗时：" + ts.TotalMilliseconds.ToString());
                }
            }
            // Returns the count from the first statement, or from the fallback if it ran.
            return n;
        }


        /// <summary>
        /// 更新抵扣联记录（回执同步后）
        /// </summary>
        /// <param name="rzhzsjb"></param>
        public int UpdateDKLRowAfterYCHZ(RZHzsjb rzhzsjb)
        {
            // One call can update several DKL rows: every row with the given ZHH and RZXH.
            DataBase db = DataBaseFactory.CreateDataBase();
            // Only rows still in status '01' move to '30'. Rows that already have another status
            // are left as they are.
            string strSql = "UPDATE DKL SET RZZT='30', RZRQ=" + db.ParameterToken + "RZRQ, SDSJ="
               + db.ParameterToken + "SDSJ, HZHM=" + db.ParameterToken + "HZHM WHERE ZHH="
                + db.ParameterToken + "ZHH AND RZXH=" + db.ParameterToken + "RZXH AND RZZT='01'";

            StaticLib.WriteLog(strSql);
            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            // SCSJ must match "yyyyMMdd HHmmss" exactly: eight date digits, a space, then six time
            // digits. Otherwise ParseExact throws before any update runs. The null provider means
            // the current culture is used.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZRQ", DbType.DateTime, System.DateTime.ParseExact(rzhzsjb.SCSJ, "yyyyMMdd HHmmss", null));
            // SDSJ takes the server date, not a value from the receipt.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SDSJ", DbType.DateTime, hyManager.ServerDate);
            // Null fields become empty strings. A null ZHH or RZXH therefore matches only rows
            // where that column holds an empty string.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZHM", DbType.String, rzhzsjb.HZHM ?? string.Empty);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, rzhzsjb.ZHH ?? string.Empty);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, rzhzsjb.RZXH ?? string.Empty);
            // Returns the number of DKL rows moved to status '30'. A result of 0 means none were
            // still in '01'.
            return db.ExecuteNonQuery(dbCommandWrapper);
        }

        /// <summary>
        /// 检验是否需要提交回执；是则返回true
        /// </summary>
        /// <param name="zhh">前十位控制号</param>
        /// <returns></returns>
        public bool NeedSQHZ(string zhh)
        {
            //当抵扣联表无记录时，需提交回执
            DataBase db = DataBaseFactory.CreateDataBase();
            // First check: if DKL has no rows for this ZHH at all, a receipt is needed and the
            // RZSF check is skipped.
            string strSql = "SELECT COUNT(*) FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH";
            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            // A null zhh is sent as an empty string, so it counts only rows whose ZHH is empty.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh ?? string.Empty);
            // The scalar is turned into a string and parsed back to an int. A zero count returns
            // true right away.
            if (int.Parse(db.ExecuteScalar(dbCommandWrapper).ToString()) == 0) return true;

            else
            { 
                //当发送表中有回执号码为空或不足8位的记录时，需提交回执
                strSql = "SELECT COUNT(*) FROM RZSF WHERE (HZHM IS NULL OR " + db.LengthFilterString("HZHM") + "<8) AND ZHH=" + db.ParameterToken + "ZHH";
                dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
                dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh ?? string.Empty);
                // Returns true if any RZSF row for this ZHH has a missing or short receipt number.
                // It returns false only when all of them have at least 8 characters.
                return int.Parse(db.ExecuteScalar(dbCommandWrapper).ToString()) > 0;
            }
        }


        /// <summary>
        /// 更新RZSFMX记录
        /// </summary>
        /// <param name="dataRow"></param>
        public int UpdateRZSFMXRow(DataRow dataRow)
        {
            // Writes receipt results onto one RZSFMX detail row. The invoice columns written by
            // InsertRZSFMXRowAfterWZRZJG are not touched.
            DataBase db = DataBaseFactory.CreateDataBase();
             string[] columns = new string[]{
                            "HZ_RZJG",
                            "HZ_RZRQ",
                            "HZ_JE",
                            "HZ_SE",
                            "HZ_CWDM",
                            "HZ_CWXX"
                                  };
             // The key is RZXH plus the invoice's FPDM and FPHM; ZHH is not part of the match.
             string[] keys = new string[]{
                                             "RZXH",
                                            "FPDM",
                                            "FPHM"
                                        };
             // The key parameters are added after the SET parameters, following the
             // columns-then-keys order.
             string strSql = GetUpdateCommandString("RZSFMX", columns, keys, db.ParameterToken);
            
            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_RZJG", DbType.String, dataRow["HZ_RZJG"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_RZRQ", DbType.DateTime, dataRow["HZ_RZRQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_JE", DbType.Decimal, dataRow["HZ_JE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SE", DbType.Decimal, dataRow["HZ_SE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_CWDM", DbType.String, dataRow["HZ_CWDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_CWXX", DbType.String, dataRow["HZ_CWXX"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, dataRow["RZXH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);

            StaticLib.WriteLog(strSql);
            DateTime dt = DateTime.Now;
            int n = db.ExecuteNonQuery(dbCommandWrapper);
            // Unlike UpdateRZSFRow, this method closes the command's connection after every
            // execution.
            dbCommandWrapper.Command.Connection.Close();
            TimeSpan ts = DateTime.Now - dt;
            StaticLib.WriteLog("更新耗时：" + ts.TotalMilliseconds.ToString());

            // Returns the affected-row count. A result of 0 means no RZSFMX row had this RZXH,
            // FPDM and FPHM.
            return n;
        }

        /// <summary>
        /// 往返后写入认证数据明细表
        /// </summary>
        /// <param name="dataRow"></param>
        public void InsertRZSFMXRowAfterWZRZJG(DataRow dataRow)
        {
            // Inserts one RZSFMX row that holds both the invoice's own fields and the returned HZ_
            // result fields.
            DataBase db = DataBaseFactory.CreateDataBase();

            string[] columns = new string[]{
                            "ZHH",
                            "RZXH",
                            "FPDM",
                            "FPHM",
                            "SY",
                            "FSPC",
                            "KPRQ",
                            "JE",
                            "SE",
                            "XFSBH",
                            "GFSBH",
                            "MW",
                            "HZ_RZJG",
                            "HZ_RZRQ",
                            "HZ_JE",
                            "HZ_SE",
                            "HZ_CWDM",
                            "HZ_CWXX"
                                  };
            // The insert text comes from the same helper as the RZSF inserts, so each name in the
            // column list must have a matching parameter.
            string strSql = GetInsertCommandString("RZSFMX", columns, db.ParameterToken);

            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, dataRow["RZXH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SY", DbType.String, dataRow["SY"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FSPC", DbType.String, dataRow["FSPC"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "KPRQ", DbType.DateTime, dataRow["KPRQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "JE", DbType.Decimal, dataRow["JE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SE", DbType.Decimal, dataRow["SE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "XFSBH", DbType.String, dataRow["XFSBH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "GFSBH", DbType.String, dataRow["GFSBH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "MW", DbType.String, dataRow["MW"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_RZJG", DbType.String, dataRow["HZ_RZJG"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_RZRQ", DbType.DateTime, dataRow["HZ_RZRQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_JE", DbType.Decimal, dataRow["HZ_JE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_SE", DbType.Decimal, dataRow["HZ_SE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_CWDM", DbType.String, dataRow["HZ_CWDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZ_CWXX", DbType.String, dataRow["HZ_CWXX"]);

            StaticLib.WriteLog(strSql);
            DateTime dt = DateTime.Now;
            // The affected-row count is discarded; failures show up only as exceptions.
            db.ExecuteNonQuery(dbCommandWrapper);
            TimeSpan ts = DateTime.Now - dt;
            StaticLib.WriteLog("更新耗时：" + ts.TotalMilliseconds.ToString());
        }


        /// <summary>
        /// 往返后写入DKL抵扣联表记录
        /// </summary>
        /// <param name="dataRow"></param>
        public void InsertDKLRowAfterWZRZJG(DataRow dataRow)
        {
            // Inserts one DKL row for a single invoice (FPDM, FPHM) after removing certain earlier
            // rows for it.
            DataBase db = DataBaseFactory.CreateDataBase();
            // Any earlier record of this invoice under the same ZHH is removed first, but only in
            // statuses '00', '11' or '12'. Records in other statuses stay, and the key (ZHH, FPDM,
            // FPHM) then refuses this insert.
            string strSql = "DELETE FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH"
                + " AND FPDM=" + db.ParameterToken + "FPDM AND FPHM=" + db.ParameterToken + "FPHM AND RZZT IN ('00', '11', '12')";
            DBCommandWrapper deleteCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            // These key values must match the values bound to the insert below, or the delete
            // clears a different invoice than the one inserted.
            deleteCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            deleteCommandWrapper.AddInParameter(db.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
            deleteCommandWrapper.AddInParameter(db.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);
            // The number of deleted rows is not checked. The delete and the insert below run as
            // two separate commands, and this method opens no transaction around them.
            db.ExecuteNonQuery(deleteCommandWrapper);
            

            // Every DKL value comes straight from dataRow, including RZZT. The status of the new
            // row is whatever the caller put there.
            string[] columns = new string[]{
                            "ZHH",
                            "FPDM",
                            "FPHM",
                            "SY",
                            "KPRQ",
                            "JE",
                            "SE",
                            "XFSBH",
                            "GFSBH",
                            "MW",
                            "RZJG",
                            "RZZT",
                            "SMPC",
                            "LRSJ",
                            "FSPC",
                            "FSSJ",
                            "RZXH",
                            "RZRQ",
                            "SDSJ",
                            "HZHM",
                            "FHJE",
                            "FHSE",
                            "CWDM",
                            "CWXX",
                            "CZYBH",
                            "CZYXM"
                                  };
            // The insert text comes from the helper, using the same ParameterToken as the delete
            // above.
            string strSql1 = GetInsertCommandString("DKL", columns, db.ParameterToken);
            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql1);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SY", DbType.String, dataRow["SY"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "KPRQ", DbType.DateTime, dataRow["KPRQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "JE", DbType.Decimal, dataRow["JE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SE", DbType.Decimal, dataRow["SE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "XFSBH", DbType.String, dataRow["XFSBH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "GFSBH", DbType.String, dataRow["GFSBH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "MW", DbType.String, dataRow["MW"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZJG", DbType.String, dataRow["RZJG"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZZT", DbType.String, dataRow["RZZT"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SMPC", DbType.String, dataRow["SMPC"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "LRSJ", DbType.DateTime, dataRow["LRSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FSPC", DbType.String, dataRow["FSPC"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FSSJ", DbType.DateTime, dataRow["FSSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, dataRow["RZXH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZRQ", DbType.DateTime, dataRow["RZRQ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "SDSJ", DbType.DateTime, dataRow["SDSJ"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "HZHM", DbType.String, dataRow["HZHM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FHJE", DbType.Decimal, dataRow["FHJE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FHSE", DbType.Decimal, dataRow["FHSE"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "CWDM", DbType.String, dataRow["CWDM"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "CWXX", DbType.String, dataRow["CWXX"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "CZYBH", DbType.String, dataRow["CZYBH"]);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "CZYXM", DbType.String, dataRow["CZYXM"]);

            // The insert result is ignored. An exception here leaves the earlier delete already
            // executed.
            db.ExecuteNonQuery(dbCommandWrapper);
        }



        /// <summary>
        /// 扫描认证发送后写RZSF表
        /// </summary>
         /// <param name="dataSet"></param>
        public void InsertRZSFAfterSend(DataSet dataSet, DataBase db)
        {
            // A caller may pass its own DataBase, for example to reuse one across calls. Passing
            // null makes the method create one.
            if (db == null) db = DataBaseFactory.CreateDataBase();
            // Only the send columns are listed. The HZ_ receipt columns stay unset on these rows
            // and are filled later, for example by UpdateRZSFRow.
            string[] columns = new string[]{
                            "ZHH",
                            "RZXH",
                            "NSRSBH",
                            "FS_SJ",
                            "FS_RQ",
                            "FS_WJM",
                            "FS_FS",
                            "FS_JEHJ",
                            "FS_SEHJ",
                            "FSPC"
                                  };
            string strSql = GetInsertCommandString("RZSF", columns, db.ParameterToken);

            DBCommandWrapper dbCommandWrapper = db.GetSqlStringCommandWrapper(strSql);
            // This overload binds a source column name and DataRowVersion.Current instead of a
            // value. Each row's current values are read when the data set is written. The RZSF
            // table in dataSet must therefore have columns with these exact names.
            dbCommandWrapper.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "ZHH",DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "RZXH", DbType.String, "RZXH", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "NSRSBH", DbType.String, "NSRSBH", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_SJ", DbType.DateTime, "FS_SJ", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_RQ", DbType.DateTime, "FS_RQ", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_WJM", DbType.String, "FS_WJM", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_FS", DbType.Int32, "FS_FS", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_JEHJ", DbType.Decimal, "FS_JEHJ", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FS_SEHJ", DbType.Decimal, "FS_SEHJ", DataRowVersion.Current);
            dbCommandWrapper.AddInParameter(db.ParameterToken + "FSPC", DbType.String, "FSPC", DataRowVersion.Current);
            
            // Writes the dataSet's RZSF table through this single insert command. The two null
            // arguments supply no other commands.
            db.UpdateDataSet(dataSet, "RZSF", dbCommandWrapper, null, null);
        }
    }
}
