/*
 * Defines a two-column string DataTable named ZHZ_CY with no helpers of its own; ColumnBH names
 * the column ZBH, so code must use the constant rather than a literal "BH".
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
	public class DataTableZHZCY : DataTable
	{
        public const string TableNameString = "ZHZ_CY";
        public const string ColumnBH = "ZBH";
        public const string ColumnZH = "ZH";

        private DataColumn dataColumnBH;
        private DataColumn dataColumnZH;

		public DataTableZHZCY()
		{
            this.TableName = TableNameString;

			dataColumnBH = new DataColumn();
			dataColumnZH = new DataColumn();

			dataColumnBH.ColumnName = ColumnBH;
			dataColumnZH.ColumnName = ColumnZH;

            this.Columns.AddRange(new DataColumn[]{
                                                      dataColumnBH,
                                                      dataColumnZH
                                                  });

            // Both columns together form the key, so one ZBH may pair with many ZH values, but
            // each pair may appear only once.
            this.PrimaryKey = new DataColumn[]{dataColumnBH, dataColumnZH};

        }

	}
}
