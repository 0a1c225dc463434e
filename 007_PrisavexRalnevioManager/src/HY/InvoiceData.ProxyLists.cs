/*
 * Fills the proxy version's to-do tables and its certification-summary table from RZSF send
 * records joined to ZHXX account rows. The three to-do lists differ only in the columns, the time
 * column and the condition they pass to LoadProxyToDoList. That method limits rows to one group
 * through ZHZ_CY unless all groups are asked for. It loads into a clone, numbers the rows, and
 * then merges them into the bound table. ProxyRZQKQD instead filters accounts by group, by
 * operator grant, and by whether they have DKL invoices of the given statuses sent in a given
 * month.
 */
using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// 代理版的清单：待办清单（UserControlToDoList1/2）和认证情况清单（FormProxyRZQKQD）。
    /// 帐户组的帐户取自 ZHZ_CY，帐户的纳税人信息取自 ZHXX，批次取自发送记录 RZSF
    /// </summary>
    public partial class InvoiceData
    {
        /// <summary>
        /// 收到回执未打印：组 zbh 的帐户在 begin 到 end 之间收到、认证清单尚未打印（UpdateDYQD 置
        /// FLD1 'Y'）的认证回执，每个批次一行
        /// </summary>
        public void ProxySDHZWDY(DataSet dataSet, string tableName, string zbh, DateTime begin, DateTime end)
        {
            // Needs a receipt number, an HZ_LX other than '1', and an FLD1 other than 'Y'. In SQL
            // a null HZ_LX fails the <> test, so such rows are left out; a null FLD1 is let in by
            // the explicit IS NULL.
            LoadProxyToDoList(dataSet, tableName, "A.FS_SJ, A.FS_FS", "HZ_SDSJ",
                "A.HZHM IS NOT NULL AND A.HZ_LX<>'1' AND (A.FLD1 IS NULL OR A.FLD1<>'Y')", zbh, begin, end);
        }

        /// <summary>
        /// 认证不符：组 zbh 的帐户在 begin 到 end 之间收到的、有不符发票的回执，每个批次一行（SJ 发送
        /// 时间，CT 不符份数）
        /// </summary>
        public void ProxyRZBF(DataSet dataSet, string tableName, string zbh, DateTime begin, DateTime end)
        {
            // HZ_BFFS>0 leaves out both null and zero mismatch counts.
            LoadProxyToDoList(dataSet, tableName, "A.FS_SJ AS SJ, A.HZ_BFFS AS CT", "HZ_SDSJ", "A.HZ_BFFS>0", zbh, begin, end);
        }

        /// <summary>
        /// 未收到回执：组 zbh 的帐户在 begin 到 end 之间发送、还没有回执的批次
        /// </summary>
        public void ProxyWSDHZ(DataSet dataSet, string tableName, string zbh, DateTime begin, DateTime end)
        {
            // Filtered on send time FS_SJ, while the two receipt lists above filter on HZ_SDSJ.
            LoadProxyToDoList(dataSet, tableName, "A.FS_SJ, A.FS_FS", "FS_SJ", "A.HZHM IS NULL", zbh, begin, end);
        }

        /// <summary>
        /// Refills the to-do table with the RZSF rows of group zbh (of every group for
        /// DataTableGroup.AllGroupName) whose time column lies in [begin, end] and that meet
        /// condition, numbering them XH 1, 2, ... (DONE false).
        /// </summary>
        private void LoadProxyToDoList(DataSet dataSet, string tableName, string columns, string timeColumn,
            string condition, string zbh, DateTime begin, DateTime end)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Comparing with DataTableGroup.AllGroupName drops both the group subquery and its ZBH
            // parameter.
            bool allGroups = zbh == DataTableGroup.AllGroupName;
            string sql = "SELECT B.NSRNM, B.NSRSBH, B.NSRMC, " + columns + " FROM RZSF A, ZHXX B WHERE A.ZHH=B.ZH"
                + (allGroups ? "" : " AND B.ZH IN (SELECT ZH FROM ZHZ_CY WHERE ZBH=" + db.ParameterToken + "ZBH)")
                + " AND A." + timeColumn + ">=" + db.ParameterToken + "QSSJ AND A." + timeColumn + "<=" + db.ParameterToken + "ZZSJ"
                + " AND " + condition + " ORDER BY A." + timeColumn;
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql);
            if (!allGroups)
                command.AddInParameter(db.ParameterToken + "ZBH", DbType.String, zbh);
            command.AddInParameter(db.ParameterToken + "QSSJ", DbType.DateTime, begin);
            command.AddInParameter(db.ParameterToken + "ZZSJ", DbType.DateTime, end);
            // 先载入副本并编号：所绑定的表格一得到新行就画它，那时行里要已有 XH 和 DONE
            DataTable table = dataSet.Tables[tableName];
            DataSet loaded = new DataSet();
            // Clone copies the target table's columns but none of its rows, so the load fills a
            // detached copy.
            loaded.Tables.Add(table.Clone());
            db.LoadDataSet(command, loaded, tableName);
            DataTable rows = loaded.Tables[tableName];
            for (int i = 0; i < rows.Rows.Count; i++)
            {
                // Numbering follows query order, starting at 1: three rows get XH 1, 2 and 3. DONE
                // is set only when the table has that column.
                rows.Rows[i]["XH"] = i + 1;
                if (rows.Columns.Contains("DONE"))
                    rows.Rows[i]["DONE"] = false;
            }
            // Clear, Merge, then AcceptChanges leaves the merged rows Unchanged, so they do not
            // count as pending inserts.
            table.Clear();
            table.Merge(rows);
            table.AcceptChanges();
        }

        /// <summary>
        /// 认证情况清单：组 zbh 中授权给操作员 czy 的帐户，按发送月份 yf 里发票的认证状态 rzzt 分：
        /// 清单类型 qdlx 1（未认证户）列出当月没有这些状态的发票的帐户，其他类型列出有的帐户
        /// </summary>
        public void ProxyRZQKQD(DataSet dataSet, string tableName, string zbh, string czy, string[] rzzt, DateTime yf, int qdlx)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            string[] markers = new string[rzzt.Length];
            for (int i = 0; i < markers.Length; i++)
                markers[i] = db.ParameterToken + "RZZT" + i;
            string sql = "SELECT NSRNM, NSRSBH, NSRMC FROM ZHXX WHERE ZH IN (SELECT ZH FROM ZHZ_CY WHERE ZBH=" + db.ParameterToken + "ZBH)"
                + " AND ZH IN (SELECT ZH FROM CZY_SQ WHERE BH=" + db.ParameterToken + "BH)"
                + " AND ZH " + (qdlx == 1 ? "NOT IN" : "IN") + " (SELECT ZHH FROM DKL WHERE RZZT IN (" + String.Join(", ", markers) + ")"
                + " AND FSSJ>=" + db.ParameterToken + "YFC AND FSSJ<" + db.ParameterToken + "YFZ) ORDER BY ZH";
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql);
            command.AddInParameter(db.ParameterToken + "ZBH", DbType.String, zbh);
            command.AddInParameter(db.ParameterToken + "BH", DbType.String, czy);
            for (int i = 0; i < markers.Length; i++)
                command.AddInParameter(markers[i], DbType.String, rzzt[i]);
            // The month range runs from the first day of yf's month up to, but not including, the
            // first day of the next month.
            DateTime month = new DateTime(yf.Year, yf.Month, 1);
            command.AddInParameter(db.ParameterToken + "YFC", DbType.DateTime, month);
            command.AddInParameter(db.ParameterToken + "YFZ", DbType.DateTime, month.AddMonths(1));
            // Cleared first so the list shows only this query's accounts.
            dataSet.Tables[tableName].Clear();
            db.LoadDataSet(command, dataSet, tableName);
        }
    }
}
