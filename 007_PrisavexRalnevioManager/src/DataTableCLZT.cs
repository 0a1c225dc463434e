/*
 * Builds a fixed-schema DataTable named "CLZT" whose twelve columns are created, named, typed and
 * added in the constructor, so an empty instance is ready to be filled or bound. Only the CLZT and
 * ZTCSSJ column names are public constants; the other names are literals inside the constructor,
 * and several differ from their field names, such as FS_RQ for dataColumnFSRQ. Columns given no
 * type keep the DataColumn default of string.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Manager
{
    ///<summary>
    ///Represents the strongly named DataTableCLZT class.
    ///</summary>
    public class DataTableCLZT : DataTable
    {
        /// <summary>
        /// DataTable name
        /// </summary>
        public const string TableNameString = "CLZT";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnCLZT = "CLZT";

        /// <summary>
        /// DataColumn name
        /// </summary>
        public const string ColumnZTCSSJ = "ZTCSSJ";

        /// <summary>
        /// The column handles are private and are read only by the constructor, so callers find
        /// columns by name through Columns.
        /// </summary>
        private DataColumn dataColumnFSPC;

        private DataColumn dataColumnRZXH;

        private DataColumn dataColumnFSRQ;

        private DataColumn dataColumnHZHM;

        private DataColumn dataColumnHZLX;

        private DataColumn dataColumnHZYCLXMC;

        private DataColumn dataColumnFSSJ;

        private DataColumn dataColumnCLZT;

        private DataColumn dataColumnZTCSSJ;

        private DataColumn dataColumnFS;

        private DataColumn dataColumnJE;

        private DataColumn dataColumnSE;

        ///<summary>
        ///Represents the strongly named DataTableCLZT class.
        ///</summary>
        public DataTableCLZT()
        {
            // This literal equals TableNameString; keep the two the same if either changes.
            base.TableName = "CLZT";
            dataColumnFSPC = new DataColumn();
            dataColumnFSSJ = new DataColumn();
            dataColumnCLZT = new DataColumn();
            dataColumnZTCSSJ = new DataColumn();
            dataColumnFS = new DataColumn();
            dataColumnJE = new DataColumn();
            dataColumnSE = new DataColumn();
            dataColumnFSRQ = new DataColumn();
            dataColumnHZHM = new DataColumn();
            dataColumnHZLX = new DataColumn();
            dataColumnRZXH = new DataColumn();
            dataColumnHZYCLXMC = new DataColumn();
            dataColumnRZXH.ColumnName = "RZXH";
            dataColumnFSPC.ColumnName = "FSPC";
            dataColumnFSRQ.ColumnName = "FS_RQ";
            dataColumnHZHM.ColumnName = "HZHM";
            dataColumnHZLX.ColumnName = "HZ_LX";
            dataColumnHZYCLXMC.ColumnName = "HZ_YCLXMC";
            dataColumnFSSJ.ColumnName = "FS_SJ";
            dataColumnCLZT.ColumnName = "CLZT";
            // Only this name comes from a constant; CLZT above uses a literal equal to ColumnCLZT.
            dataColumnZTCSSJ.ColumnName = ColumnZTCSSJ;
            dataColumnFS.ColumnName = "FS_FS";
            dataColumnJE.ColumnName = "FS_JEHJ";
            dataColumnSE.ColumnName = "FS_SEHJ";

            // Types are set before the columns join the table, because a DataColumn's type cannot
            // be changed once it holds data.
            dataColumnFSRQ.DataType = typeof(DateTime);
            dataColumnFSSJ.DataType = typeof(DateTime);
            dataColumnZTCSSJ.DataType = typeof(DateTime);
            dataColumnFS.DataType = typeof(int);
            dataColumnJE.DataType = typeof(decimal);
            dataColumnSE.DataType = typeof(decimal);

            // Ordinals follow this array, not creation order: FSPC is column 0, CLZT is column 7,
            // and ZTCSSJ, added last, is column 11.
            this.Columns.AddRange(new DataColumn[] {
                    dataColumnFSPC,
                    dataColumnRZXH,
                    dataColumnFSRQ,
                    dataColumnHZHM,
                    dataColumnHZLX,
                    dataColumnHZYCLXMC,
                    dataColumnFSSJ,
                    dataColumnCLZT,
                    dataColumnFS,
                    dataColumnJE,
                    dataColumnSE,
                    dataColumnZTCSSJ});
        }
    }
}
