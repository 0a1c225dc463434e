/*
 * Defines an in-memory DataTable named CZY_HH with thirteen columns, each named from a public
 * constant so other code can address columns without literals. The constructor creates every
 * column, applies names, then types, a default and one computed column, and finally adds them all
 * in one call; column positions come from that final array. Untyped columns, including DLSJ and
 * CZSJ, stay strings, while WFSFS and BCSMSRFS hold ints and ZXLX holds a bool.
 */
using System.Data;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Manager
{
    ///<summary>
    ///Represents the strongly named DataTableCZY_HH class.
    ///</summary>
    public class DataTableCZYHH : DataTable
    {
        /// <summary>
        /// DataTable name
        /// </summary>
        public const string TableNameString = "CZY_HH";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnCZYBH = "CZYBH";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnCZYXM = "CZYXM";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnZXLX = "ZXLX";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnZXLXMC = "ZXLXMC";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnDLSJ = "DLSJ";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnHHID = "HHID";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnZJCZDM = "ZJCZDM";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnZJCZNR = "ZJCZNR";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnCZSJ = "CZSJ";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnCZFS = "CZFS";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnBCSMSRFS = "BCSMSRFS";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnWFSFS = "WFSFS";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnDQZH = "DQZH";

        /// <summary>
        /// The column handles are private and used only while the constructor builds the schema.
        /// </summary>
        private DataColumn dataColumnCZYBH;

        private DataColumn dataColumnDLSJ;

        private DataColumn dataColumnHHID;

        private DataColumn dataColumnZJCZDM;

        private DataColumn dataColumnZJCZNR;

        private DataColumn dataColumnCZSJ;

        private DataColumn dataColumnCZFS;

        private DataColumn dataColumnCZYXM;

        /// <summary>
        /// Backs the bool ZXLX column that the computed ZXLXMC column reads.
        /// </summary>
        private DataColumn dataColumnZXLX;

        /// <summary>
        /// Computed from ZXLX, so rows cannot set this column directly.
        /// </summary>
        private DataColumn dataColumnZXLXMC;

        private DataColumn dataColumnBCSMSRFS;

        private DataColumn dataColumnWFSFS;

        private DataColumn dataColumnDQZH;

        ///<summary>
        ///Represents the strongly named DataTableCZY_HH class.
        ///</summary>
        public DataTableCZYHH()
        {
            // Named from TableNameString, so code that looks the table up by that constant finds
            // this one.
            base.TableName = DataTableCZYHH.TableNameString;
            dataColumnCZYBH = new DataColumn();
            dataColumnDLSJ = new DataColumn();
            dataColumnHHID = new DataColumn();
            dataColumnZJCZDM = new DataColumn();
            dataColumnZJCZNR = new DataColumn();
            dataColumnCZSJ = new DataColumn();
            dataColumnCZFS = new DataColumn();
            dataColumnZXLX = new DataColumn();
            dataColumnBCSMSRFS = new DataColumn();
            dataColumnWFSFS = new DataColumn();
            dataColumnCZYXM = new DataColumn();
            dataColumnZXLXMC = new DataColumn();
            dataColumnDQZH = new DataColumn();

            // Every name comes from its matching public constant, so renaming a constant renames
            // the column as well.
            dataColumnCZYBH.ColumnName = ColumnCZYBH;
            dataColumnDLSJ.ColumnName = ColumnDLSJ;
            dataColumnHHID.ColumnName = ColumnHHID;
            dataColumnZJCZDM.ColumnName = ColumnZJCZDM;
            dataColumnZJCZNR.ColumnName = ColumnZJCZNR;
            dataColumnCZSJ.ColumnName = ColumnCZSJ;
            dataColumnCZFS.ColumnName = ColumnCZFS;
            dataColumnZXLX.ColumnName = ColumnZXLX;
            dataColumnBCSMSRFS.ColumnName = ColumnBCSMSRFS;
            dataColumnWFSFS.ColumnName = ColumnWFSFS;
            dataColumnCZYXM.ColumnName = ColumnCZYXM;
            dataColumnZXLXMC.ColumnName = ColumnZXLXMC;
            dataColumnDQZH.ColumnName = ColumnDQZH;

            // Typed columns reject values that cannot convert to int or bool, and these types must
            // be set before rows hold data.
            dataColumnWFSFS.DataType = typeof(int);
            dataColumnBCSMSRFS.DataType = typeof(int);
            dataColumnZXLX.DataType = typeof(bool);
            // New rows start as true, so ZXLXMC shows '在线' until ZXLX is set to false.
            dataColumnZXLX.DefaultValue = true;
            // IIF yields '在线' when ZXLX is true and '离线' otherwise; the expression names ZXLX, so
            // renaming or removing that column breaks this one, and values cannot be written into
            // an expression column.
            dataColumnZXLXMC.Expression = "IIF(ZXLX, '在线', '离线')";

            // Ordinals follow this array: CZYBH is 0, ZXLX 7, ZXLXMC 8, and CZFS, created seventh
            // but listed last, ends at 12.
            this.Columns.AddRange(new DataColumn[] {
                    dataColumnCZYBH,
                    dataColumnDLSJ,
                    dataColumnHHID,
                    dataColumnZJCZDM,
                    dataColumnZJCZNR,
                    dataColumnCZSJ,
                    dataColumnCZYXM,
                    dataColumnZXLX,
                    dataColumnZXLXMC,
                    dataColumnBCSMSRFS,
                    dataColumnWFSFS,
                    dataColumnDQZH,
                    dataColumnCZFS});
        }
    }
}
