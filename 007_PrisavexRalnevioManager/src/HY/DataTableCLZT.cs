/*
 * Defines an in-memory table named CLZT with twelve columns, all built in the constructor: each
 * DataColumn is created, named, typed where it is not text, and then added in one AddRange call.
 * Three columns hold DateTime, one int and two decimal, and the other six keep the default string
 * type. Only CLZT and ZTCSSJ have public name constants, so callers reaching any other column must
 * use the literal names set here.
 */
using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    public class DataTableCLZT: DataTable
    {
        /// <summary>
        /// This is equal to the literal passed to the base constructor, so both name the same
        /// table.
        /// </summary>
        public const string TableNameString = "CLZT";
        public const string ColumnCLZT = "CLZT";
        public const string ColumnZTCSSJ = "ZTCSSJ";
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

        public DataTableCLZT()
            : base("CLZT")
        {
            this.dataColumnFSPC = new DataColumn();
            this.dataColumnFSSJ = new DataColumn();
            this.dataColumnCLZT = new DataColumn();
            this.dataColumnZTCSSJ = new DataColumn();
            this.dataColumnFS = new DataColumn();
            this.dataColumnJE = new DataColumn();
            this.dataColumnSE = new DataColumn();
            this.dataColumnFSRQ = new DataColumn();
            this.dataColumnHZHM = new DataColumn();
            this.dataColumnHZLX = new DataColumn();
            this.dataColumnRZXH = new DataColumn();
            this.dataColumnHZYCLXMC = new DataColumn();
            // Several column names differ from their field names by an underscore or a suffix. For
            // example, the field dataColumnJE is named FS_JEHJ, so lookups by name must use these
            // strings.
            this.dataColumnRZXH.ColumnName = "RZXH";
            this.dataColumnFSPC.ColumnName = "FSPC";
            this.dataColumnFSRQ.ColumnName = "FS_RQ";
            this.dataColumnHZHM.ColumnName = "HZHM";
            this.dataColumnHZLX.ColumnName = "HZ_LX";
            this.dataColumnHZYCLXMC.ColumnName = "HZ_YCLXMC";
            this.dataColumnFSSJ.ColumnName = "FS_SJ";
            this.dataColumnCLZT.ColumnName = "CLZT";
            this.dataColumnZTCSSJ.ColumnName = ColumnZTCSSJ;
            this.dataColumnFS.ColumnName = "FS_FS";
            this.dataColumnJE.ColumnName = "FS_JEHJ";
            this.dataColumnSE.ColumnName = "FS_SEHJ";
            // Types are set before the columns are added and before any rows exist, because
            // DataColumn allows a type change only while the column holds no data.
            this.dataColumnFSRQ.DataType = typeof(System.DateTime);
            this.dataColumnFSSJ.DataType = typeof(System.DateTime);
            this.dataColumnZTCSSJ.DataType = typeof(System.DateTime);
            this.dataColumnFS.DataType = typeof(int);
            this.dataColumnJE.DataType = typeof(decimal);
            this.dataColumnSE.DataType = typeof(decimal);
            // The array order, not the creation order, sets the ordinals: ZTCSSJ lands last at
            // index 11, after FS_SEHJ at index 10.
            this.Columns.AddRange(new DataColumn[] {
                        this.dataColumnFSPC,
                        this.dataColumnRZXH,
                        this.dataColumnFSRQ,
                        this.dataColumnHZHM,
                        this.dataColumnHZLX,
                        this.dataColumnHZYCLXMC,
                        this.dataColumnFSSJ,
                        this.dataColumnCLZT,
                        this.dataColumnFS,
                        this.dataColumnJE,
                        this.dataColumnSE,
                        this.dataColumnZTCSSJ});
        }
    }
}
