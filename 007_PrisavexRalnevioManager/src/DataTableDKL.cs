using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 底账表 "DKL": one row per invoice of an account, with its certification status RZZT.
    /// Columns not listed here come in with "SELECT *". ZHH, FPDM and FPHM are the key, so that
    /// loading an account's rows again refreshes them instead of adding them twice.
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
                "RZJG", "RZXH", "FSPC", "HZHM", "XGBZ", "CWDM", "CWXX", "CZYBH", "FPZLDM" };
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
            this.PrimaryKey = new DataColumn[] { this.Columns["ZHH"], this.Columns["FPDM"], this.Columns["FPHM"] };

            // 台帐表格显示用的列
            this.Columns.Add("RZZTMC", typeof(string), "IIF(ISNULL(RZZT, '')='00', '未发送', IIF(ISNULL(RZZT, '')='01', '已发送未收到回执', "
                + "IIF(ISNULL(RZZT, '')='10', '认证通过', IIF(ISNULL(RZZT, '')='11', '认证未通过', IIF(ISNULL(RZZT, '')='12', '两次认证未通过', "
                + "IIF(ISNULL(RZZT, '')='13', '纳税人未授权', IIF(ISNULL(RZZT, '')='14', '认证时间超过180天', IIF(ISNULL(RZZT, '')='30', '处理异常', '其它'))))))))");
            this.Columns.Add("XGBZMC", typeof(string), "IIF(ISNULL(XGBZ, '')='Y', '已修改', '未修改')");
            // 认证相符的发票显示返回的税额
            this.Columns.Add("DisplayJE", typeof(decimal), "JE");
            this.Columns.Add("DisplaySE", typeof(decimal), "IIF(ISNULL(RZJG, '') IN ('1', '2', '5', '-2', '-3', '-5'), FHSE, SE)");
            this.Columns.Add("FPZLMC", typeof(string), "IIF(ISNULL(FPZLDM, '')='08', '货物运输业增值税专用发票', IIF(ISNULL(FPZLDM, '')='09', '货物运输业增值税专用发票(代开)', "
                + "IIF(ISNULL(FPZLDM, '')='01', '公路、内河货物运输业统一发票', IIF(ISNULL(FPZLDM, '')='02', '公路、内河货物运输业统一发票(代开)', "
                + "IIF(ISNULL(FPZLDM, '')='04', '机动车销售统一发票', '')))))");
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
