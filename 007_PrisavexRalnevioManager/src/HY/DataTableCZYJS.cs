/*
 * Defines a two-column table named CZY_JS with string columns BH and JS, named through the public
 * constants and added in that order, so BH is at index 0. Its BH name matches the BH column of the
 * CZY table.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    public class DataTableCZYJS : DataTable
    {
        #region 类成员变量定义

        public const string TableNameString = "CZY_JS";
        public const string ColumnBH = "BH";
        public const string ColumnJS = "JS";
        private DataColumn dataColumnBH;
        private DataColumn dataColumnJS;

        #endregion		

        public DataTableCZYJS()
            : base(TableNameString)
        {
            this.dataColumnBH = new DataColumn();
            this.dataColumnJS = new DataColumn();

            this.dataColumnBH.ColumnName = ColumnBH;
            this.dataColumnJS.ColumnName = ColumnJS;

            this.Columns.AddRange(new DataColumn[] { this.dataColumnBH,
            this.dataColumnJS});
        }
    }
}
