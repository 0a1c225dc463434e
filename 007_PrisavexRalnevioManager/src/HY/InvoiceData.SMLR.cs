/*
 * Stores a scanned invoice in DKL. It copies the matching columns of the scan row into a new
 * DataTableDKL row, sets the fields that entry itself decides, passes the row to InsertDKL, and
 * marks the ledger pages stale.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    public partial class InvoiceData
    {
        #region 扫描录入

        /// <summary>
        /// 扫描录入的一张发票（UserControlSglr 的 DataRow）存入底账，认证状态为尚未发送（'00'），
        /// 扫描批次为录入的日期
        /// </summary>
        /// <param name="smlrRow">DataTableSMLR 的一行</param>
        public void InsertSMLR(DataRow smlrRow)
        {
            DataSet dataSet = new DataSet();
            DataTableDKL dkl = new DataTableDKL();
            // SL is not a DataTableDKL column, so it is added to this table before the copy.
            dkl.Columns.Add("SL", typeof(decimal));
            dataSet.Tables.Add(dkl);
            DataRow row = dkl.NewRow();
            // Only columns whose names also appear in the scan table are copied; the rest stay
            // null unless set below.
            foreach (DataColumn column in dkl.Columns)
                if (smlrRow.Table.Columns.Contains(column.ColumnName))
                    row[column] = smlrRow[column.ColumnName];
            // 扫描录入没有税率，存修改面板空着时的 0；修改标志为未修改
            row["SL"] = 0m;
            row["XGBZ"] = "N";
            row["RZZT"] = "00";
            System.DateTime lrsj = hyManager.ServerTime;
            row["LRSJ"] = lrsj;
            // 索引码：修改发票时底账按它找到这一行（UpdateDKLRow），取录入时间，到毫秒
            row["SY"] = lrsj.ToString("yyyyMMddHHmmssfff");
            row["SMPC"] = hyManager.ServerDate.ToString("yyyyMMdd");
            row["CZYBH"] = hyManager.CZH;
            dkl.Rows.Add(row);
            // ZHH is read back from the copied row, so the scan row must carry it.
            InsertDKL(row["ZHH"] as string, dataSet);
            // 台帐的尚未发送页和查询页重新加载
            hyManager.TZWFSDataValid = false;
            hyManager.TZCXDataValid = false;
        }

        #endregion
    }
}
