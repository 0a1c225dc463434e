using System;
using System.Data;

namespace Prisavex.Ralnevio.Proxy
{
    /// <summary>
    /// 代理版的待办清单和认证情况清单的数据：SDHZWDY（收到回执未打印）、RZBF（认证不符）、
    /// WSDHZ（未收到回执）各行是帐户的一个发送批次，RZQKQD（认证情况清单）各行是一个帐户。
    /// InvoiceData 的 Proxy* 查询填写它们
    /// </summary>
    public class DatasetProxy : DataSet
    {
        public DatasetProxy()
        {
            AddTable("SDHZWDY", "FS_SJ", "FS_FS", "DONE");
            AddTable("RZBF", "SJ", "CT");
            AddTable("WSDHZ", "FS_SJ", "FS_FS");
            Tables.Add("RZQKQD").Columns.AddRange(new DataColumn[] {
                new DataColumn("NSRNM"), new DataColumn("NSRSBH"), new DataColumn("NSRMC") });
        }

        /// <summary>
        /// 收到回执未打印的批次；DONE 是列表上已处理（双击过）的标记
        /// </summary>
        public DataTable SDHZWDY
        {
            get { return Tables["SDHZWDY"]; }
        }

        /// <summary>
        /// A to-do table: 序号 XH, the account's NSRNM, NSRSBH and NSRMC, then the columns given
        /// (times DateTime, DONE bool, counts int).
        /// </summary>
        private void AddTable(string name, params string[] columns)
        {
            DataTable table = Tables.Add(name);
            table.Columns.Add("XH", typeof(int));
            table.Columns.Add("NSRNM");
            table.Columns.Add("NSRSBH");
            table.Columns.Add("NSRMC");
            foreach (string column in columns)
                table.Columns.Add(column, column.EndsWith("SJ") ? typeof(DateTime) : column == "DONE" ? typeof(bool) : typeof(int));
        }
    }
}
