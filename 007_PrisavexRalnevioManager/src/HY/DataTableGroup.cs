/*
 * Defines the in-memory table of groups (table "ZHZ") and helpers that map group objects and flag
 * values to and from its row values. The constructor builds a fixed set of string columns plus one
 * integer column, and gives several flag columns a "Y" default so new rows start with those checks
 * on. Rows are keyed by the ZBH value: one lookup finds a row by that value, one builds a new row
 * from a Group, and the update writes a Group back into its existing row. Paired Get methods turn
 * stored "Y"/"N" or "1"/"0" text into bool or CALoadType values and back. GroupDataSource builds a
 * key/caption list from the rows once and keeps it.
 */
using System.Data;
using System.Collections;

using Prisavex.Ralnevio.CA;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// A DataTable subclass, so instances can be filled, selected and bound like any table, with
    /// column names taken from the public constants below.
    /// </summary>
    public class DataTableGroup : DataTable
    {
        /// <summary>
        /// Code elsewhere should index rows with these constants; note that ColumnBH's value is
        /// "ZBH", not "BH".
        /// </summary>
        public const string ColumnBH			= "ZBH";
        public const string ColumnZM			= "ZM";
        public const string ColumnZDCABZ		= "ZDCABZ";
        public const string ColumnCAXH			= "CAXH";
        public const string ColumnWJCABZ		= "WJCABZ";
        public const string ColumnSYMM			= "SYMM";
        public const string ColumnBCMMBZ		= "BCMMBZ";
        public const string ColumnFWSDM			= "FWSDM";
       
        //专票、普票校验提示标志
        public const string ColumnZNJYTSBZ      = "ZNJYTSBZ";
        //认证购买时，告知票种信息
        //单票认证告知金额    
        public const string ColumnRQGZJYTSBZ    = "RQGZJYTSBZ";
        public const string ColumnRQGZJGTS      = "RQGZJGTS";
        //认证金额在指定额度以下，进行认证
        public const string ColumnRQJYZMTSBZ    = "RQJYZMTSBZ";
        //黑名单纳税人购买发票,禁止购票
        public const string ColumnHMDZJYTSBZ    = "HMDZJYTSBZ";
        //认证发票在认证期内, 告知
        public const string ColumnRQDZJYTSBZ1    = "RQDZJYTSBZ1";
        //认证发票在认证期外，不允许交易
        public const string ColumnRQDZJYTSBZ2    = "RQDZJYTSBZ2";
        //强锁小于等于3万元的空白发票认证期未满二年告知
        public const string ColumnQYMWQJYTS = "FLD1";

		/// <summary>
		/// Table name given to every instance in the constructor.
		/// </summary>
		public const string TableNameString = "ZHZ";

		/// <summary>
		/// Key and caption of a pseudo entry that heads GroupDataSource; it is never stored as a
		/// row.
		/// </summary>
		public const string AllGroupName = "AllGroups";
		public const string AllGroupCaption = "所有组";


		private DataColumn		dataColumnBH;
		private DataColumn		dataColumnZM;
		private DataColumn		dataColumnZDCABZ;
		private DataColumn		dataColumnCAXH;
		private DataColumn		dataColumnWJCABZ;
		private DataColumn		dataColumnSYMM;
		private DataColumn		dataColumnBCMMBZ;
        private DataColumn      dataColumnFWSDM;
        private DataColumn      dataColumnZNJYTSBZ;
        private DataColumn      dataColumnRQGZJYTSBZ;
        private DataColumn      dataColumnRQGZJGTS;
        private DataColumn      dataColumnRQJYZMTSBZ;
        private DataColumn      dataColumnHMDZJYTSBZ;
        private DataColumn      dataColumnRQDZJYTSBZ1;
        private DataColumn      dataColumnRQDZJYTSBZ2;
        private DataColumn      dataColumnQYMWQJYTS;

        /// <summary>
        /// Cached result of GroupDataSource, built on first read and then reused.
        /// </summary>
        private ArrayList		groupDataSource;

		public DataTableGroup()
		{
			this.TableName				= TableNameString; //"ZHZ";

			//create columns
			this.dataColumnBH			= new DataColumn();
			this.dataColumnZM			= new DataColumn();
			this.dataColumnZDCABZ		= new DataColumn();
			this.dataColumnCAXH			= new DataColumn();
			this.dataColumnWJCABZ		= new DataColumn();
			this.dataColumnSYMM			= new DataColumn();
			this.dataColumnBCMMBZ		= new DataColumn();
            this.dataColumnFWSDM        = new DataColumn();
            this.dataColumnZNJYTSBZ = new DataColumn();
            this.dataColumnRQGZJYTSBZ = new DataColumn();
            this.dataColumnRQGZJGTS = new DataColumn();
            this.dataColumnRQJYZMTSBZ = new DataColumn();
            this.dataColumnHMDZJYTSBZ = new DataColumn();
            this.dataColumnRQDZJYTSBZ1 = new DataColumn();
            this.dataColumnRQDZJYTSBZ2 = new DataColumn();
            this.dataColumnQYMWQJYTS = new DataColumn();

			//set properties
			this.dataColumnBH.ColumnName		= ColumnBH;
			this.dataColumnZM.ColumnName		= ColumnZM;
			this.dataColumnZDCABZ.ColumnName	= ColumnZDCABZ;
			this.dataColumnCAXH.ColumnName		= ColumnCAXH;
			this.dataColumnWJCABZ.ColumnName	= ColumnWJCABZ;
			this.dataColumnSYMM.ColumnName		= ColumnSYMM;
			this.dataColumnBCMMBZ.ColumnName	= ColumnBCMMBZ;
            this.dataColumnFWSDM.ColumnName     = ColumnFWSDM;
            this.dataColumnZNJYTSBZ.ColumnName      = ColumnZNJYTSBZ;
            this.dataColumnRQGZJYTSBZ.ColumnName    = ColumnRQGZJYTSBZ;
            this.dataColumnRQGZJGTS.ColumnName      = ColumnRQGZJGTS;
            this.dataColumnRQJYZMTSBZ.ColumnName    = ColumnRQJYZMTSBZ;
            this.dataColumnHMDZJYTSBZ.ColumnName    = ColumnHMDZJYTSBZ;
            this.dataColumnRQDZJYTSBZ1.ColumnName   = ColumnRQDZJYTSBZ1;
            this.dataColumnRQDZJYTSBZ2.ColumnName   = ColumnRQDZJYTSBZ2;
            this.dataColumnQYMWQJYTS.ColumnName     = ColumnQYMWQJYTS;

            // New rows get "Y" in these flag columns; HMDZJYTSBZ, RQDZJYTSBZ2 and the other
            // columns have no default, so they start as DBNull.
            this.dataColumnZNJYTSBZ.DefaultValue    = "Y";
            this.dataColumnRQJYZMTSBZ.DefaultValue = "Y";
            this.dataColumnRQDZJYTSBZ1.DefaultValue = "Y";
            this.dataColumnRQGZJYTSBZ.DefaultValue  = "Y";
            // RQGZJGTS is the only column not left as the default string type; it holds an int
            // that starts at 120.
            this.dataColumnRQGZJGTS.DataType        = typeof(int);
            this.dataColumnRQGZJGTS.DefaultValue    = 120;
            this.dataColumnQYMWQJYTS.DefaultValue   = "Y";

			//add columns
			this.Columns.AddRange(new DataColumn[]{
				this.dataColumnBH,
				this.dataColumnZDCABZ,
				this.dataColumnCAXH,
				this.dataColumnZM,
				this.dataColumnWJCABZ,
				this.dataColumnSYMM,
				this.dataColumnBCMMBZ,
                this.dataColumnFWSDM ,
                this.dataColumnRQGZJYTSBZ,
                this.dataColumnRQGZJGTS,
                this.dataColumnRQJYZMTSBZ,
                this.dataColumnHMDZJYTSBZ,
                this.dataColumnRQDZJYTSBZ1,
                this.dataColumnRQDZJYTSBZ2,
                this.dataColumnQYMWQJYTS,
                this.dataColumnZNJYTSBZ
                                     });
		}

		public DataRow GetGroupRow(string groupname)
		{
			// The column object is concatenated, so its string form (the column name ZBH, as no
			// expression is set) becomes the left side of a filter such as ZBH='G1'.
			string filter	= dataColumnBH + "='" + groupname + "'";
			DataRow[] drGroups = this.Select(filter);
			// With no primary key, several rows may share a ZBH value; only the first match is
			// returned, and null when none match.
			if (drGroups.Length > 0)				
				return drGroups[0];
			else
				return null;
		}

		/// <summary>
		/// Builds a row but does not add it to the table; the caller must add it to Rows.
		/// </summary>
		public DataRow GetGroupRow(Group group)
		{
			// Only the key, caption, ZDCABZ and CAXH are filled; all other columns keep their
			// defaults.
			DataRow dr = this.NewRow();
			dr[ColumnBH]		= group.GroupName;
			dr[ColumnZM]		= group.GroupCaption;
			dr[ColumnZDCABZ]	= this.GetZDCABZString(group.OnlyThisCA);
			dr[ColumnCAXH]		= group.CAXLH;			
			return dr;
		}

		public void UpdateGroup(Group group)
		{
			// The group must already have a row; if the lookup returns null, the indexer calls
			// below throw a NullReferenceException.
			DataRow dr = this.GetGroupRow(group.GroupName);
			//key不能修改
			dr[ColumnZM]		= group.GroupCaption;
			dr[ColumnZDCABZ]	= this.GetZDCABZString(group.OnlyThisCA);
			dr[ColumnCAXH]		= group.CAXLH;			
		}

		/// <summary>
		/// Web maps to "Y" and every other load type to "N".
		/// </summary>
		public string GetWJCABZ(CALoadType loadType)
		{
			if(loadType == CALoadType.Web)
				return "Y";
			else
				return "N";
		}

		/// <summary>
		/// Only the exact text "Y" gives Web; "N", null or any other text gives Local.
		/// </summary>
		public CALoadType GetWJCABZ(string wjcabz)
		{
			if(wjcabz == "Y")
				return CALoadType.Web;
			else
				return CALoadType.Local;
		}

		/// <summary>
		/// True only for exactly "Y"; null, empty or lowercase "y" give false.
		/// </summary>
		public bool GetBCMMBZ(string bcmmbz)
		{
			return ( bcmmbz == "Y");
		}

		public string GetBCMMBZ(bool bcmmbz)
		{
			if(bcmmbz)
				return "Y";
			else
				return "N";
		}

		/// <summary>
		/// Unlike the other flags, ZDCABZ is stored as "1"/"0" rather than "Y"/"N"; only "1" reads
		/// as true.
		/// </summary>
		public bool GetZDCABZ(string zdcabz)
		{
			if(zdcabz == "1")
				return true;
			else
				return false;
		}

		/// <summary>
		/// Inverse of GetZDCABZ, used when GetGroupRow and UpdateGroup write the OnlyThisCA value.
		/// </summary>
		public string GetZDCABZString(bool zdcabz)
		{
			if(zdcabz == true)
				return "1";
			else
				return "0";
		}

		public ArrayList GroupDataSource{
			get{
				// The list is built only once, so rows added or changed later are not reflected in
				// it.
				if(this.groupDataSource == null)
				{
					this.groupDataSource = new ArrayList();
					// The AllGroups pseudo entry always comes first, so for two rows the list has
					// three entries.
					DictionaryEntry entry = new DictionaryEntry();
					entry.Key = DataTableGroup.AllGroupName;
					entry.Value = DataTableGroup.AllGroupCaption;
					this.groupDataSource.Add(entry);
					// Each entry takes the row's raw ZBH and ZM values as key and caption, which
					// may be DBNull if those cells were never set.
					foreach(DataRow drWork in this.Rows)
					{
						entry = new DictionaryEntry();
						entry.Key = drWork[ColumnBH];
						entry.Value = drWork[ColumnZM];
						this.groupDataSource.Add(entry);
					}					
				}
				return this.groupDataSource;
			}
		}

        /// <summary>
        /// Each of these paired methods stores true as "Y" and false as "N"; the string reading
        /// treats only exact "Y" as true.
        /// </summary>
        public string GetZNJYTSBZ( bool znjytsbz )
        {
            if (znjytsbz)
                return "Y";
            else
                return "N";
        }

        public bool GetZNJYTSBZ( string znjytsbz )
        {
            if ( znjytsbz == "Y" )
                return true;
            else
                return false;
        }

        public string GetRQJYZMTSBZ( bool flag )
        {
            if ( flag )
                return "Y";
            else
                return "N";
        }

        public bool GetRQJYZMTSBZ( string flag )
        {
            if ( flag == "Y" )
                return true;
            else
                return false;
        }

        public string GetRQGZJYTSBZ( bool flag )
        {
            if ( flag )
                return "Y";
            else
                return "N";
        }

        public bool GetRQGZJYTSBZ( string flag )
        {
            if ( flag == "Y" )
                return true;
            else
                return false;
        }

        public string GetHMDZJYTSBZ(bool flag)
        {
            if (flag)
                return "Y";
            else
                return "N";
        }

        public bool GetHMDZJYTSBZ(string flag)
        {
            if (flag == "Y")
                return true;
            else
                return false;
        }

        public string GetRQDZJYTSBZ1(bool flag)
        {
            if (flag)
                return "Y";
            else
                return "N";
        }

        public bool GetRQDZJYTSBZ1(string flag)
        {
            if (flag == "Y")
                return true;
            else
                return false;
        }

        public string GetRQDZJYTSBZ2(bool flag)
        {
            if (flag)
                return "Y";
            else
                return "N";
        }

        public bool GetRQDZJYTSBZ2(string flag)
        {
            if (flag == "Y")
                return true;
            else
                return false;
        }

        public string GetQYMWQJYTS( bool flag )
        {
            if (flag)
                return "Y";
            else
                return "N";
        }

        public bool GetQYMWQJYTS( string flag )
        {
            // Reversed from the other flags: only exact "N" gives false, while null, empty or any
            // other text gives true, matching the "Y" default of this column.
            if (flag == "N")
                return false;
            else
                return true;
        }
    }
}
