/*
 * Defines a typed DataTable of 25 columns, keyed by ZHH plus RZXH, together with a few helpers
 * over it. The constructor creates every column, gives some of them types, defaults or a computed
 * expression, adds them in a fixed order and then sets the key. The lookup helpers each build a
 * Select filter string against the table's own rows and return the first match, or an empty or
 * null result. Two helpers turn raw HZLX and YDBZ codes into a display name or a bool.
 */
using System;
using System.Data;

namespace Prisavex.Ralnevio.Manager.HY
{
	/// <summary>
	/// 返回信息
	/// </summary>
	public class DataTableRZFS : DataTable
	{
        /// <summary>
        /// Assigned to TableName in the constructor, so a DataSet holding this table exposes it
        /// under this name.
        /// </summary>
        public const string TableNameString = "RZSF";
        /// <summary>
        /// Column-name constants: the helpers use ColumnFSPC and ColumnRZXH to read results, but
        /// their filter strings spell column names literally, so renaming a constant alone leaves
        /// those filters on the old names.
        /// </summary>
        public const string ColumnZHH = "ZHH";
        public const string ColumnRZXH = "RZXH";
        public const string ColumnFSPC = "FSPC";
        public const string ColumnNSRSBH = "NSRSBH";
        public const string ColumnFSSJ = "FS_SJ";
        public const string ColumnFSRQ = "FS_RQ";
        public const string ColumnFSWJM = "FS_WJM";
        public const string ColumnFSFS = "FS_FS";
        public const string ColumnFSJEHJ = "FS_JEHJ";
        public const string ColumnFSSEHJ = "FS_SEHJ";
        public const string ColumnHZHM = "HZHM";
        public const string ColumnHZSCSJ = "HZ_SCSJ";
        public const string ColumnHZSDSJ = "HZ_SDSJ";
        public const string ColumnHZRZYF = "HZ_RZYF";
        public const string ColumnHZFS = "HZ_FS";
        public const string ColumnHZBFFS = "HZ_BFFS";
        public const string ColumnHZJEHJ = "HZ_JEHJ";
        public const string ColumnHZSEHJ = "HZ_SEHJ";
        public const string ColumnHZLX = "HZ_LX";
        public const string ColumnHZYCLXDM = "HZ_YCLXDM";
        public const string ColumnHZYCLXMC = "HZ_YCLXMC";
        public const string ColumnHZYDBZ = "HZ_YDBZ";
        public const string ColumnYYHZ = "YYHZ";
        public const string ColumnFSSCBZ = "FS_SCBZ";
        public const string ColumnHZSCBZ = "HZ_SCBZ";

        /// <summary>
        /// One field per column, kept so the constructor can configure each column before adding
        /// it; no member of this class reads them afterwards.
        /// </summary>
        private DataColumn dataColumnZHH;
        private DataColumn dataColumnRZXH;
        private DataColumn dataColumnFSPC;
        private DataColumn dataColumnNSRSBH;
        private DataColumn dataColumnFSSJ;
        private DataColumn dataColumnFSRQ;
        private DataColumn dataColumnFSWJM;
        private DataColumn dataColumnFSFS;
        private DataColumn dataColumnFSJEHJ;
        private DataColumn dataColumnFSSEHJ;
        private DataColumn dataColumnHZHM;
        private DataColumn dataColumnHZSCSJ;
        private DataColumn dataColumnHZSDSJ;
        private DataColumn dataColumnHZRZYF;
        private DataColumn dataColumnHZFS;
        private DataColumn dataColumnHZBFFS;
        private DataColumn dataColumnHZJEHJ;
        private DataColumn dataColumnHZSEHJ;
        private DataColumn dataColumnHZLX;
        private DataColumn dataColumnHZYCLXDM;
        private DataColumn dataColumnHZYCLXMC;
        private DataColumn dataColumnHZYDBZ;
        private DataColumn dataColumnYYHZ;
        private DataColumn dataColumnFSSCBZ;
        private DataColumn dataColumnHZSCBZ;

