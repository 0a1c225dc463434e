using System.Data;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Manager
{
    ///<summary>
    ///Represents the strongly named DataTableCZY class.
    ///</summary>
    public class DataTableCZY : DataTable
    {
        /// <summary>
        /// DataTable name
        /// </summary>
        public const string TableNameString = "CZY";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnBH = "BH";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnXM = "XM";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnMM = "MM";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnYHLX = "YHLX";

        private DataColumn dataColumnBH;

        private DataColumn dataColumnXM;

        private DataColumn dataColumnMM;

        private DataColumn dataColumnYHLX;

        ///<summary>
        ///Represents the strongly named DataTableCZY class.
        ///</summary>
        public DataTableCZY()
        {
            // Table and column names come from the public constants so callers can build queries
            // and lookups against the same strings.
            base.TableName = DataTableCZY.TableNameString;
            dataColumnBH = new DataColumn();
            dataColumnXM = new DataColumn();
            dataColumnMM = new DataColumn();
            dataColumnYHLX = new DataColumn();

            dataColumnBH.ColumnName = ColumnBH;
            dataColumnXM.ColumnName = ColumnXM;
            dataColumnMM.ColumnName = ColumnMM;
            dataColumnYHLX.ColumnName = ColumnYHLX;
            // New rows get YHLX "1" unless set; the column is a string, so the default is the text
            // "1", not a number.
            dataColumnYHLX.DefaultValue = "1";

            this.Columns.AddRange(new DataColumn[] {
                    dataColumnBH,
                    dataColumnXM,
                    dataColumnMM,
                    dataColumnYHLX});
        }
    }
}
