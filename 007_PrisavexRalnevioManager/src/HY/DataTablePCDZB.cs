/*
 * Defines a plain DataTable named "PCDZB" with five columns (ZHH, LFSPC, RFSPC, DTRQ, ZT), all of
 * the default string type. It has no defaults, keys or helper methods, so callers fill and read
 * rows using the name constants, and unset cells stay DBNull.
 */
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    public class DataTablePCDZB:DataTable
    {
        public const string TableNameString = "PCDZB";

        public const string ColumnZHH = "ZHH";
        public const string ColumnLFSPC = "LFSPC";
        public const string ColumnRFSPC = "RFSPC";
        public const string ColumnDTRQ = "DTRQ";
        public const string ColumnZT = "ZT";

        private DataColumn dataColumnZHH;
        private DataColumn dataColumnLFSPC;
        private DataColumn dataColumnRFSPC;
        private DataColumn dataColumnDTRQ;
        private DataColumn dataColumnZT;

        /// <summary>
        /// DTRQ is given no date type here, so any value stored in it is kept as a string.
        /// </summary>
        public DataTablePCDZB()
        {
            //set table name
            this.TableName = TableNameString;

            //create columns
            this.dataColumnZHH = new DataColumn();
            this.dataColumnLFSPC = new DataColumn();
            this.dataColumnRFSPC = new DataColumn();
            this.dataColumnDTRQ = new DataColumn();
            this.dataColumnZT = new DataColumn();

            //set properties
            this.dataColumnZHH.ColumnName = ColumnZHH;
            this.dataColumnLFSPC.ColumnName = ColumnLFSPC;
            this.dataColumnRFSPC.ColumnName = ColumnRFSPC;
            this.dataColumnDTRQ.ColumnName = ColumnDTRQ;
            this.dataColumnZT.ColumnName = ColumnZT;

            //add columns
            this.Columns.AddRange(new DataColumn[]
            {
                this.dataColumnZHH,
                this.dataColumnLFSPC,
                this.dataColumnRFSPC,
                this.dataColumnDTRQ,
                this.dataColumnZT
            });
        }
    }
}
