using System.Data;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Manager
{
    ///<summary>
    ///Represents the strongly named DataTableCZY_SQ class.
    ///</summary>
    public class DataTableCZYSQ : DataTable
    {
        /// <summary>
        /// DataTable name
        /// </summary>
        public const string TableNameString = "CZY_SQ";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnBH = "BH";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnZH = "ZH";

        private DataColumn dataColumnBH;

        private DataColumn dataColumnZH;

        ///<summary>
        ///Represents the strongly named DataTableCZY_SQ class.
        ///</summary>
        public DataTableCZYSQ()
        {
            // The table name is "CZY_SQ" from the constant, while the class is DataTableCZYSQ;
            // lookups in a DataSet must use the constant.
            base.TableName = DataTableCZYSQ.TableNameString;
            dataColumnBH = new DataColumn();
            dataColumnZH = new DataColumn();

            // BH and ZH are plain string columns with no primary key, so duplicate pairs are
            // accepted and the table does not reject them.
            dataColumnBH.ColumnName = ColumnBH;
            dataColumnZH.ColumnName = ColumnZH;

            this.Columns.AddRange(new DataColumn[] {
                    dataColumnBH,
                    dataColumnZH});
        }
    }
}
