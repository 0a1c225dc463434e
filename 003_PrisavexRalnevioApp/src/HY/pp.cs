/*
 * Counts one month's rows of the DataTableDKL table held by the shared Manager, selected by status
 * codes. It also declares plain string holders for XML data. Every count builds a DataTable filter
 * expression that ends with the month filter from StaticLib, runs Select, and returns the number
 * of rows that match. Head and Row only hold text. Data maps its array to repeated row elements.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors;


using Prisavex.Ralnevio.Validation;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Util;


namespace Prisavex.Ralnevio.App.HY
{
    public class InvoiceCount
    {
        public InvoiceCount()
        { }
        /// <summary>
        /// Fetches the Manager instance on every access rather than caching it.
        /// </summary>
        private Prisavex.Ralnevio.Manager.Manager manager
        {
            get
            {
                return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
            }
        }
        public int UnSend_Count(DateTime lrsj)
        {
            string filter = "RZZT='00' AND " + StaticLib.GetMonthFilterString("LRSJ", lrsj);
            // Select returns an array of matching rows, so a month with no match gives 0.
            return manager.DataSetManager.DataTableDKL.Select(filter).Length;
        }
        public int WSHZ_Count(DateTime lrsj)
        {
            string filter = "RZZT='01' AND " + StaticLib.GetMonthFilterString("LRSJ", lrsj);
            return manager.DataSetManager.DataTableDKL.Select(filter).Length;
        }
        public int RZTG_Count(DateTime lrsj)
        {
            // The parentheses are needed because AND binds tighter than OR in DataTable
            // expressions. Without them the filter would read RZJG='00' OR (RZJG='01' AND ...) and
            // count every '00' row from any month.
            string filter = "(RZJG='00'or RZJG='01') AND RZZT='01' AND " + StaticLib.GetMonthFilterString("LRSJ", lrsj);
            return manager.DataSetManager.DataTableDKL.Select(filter).Length;
        }
        public int LR_Count(DateTime lrsj)
        {
            // Only the month filter applies here, so this is the count of all rows for that month.
            // Every other count is a subset of it.
            string filter = StaticLib.GetMonthFilterString("LRSJ", lrsj);
            return manager.DataSetManager.DataTableDKL.Select(filter).Length;
        }
        public int RZBF_Count(DateTime lrsj)
        {
            // As in RZTG_Count, the parentheses keep both RZZT values tied to RZJG='02' and to the
            // month.
            string filter = "RZJG='02' AND (RZZT='11' or RZZT='12') AND " + StaticLib.GetMonthFilterString("LRSJ", lrsj);
            return manager.DataSetManager.DataTableDKL.Select(filter).Length;

        }

        
    }  
    /// <summary>
    /// 发票信息
    /// </summary>
    public class Head
    {  
        /// <summary>
        /// Every field is a string, so no value is parsed or checked on load.
        /// </summary>
        public string code;//发票种类代码
        public string title;//标题
        public string nsr;//购方纳税人识别号
        public string qymc;//企业名称 购方名称
        public string yf;//月份
        public string scrq;//生成日期
        public string rows;//行数
    }
    public class Row
    {
        public string dm;
        public string hm;
        public string gf;
        public string xf;
        public string kr;
        public string je;
        public string se;
        public string mw;
        public string sy;
        public string jg;
        public string rq;
    }
    public class Data
    {
        /// <summary>
        /// Each array item is written as its own row element directly inside Data, with no wrapping
        /// element around the list.
        /// </summary>
        [XmlElement("row")]
        public Row[] ItemArr;
    }
  
   
}
