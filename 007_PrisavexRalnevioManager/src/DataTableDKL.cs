using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 底账表 "DKL": one row per invoice of an account, with its certification status RZZT.
    /// Columns not listed here come in with "SELECT *".
    /// </summary>
    public class DataTableDKL : DataTable
    {
        public const string TableNameString = "DKL";

        /// <summary>
        /// Raised by TriggerDKLChangedEvent after the table's rows were written to the database.
        /// </summary>
        public event EventHandler DKLChanged;

        public DataTableDKL()
        {
            this.TableName = TableNameString;
            string[] stringColumns = new string[] {
                "ZHH", "FPDM", "FPHM", "XFSBH", "GFSBH", "MW", "SY", "TPWJM", "SMPC", "RZZT",
                "RZJG", "RZXH", "FSPC", "HZHM", "XGBZ", "CWDM", "CWXX", "CZYBH" };
            foreach (string name in stringColumns)
                this.Columns.Add(name, typeof(string));
            this.Columns.Add("KPRQ", typeof(DateTime));
            this.Columns.Add("LRSJ", typeof(DateTime));
            this.Columns.Add("FSSJ", typeof(DateTime));
            this.Columns.Add("RZRQ", typeof(DateTime));
            this.Columns.Add("JE", typeof(decimal));
            this.Columns.Add("SE", typeof(decimal));
            this.Columns.Add("FHJE", typeof(decimal));
            this.Columns.Add("FHSE", typeof(decimal));
        }

        /// <summary>
        /// 修改标志：只有 "Y" 表示发票已修改
        /// </summary>
        public bool GetXGBZ(string xgbz)
        {
            return xgbz == "Y";
        }

        public void TriggerDKLChangedEvent()
        {
            if (DKLChanged != null)
                DKLChanged(this, EventArgs.Empty);
        }
    }
}
