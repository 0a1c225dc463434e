/*
 * Defines the in-memory ZHXX account table. All of its columns are strings, and ZH is the primary
 * key, which GetAccountRow looks rows up by.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 帐户表 "ZHXX": ZH is the account (电子申报帐号), NSRSBH the taxpayer number.
    /// </summary>
    public class DataTableAccount : DataTable
    {
        public const string TableNameString = "ZHXX";
        public const string ColumnZH = "ZH";
        public const string ColumnZHMC = "ZHMC";
        public const string ColumnNSRSBH = "NSRSBH";
        public const string ColumnNSRMC = "NSRMC";
        public const string ColumnSWJGDM = "SWJGDM";
        public const string ColumnFWSDM = "FWSDM";
        public const string ColumnMMBHBZ = "MMBHBZ";
        public const string ColumnSYMM = "SYMM";

        public DataTableAccount()
        {
            this.TableName = TableNameString;
            foreach (string name in new string[] { ColumnZH, ColumnZHMC, ColumnNSRSBH, ColumnNSRMC, ColumnSWJGDM, ColumnFWSDM, ColumnMMBHBZ, ColumnSYMM })
                this.Columns.Add(name, typeof(string));
            // Rows.Find needs this primary key. Adding a duplicate ZH now throws.
            this.PrimaryKey = new DataColumn[] { this.Columns[ColumnZH] };
        }

        /// <summary>
        /// The row of account zh, or null.
        /// </summary>
        public DataRow GetAccountRow(string zh)
        {
            // Find returns null when no row has this ZH.
            return this.Rows.Find(zh);
        }
    }
}
