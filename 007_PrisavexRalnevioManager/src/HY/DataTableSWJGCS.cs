/*
 * Defines a typed DataTable with one row per SWJGDM value, holding RZJSL, RZJZSJ, CRC and a GXSJ
 * timestamp. GetSWJGRow finds a row by key. NewSWJGRow fills a new row from an FJCSCXXY object and
 * stamps GXSJ with the manager's server date.
 */
using System.Data;
using System;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// 税务机关参数
    /// </summary>
    public class DataTableSWJGCS : DataTable
    {
        public const string ColumnSWJGDM = "SWJGDM";
        public const string ColumnRZJSL = "RZJSL";
        public const string ColumnRZJZSJ = "RZJZSJ";
        public const string ColumnCRC = "CRC";

        public const string ColumnGXSJ = "GXSJ";

        public const string TableNameString = "SWJGCS";

        private DataColumn dataColumnSWJGDM;
        private DataColumn dataColumnRZJSL;
        private DataColumn dataColumnRZJZSJ;
        private DataColumn dataColumnCRC;
        private DataColumn dataColumnGXSJ;
        
        public DataTableSWJGCS()
        {
            this.TableName = TableNameString;

            dataColumnSWJGDM = new DataColumn();
            dataColumnRZJSL = new DataColumn();
            dataColumnRZJZSJ = new DataColumn();
            dataColumnCRC = new DataColumn();
            dataColumnGXSJ = new DataColumn();

            dataColumnSWJGDM.ColumnName = ColumnSWJGDM;
            dataColumnRZJSL.ColumnName = ColumnRZJSL;
            dataColumnRZJZSJ.ColumnName = ColumnRZJZSJ;
            dataColumnCRC.ColumnName = ColumnCRC;
            dataColumnGXSJ.ColumnName = ColumnGXSJ;

            // SWJGDM, RZJZSJ and CRC get no DataType and so hold strings; RZJZSJ takes its default
            // only when a row is created without a value for it.
            dataColumnGXSJ.DataType = typeof(DateTime);
            dataColumnRZJSL.DataType = typeof(int);
            dataColumnRZJZSJ.DefaultValue = "233001";


            this.Columns.AddRange(new DataColumn[]{
                                                      dataColumnSWJGDM,
                                                      dataColumnRZJSL,
                                                      dataColumnRZJZSJ,
                                                      dataColumnCRC,
                                                      dataColumnGXSJ
                                                  });
            // SWJGDM alone is the key, so each value may appear only once and may not be null.
            this.PrimaryKey = new DataColumn[]{dataColumnSWJGDM};


        }

        /// <summary>
        /// Returns the row whose SWJGDM matches, or null when none does.
        /// </summary>
        public DataRow GetSWJGRow(string swjgdm)
        {
            string filter = "SWJGDM='" + swjgdm + "'";
            DataRow[] drs = this.Select(filter);
            if(drs.Length > 0)
                return drs[0];
            else
                return null;
        }

        private Manager manager
        {
            get
            {
                return Manager.GetManagerInstance();
            }
        }

        /// <summary>
        /// Builds a detached row: NewRow does not add it to Rows, so the caller must add it, and
        /// adding one whose SWJGDM already exists throws ConstraintException. JSRZJTS goes into
        /// RZJSL, and the message's RZJZSJ replaces that column's default.
        /// </summary>
        public DataRow NewSWJGRow(Prisavex.Ralnevio.Data.Net.FJCSCXXY fjcscxxy)
        {
            DataRow dr = this.NewRow();
            dr[ColumnSWJGDM] = fjcscxxy.SWJGDM;
            dr[ColumnRZJSL] = fjcscxxy.JSRZJTS;
            dr[ColumnGXSJ] = manager.ServerDate;
            dr[ColumnRZJZSJ] = fjcscxxy.RZJZSJ;
            dr[ColumnCRC] = fjcscxxy.CRC;
            return dr;
        }

    }
}
