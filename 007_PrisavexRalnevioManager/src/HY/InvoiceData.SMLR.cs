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
            dataSet.Tables.Add(dkl);
            DataRow row = dkl.NewRow();
            foreach (DataColumn column in dkl.Columns)
                if (smlrRow.Table.Columns.Contains(column.ColumnName))
                    row[column] = smlrRow[column.ColumnName];
            row["RZZT"] = "00";
            row["LRSJ"] = hyManager.ServerTime;
            row["SMPC"] = hyManager.ServerDate.ToString("yyyyMMdd");
            row["CZYBH"] = hyManager.CZH;
            dkl.Rows.Add(row);
            InsertDKL(row["ZHH"] as string, dataSet);
            // 台帐的尚未发送页和查询页重新加载
            hyManager.TZWFSDataValid = false;
            hyManager.TZCXDataValid = false;
        }

        #endregion
    }
}