		public DataTableRZFS()
		{
            this.TableName = TableNameString;

			dataColumnZHH = new DataColumn();
            dataColumnRZXH = new DataColumn();
            dataColumnFSPC = new DataColumn();
            dataColumnNSRSBH = new DataColumn();
            dataColumnFSSJ = new DataColumn();
            dataColumnFSRQ = new DataColumn();
            dataColumnFSWJM = new DataColumn();
            dataColumnFSFS = new DataColumn();
            dataColumnFSJEHJ = new DataColumn();
            dataColumnFSSEHJ = new DataColumn();
            dataColumnHZHM = new DataColumn();
            dataColumnHZSCSJ = new DataColumn();
            dataColumnHZSDSJ = new DataColumn();
            dataColumnHZRZYF = new DataColumn();
            dataColumnHZFS = new DataColumn();
            dataColumnHZBFFS = new DataColumn();
            dataColumnHZJEHJ = new DataColumn();
            dataColumnHZSEHJ = new DataColumn();
            dataColumnHZLX = new DataColumn();
            dataColumnHZYCLXDM = new DataColumn();
            dataColumnHZYCLXMC = new DataColumn();
            dataColumnHZYDBZ = new DataColumn();
            dataColumnYYHZ = new DataColumn();
            dataColumnFSSCBZ = new DataColumn();
            dataColumnHZSCBZ = new DataColumn();

			dataColumnZHH.ColumnName = ColumnZHH;
			dataColumnRZXH.ColumnName = ColumnRZXH;
			dataColumnFSPC.ColumnName = ColumnFSPC;
			dataColumnNSRSBH.ColumnName = ColumnNSRSBH;
			dataColumnFSSJ.ColumnName = ColumnFSSJ;
			dataColumnFSRQ.ColumnName = ColumnFSRQ;
			dataColumnFSWJM.ColumnName = ColumnFSWJM;
			dataColumnFSFS.ColumnName = ColumnFSFS;
			dataColumnFSJEHJ.ColumnName = ColumnFSJEHJ;
			dataColumnFSSEHJ.ColumnName = ColumnFSSEHJ;
			dataColumnHZHM.ColumnName = ColumnHZHM;
			dataColumnHZSCSJ.ColumnName = ColumnHZSCSJ;
			dataColumnHZSDSJ.ColumnName = ColumnHZSDSJ;
			dataColumnHZRZYF.ColumnName = ColumnHZRZYF;
			dataColumnHZFS.ColumnName = ColumnHZFS;
			dataColumnHZBFFS.ColumnName = ColumnHZBFFS;
			dataColumnHZJEHJ.ColumnName = ColumnHZJEHJ;
			dataColumnHZSEHJ.ColumnName = ColumnHZSEHJ;
			dataColumnHZLX.ColumnName = ColumnHZLX;
			dataColumnHZYCLXDM.ColumnName = ColumnHZYCLXDM;
			dataColumnHZYCLXMC.ColumnName = ColumnHZYCLXMC;
			dataColumnHZYDBZ.ColumnName = ColumnHZYDBZ;
            dataColumnYYHZ.ColumnName = ColumnYYHZ;
            dataColumnFSSCBZ.ColumnName = ColumnFSSCBZ;
            dataColumnHZSCBZ.ColumnName = ColumnHZSCBZ;

			// DataType is set before DefaultValue on each numeric column, so the int literal 0 is
			// stored as a decimal 0. The DateTime and int columns get no default and start as
			// DBNull in new rows, and columns left without a DataType hold strings.
			dataColumnFSSEHJ.DataType = typeof(decimal);
			dataColumnFSSEHJ.DefaultValue = 0;
			dataColumnFSJEHJ.DataType = typeof(decimal);
			dataColumnFSJEHJ.DefaultValue = 0;
			dataColumnFSSJ.DataType = typeof(DateTime);
			dataColumnFSRQ.DataType = typeof(DateTime);
			dataColumnHZSCSJ.DataType = typeof(DateTime);
			dataColumnHZSDSJ.DataType = typeof(DateTime);
			dataColumnHZJEHJ.DataType = typeof(decimal);
			dataColumnHZJEHJ.DefaultValue = 0;
			dataColumnHZSEHJ.DataType = typeof(decimal);
			dataColumnHZSEHJ.DefaultValue = 0;
			dataColumnHZRZYF.DataType = typeof(DateTime);
			dataColumnHZBFFS.DataType = typeof(int);
			dataColumnFSFS.DataType = typeof(int);
			dataColumnHZFS.DataType = typeof(int);
			// HZHM defaults to an empty string rather than DBNull, so a new row feeds LEN(HZHM)=0
			// into the YYHZ expression and shows '否' until HZHM is given a non-empty value.
			dataColumnHZHM.DefaultValue = string.Empty;
            dataColumnHZYCLXMC.DefaultValue = "正常";
            // YYHZ is computed, not stored: for example HZHM='123' gives LEN 3 > 0, so it reads
            // '是'. An expression column is read-only, so code must not assign to it.
            dataColumnYYHZ.Expression = "IIF(LEN(HZHM)>0, '是', '否')";


            // This list, not the field order, sets the column indexes: YYHZ, FSSCBZ and HZSCBZ
            // come before HZYDBZ, which is last at index 24, so any index-based access must follow
            // this list.
            this.Columns.AddRange(new DataColumn[]{
                                                      dataColumnZHH,
                                                      dataColumnRZXH,
                                                      dataColumnFSPC,
                                                      dataColumnNSRSBH,
                                                      dataColumnFSSJ,
                                                      dataColumnFSRQ,
                                                      dataColumnFSWJM,
                                                      dataColumnFSFS,
                                                      dataColumnFSJEHJ,
                                                      dataColumnFSSEHJ,
                                                      dataColumnHZHM,
                                                      dataColumnHZSCSJ,
                                                      dataColumnHZSDSJ,
                                                      dataColumnHZRZYF,
                                                      dataColumnHZFS,
                                                      dataColumnHZBFFS,
                                                      dataColumnHZJEHJ,
                                                      dataColumnHZSEHJ,
                                                      dataColumnHZLX,
                                                      dataColumnHZYCLXDM,
                                                      dataColumnHZYCLXMC,
                                                      dataColumnYYHZ,
                                                      dataColumnFSSCBZ,
                                                      dataColumnHZSCBZ,
                                                      dataColumnHZYDBZ
            });

			// Composite key: adding a second row with the same ZHH and RZXH throws
			// ConstraintException, and both key columns become non-nullable.
			this.PrimaryKey = new DataColumn[]{dataColumnZHH, dataColumnRZXH};



        }

