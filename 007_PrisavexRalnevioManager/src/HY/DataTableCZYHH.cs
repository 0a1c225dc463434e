/*
 * Defines a thirteen-column table named CZY_HH whose names all come from public constants, set up
 * in one constructor pass of create, name, type and add. Two columns are int, and ZXLX is bool
 * with a default of true. ZXLXMC is a computed text column derived from ZXLX, and the remaining
 * ten columns hold strings, including DLSJ and CZSJ.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// 代表 CZY_HH 表数据和结构。
    /// </summary>
    public class DataTableCZYHH: DataTable
    {
        #region 类成员变量定义

        public const string TableNameString = "CZY_HH";
        public const string ColumnCZYBH = "CZYBH";
        public const string ColumnCZYXM = "CZYXM";
        public const string ColumnZXLX = "ZXLX";
        public const string ColumnZXLXMC = "ZXLXMC";
        public const string ColumnDLSJ = "DLSJ";
        public const string ColumnHHID = "HHID";
        public const string ColumnZJCZDM = "ZJCZDM";
        public const string ColumnZJCZNR = "ZJCZNR";
        public const string ColumnCZSJ = "CZSJ";
        public const string ColumnCZFS = "CZFS";
        public const string ColumnBCSMSRFS = "BCSMSRFS";
        public const string ColumnWFSFS = "WFSFS";
        public const string ColumnDQZH = "DQZH";
        private DataColumn dataColumnCZYBH;
        private DataColumn dataColumnDLSJ;
        private DataColumn dataColumnHHID;
        private DataColumn dataColumnZJCZDM;
        private DataColumn dataColumnZJCZNR;
        private DataColumn dataColumnCZSJ;
        private DataColumn dataColumnCZFS;
        private DataColumn dataColumnCZYXM;
        private DataColumn dataColumnZXLX;
        private DataColumn dataColumnZXLXMC;
        private DataColumn dataColumnBCSMSRFS;
        private DataColumn dataColumnWFSFS;
        private DataColumn dataColumnDQZH;

        #endregion

        public DataTableCZYHH()
            : base(TableNameString)
        {
            // Each field is a new column that this table owns once added, and a DataColumn cannot
            // belong to two tables at once.
            this.dataColumnCZYBH = new DataColumn();
            this.dataColumnDLSJ = new DataColumn();
            this.dataColumnHHID = new DataColumn();
            this.dataColumnZJCZDM = new DataColumn();
            this.dataColumnZJCZNR = new DataColumn();
            this.dataColumnCZSJ = new DataColumn();
            this.dataColumnCZFS = new DataColumn();
            this.dataColumnZXLX = new DataColumn();
            this.dataColumnBCSMSRFS = new DataColumn();
            this.dataColumnWFSFS = new DataColumn();
            this.dataColumnCZYXM = new DataColumn();
            this.dataColumnZXLXMC = new DataColumn();
            this.dataColumnDQZH = new DataColumn();

            this.dataColumnCZYBH.ColumnName = ColumnCZYBH;
            this.dataColumnDLSJ.ColumnName = ColumnDLSJ;
            this.dataColumnHHID.ColumnName = ColumnHHID;
            this.dataColumnZJCZDM.ColumnName = ColumnZJCZDM;
            this.dataColumnZJCZNR.ColumnName = ColumnZJCZNR;
            this.dataColumnCZSJ.ColumnName = ColumnCZSJ;
            this.dataColumnCZFS.ColumnName = ColumnCZFS;
            this.dataColumnZXLX.ColumnName = ColumnZXLX;
            this.dataColumnBCSMSRFS.ColumnName = ColumnBCSMSRFS;
            this.dataColumnWFSFS.ColumnName = ColumnWFSFS;
            this.dataColumnCZYXM.ColumnName = ColumnCZYXM;
            this.dataColumnZXLXMC.ColumnName = ColumnZXLXMC;
            this.dataColumnDQZH.ColumnName = ColumnDQZH;

            // These columns convert assigned values to int, so setting a row field to a value that
            // cannot convert raises an error.
            this.dataColumnWFSFS.DataType = typeof(int);
            this.dataColumnBCSMSRFS.DataType = typeof(int);

            this.dataColumnZXLX.DataType = typeof(bool);
            // New rows therefore show the first literal in ZXLXMC until ZXLX is set to false.
            this.dataColumnZXLX.DefaultValue = true;

            // An expression column is read-only and is recalculated whenever ZXLX changes, so
            // setting ZXLX to false switches ZXLXMC to the second literal.
            this.dataColumnZXLXMC.Expression = "IIF(ZXLX, '在线', '离线')";

            // ZXLX comes before ZXLXMC in the array, so the column the expression refers to
            // already exists when ZXLXMC is added. CZFS is placed last at index 12 although it was
            // created seventh, so ordinals follow this array only.
            this.Columns.AddRange(new DataColumn[] { this.dataColumnCZYBH,
            this.dataColumnDLSJ,
            this.dataColumnHHID,
            this.dataColumnZJCZDM,
            this.dataColumnZJCZNR,
            this.dataColumnCZSJ,
            this.dataColumnCZYXM,
            this.dataColumnZXLX,
            this.dataColumnZXLXMC,
            this.dataColumnBCSMSRFS,
            this.dataColumnWFSFS,
            this.dataColumnDQZH,
            this.dataColumnCZFS});
        }
    }
}
