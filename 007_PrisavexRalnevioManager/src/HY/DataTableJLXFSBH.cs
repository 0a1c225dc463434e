/*
 * Defines a plain DataTable named "JL_XFSBH" with six columns and no helper methods. ZHH, NSRSBH,
 * MW1 and MW2 keep the default string type, FSFS holds ints and ZJFSRQ holds DateTime values. No
 * column has a default value or key, so unset cells stay DBNull.
 */
using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// Used like any DataTable; column names should be taken from the constants so they match the
    /// names set in the constructor.
    /// </summary>
    public class DataTableJLXFSBH:DataTable
    {
        public const string TableNameString = "JL_XFSBH";

        public const string ColumnZHH = "ZHH";
        public const string ColumnNSRSBH = "NSRSBH";
        public const string ColumnMW1 = "MW1";
        public const string ColumnMW2 = "MW2";
        public const string ColumnFSFS = "FSFS";
        public const string ColumnZJFSRQ = "ZJFSRQ";

        private DataColumn dataColumnZHH;
        private DataColumn dataColumnNSRSBH;
        private DataColumn dataColumnMW1;
        private DataColumn dataColumnMW2;
        private DataColumn dataColumnFSFS;
        private DataColumn dataColumnZJFSRQ; 

        public DataTableJLXFSBH()
        {
            //set table name
            this.TableName = TableNameString;

            //create columns
            this.dataColumnZHH = new DataColumn();
            this.dataColumnNSRSBH = new DataColumn();
            this.dataColumnMW1 = new DataColumn();
            this.dataColumnMW2 = new DataColumn();
            this.dataColumnFSFS = new DataColumn();
            this.dataColumnZJFSRQ = new DataColumn();

            //set properties
            this.dataColumnZHH.ColumnName = ColumnZHH;
            this.dataColumnNSRSBH.ColumnName = ColumnNSRSBH;
            this.dataColumnMW1.ColumnName = ColumnMW1;
            this.dataColumnMW2.ColumnName = ColumnMW2;
            this.dataColumnFSFS.ColumnName = ColumnFSFS;
            this.dataColumnZJFSRQ.ColumnName = ColumnZJFSRQ;

            // Typing these columns makes the table convert or reject assigned values; a
            // non-numeric string in FSFS or a text that cannot be read as a date in ZJFSRQ throws
            // an ArgumentException.
            this.dataColumnFSFS.DataType = typeof(int);
            this.dataColumnZJFSRQ.DataType = typeof(DateTime);

            //add columns
            this.Columns.AddRange(new DataColumn[]
            {
                this.dataColumnZHH,
                this.dataColumnNSRSBH,
                this.dataColumnMW1,
                this.dataColumnMW2,
                this.dataColumnFSFS,
                this.dataColumnZJFSRQ
            });
        }
    }
}
