/*
 * Typed DataSet holding two tables, CZYGL for operators and YHGL for accounts, both created in the
 * constructor and exposed through matching properties. Each table overrides NewRowFromBuilder and
 * GetRowType so that the rows it creates are its own row class. FormXXZL relies on this when it
 * casts YHGL rows to YHGLRow to read XZBZ.
 */
using System;
using System.Data;

namespace Prisavex.Ralnevio.UserManager
{
	/// <summary>
	/// 操作员管理的数据集：CZYGL 是操作员列表（InvoiceData.LoadCZYGL 的各列，加上显示用的权限 QX），
	/// YHGL 是一个组内可授权的帐户（InvoiceData.LoadZH 的各列，加上选择标志 XZBZ）。
	/// </summary>
	public class DataSet20 : DataSet
	{
		private CZYGLDataTable tableCZYGL;
		private YHGLDataTable tableYHGL;

		public DataSet20()
		{
			this.DataSetName = "DataSet20";
			this.tableCZYGL = new CZYGLDataTable();
			this.tableYHGL = new YHGLDataTable();
			this.Tables.Add(this.tableCZYGL);
			this.Tables.Add(this.tableYHGL);
		}

		public CZYGLDataTable CZYGL
		{
			get { return this.tableCZYGL; }
		}

		public YHGLDataTable YHGL
		{
			get { return this.tableYHGL; }
		}

		/// <summary>
		/// 操作员：编号、姓名、密码、SYMM、用户类型（新操作员为 "1"）、可操作户数、权限名称。
		/// </summary>
		public class CZYGLDataTable : DataTable
		{
			public CZYGLDataTable() : base("CZYGL")
			{
				this.Columns.Add("BH", typeof(string));
				this.Columns.Add("XM", typeof(string));
				this.Columns.Add("MM", typeof(string));
				this.Columns.Add("SYMM", typeof(string));
				// New rows get YHLX "1" unless it is set explicitly, the same value FormDetail
				// writes when inserting an operator.
				this.Columns.Add("YHLX", typeof(string)).DefaultValue = "1";
				// HS is typed int, unlike the string columns around it, so assigning non-numeric
				// text fails.
				this.Columns.Add("HS", typeof(int));
				this.Columns.Add("QX", typeof(string));
			}

			/// <summary>
			/// The cast is valid only because NewRowFromBuilder below returns a CZYGLRow.
			/// </summary>
			public CZYGLRow NewCZYGLRow()
			{
				return (CZYGLRow)this.NewRow();
			}

			/// <summary>
			/// This override and GetRowType must name the same row class; otherwise the cast in
			/// NewCZYGLRow fails.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new CZYGLRow(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(CZYGLRow);
			}
		}

		public class CZYGLRow : DataRow
		{
			internal CZYGLRow(DataRowBuilder builder) : base(builder)
			{
			}
		}

		/// <summary>
		/// 帐户：选择标志（缺省不选）、帐号、纳税人识别号、纳税人名称。
		/// </summary>
		public class YHGLDataTable : DataTable
		{
			public YHGLDataTable() : base("YHGL")
			{
				// A new row starts unselected, so the XZBZ getter's cast does not meet DBNull
				// unless a null is stored explicitly.
				this.Columns.Add("XZBZ", typeof(bool)).DefaultValue = false;
				this.Columns.Add("ZH", typeof(string));
				this.Columns.Add("NSRSBH", typeof(string));
				this.Columns.Add("NSRMC", typeof(string));
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new YHGLRow(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(YHGLRow);
			}
		}

		public class YHGLRow : DataRow
		{
			internal YHGLRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>是否选中此帐户。</summary>
			public bool XZBZ
			{
				// The unboxing cast throws if the cell holds DBNull.
				get { return (bool)this["XZBZ"]; }
				set { this["XZBZ"] = value; }
			}
		}
	}
}