        /// <summary>
        /// "0" and "1" each have their own name; any other value, including null or an empty
        /// string, falls to the default branch.
        /// </summary>
        public string GetHZLXMC(string hzlx)
        {

            switch(hzlx)
            {
                case "0":
                    return "认证回执";
                case "1":
                    return "处理异常";
                default:
                    return "其他回执";
            }
        }

        /// <summary>
        /// Only the exact string "Y" yields true; "y", "N", null and an empty string all yield
        /// false.
        /// </summary>
        public bool GetYDBZ(string ydbz)
        {
            return (ydbz == "Y")?true:false;
        }

        /// <summary>
        /// RZXH is unique only together with ZHH, so several rows can match and the first one
        /// Select returns wins. The result is null when that row's FSPC is DBNull, because the as
        /// cast fails, and an empty string when no row matches.
        /// </summary>
        public string GetFSPCbyRZXH(string rzxh)
        {
            string filter = "RZXH='" + rzxh + "'";
            DataRow[] drs = this.Select(filter);
            if(drs.Length > 0)
                return drs[0][ColumnFSPC] as string;
            else
                return string.Empty;
        }

        /// <summary>
        /// Inverse lookup of the same shape: FSPC has no uniqueness constraint, so the RZXH of the
        /// first match is returned, or an empty string when nothing matches.
        /// </summary>
        public string GetRZXHbyFSPC(string fspc)
        {
            string filter = "FSPC='" + fspc + "'";
            DataRow[] drs = this.Select(filter);
            if(drs.Length > 0)
                return drs[0][ColumnRZXH] as string;
            else
                return string.Empty;
        }

        /// <summary>
        /// Filters on both key columns, so at most one row can match; unlike the lookups above it
        /// returns null when nothing is found, so callers must check for null.
        /// </summary>
        public DataRow GetRZSFRow(string zhh, string rzxh)
        {
            string filter = "ZHH='" + zhh + "' AND RZXH='" + rzxh + "'";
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
    }
}
