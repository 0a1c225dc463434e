/*
 * Defines a four-column table named CZY whose column names all come from the public constants, so
 * callers can address columns without repeating strings. No DataType is set, so every column holds
 * strings.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// 代表操作员表结构和数据
    /// 本类需手工维护
    /// </summary>
    public class DataTableCZY : DataTable
    {
        #region 类成员变量定义

        public const string TableNameString = "CZY";
        public const string ColumnBH = "BH";
        public const string ColumnXM = "XM";
        public const string ColumnMM = "MM";
        public const string ColumnYHLX = "YHLX";
        private DataColumn dataColumnBH;
        private DataColumn dataColumnXM;
        private DataColumn dataColumnMM;
        private DataColumn dataColumnYHLX;

        #endregion		

        public DataTableCZY()
            : base(TableNameString)
        {
            this.dataColumnBH = new DataColumn();
            this.dataColumnXM = new DataColumn();
            this.dataColumnMM = new DataColumn();
            this.dataColumnYHLX = new DataColumn();

            this.dataColumnBH.ColumnName = ColumnBH;
            this.dataColumnXM.ColumnName = ColumnXM;
            this.dataColumnMM.ColumnName = ColumnMM;
            this.dataColumnYHLX.ColumnName = ColumnYHLX;
            // Rows from NewRow start with the string "1" in YHLX unless a caller assigns another
            // value, while the other three columns start as DBNull.
            this.dataColumnYHLX.DefaultValue = "1";

            this.Columns.AddRange(new DataColumn[] { this.dataColumnBH,
            this.dataColumnXM,
            this.dataColumnMM,
            this.dataColumnYHLX});
        }
    }
}
