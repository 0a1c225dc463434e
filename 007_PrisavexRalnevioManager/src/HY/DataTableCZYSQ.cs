/*
 * Defines a two-column table named CZY_SQ with string columns BH and ZH, named through the public
 * constants and added in that order, so BH is at index 0. Its BH name matches the BH column of the
 * CZY table.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    public class DataTableCZYSQ : DataTable
    {
        #region 类成员变量定义

        public const string TableNameString = "CZY_SQ";
        public const string ColumnBH = "BH";
        public const string ColumnZH = "ZH";
        private DataColumn dataColumnBH;
        private DataColumn dataColumnZH;

        #endregion		

        public DataTableCZYSQ()
            : base(TableNameString)
        {
            this.dataColumnBH = new DataColumn();
            this.dataColumnZH = new DataColumn();

            this.dataColumnBH.ColumnName = ColumnBH;
            this.dataColumnZH.ColumnName = ColumnZH;

            this.Columns.AddRange(new DataColumn[] { this.dataColumnBH,
            this.dataColumnZH});
        }
    }
}
