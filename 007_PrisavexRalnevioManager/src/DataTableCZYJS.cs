using System.Data;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Manager
{
    ///<summary>
    ///Represents the strongly named DataTableCZY_JS class.
    ///</summary>
    public class DataTableCZYJS : DataTable
    {
        /// <summary>
        /// DataTable name
        /// </summary>
        public const string TableNameString = "CZY_JS";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnBH = "BH";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnJS = "JS";

        private DataColumn dataColumnBH;

        private DataColumn dataColumnJS;

        ///<summary>
        ///Represents the strongly named DataTableCZY_JS class.
        ///</summary>
        public DataTableCZYJS()
        {
            // The table name is "CZY_JS" from the constant, with an underscore the class name
            // lacks; lookups in a DataSet must use this string.
            base.TableName = DataTableCZYJS.TableNameString;
            dataColumnBH = new DataColumn();
            dataColumnJS = new DataColumn();

            // Both columns are untyped strings, and no key or uniqueness is set, so the same BH
            // and JS pair can be added more than once.
            dataColumnBH.ColumnName = ColumnBH;
            dataColumnJS.ColumnName = ColumnJS;

            this.Columns.AddRange(new DataColumn[] {
                    dataColumnBH,
                    dataColumnJS});
        }
    }
}
