/*
 * Shows a read-only grid of invoice rows that InvoiceData loads into a private DataSet table, with
 * a four-panel status bar giving the current row, the row count and the sums of the JE and SE
 * fields. The constructor builds the designer controls, adds the column styles and then binds the
 * grid to the table. RefreshData reloads only while the manager's TZWSHZDataValid flag is false.
 * Deleting, from DeleteFP or the grid's OnDeleteRow event, removes the row from the store and from
 * the table and then recomputes the status bar. The Position, FPFS, JEHJ and SEHJ setters are the
 * only code that writes the panel texts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.InputAndOutPut;
namespace Prisavex.Ralnevio.App.HY
{
	public class UserControlTZWSHZ : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Read-only grid bound in the constructor to the DKL table of dataSet through
		/// dataGridTableStyleWSHZ.
		/// </summary>
		private TZDataGridBase dataGridWSHZ;
        private DataGridTableStyle dataGridTableStyleWSHZ ;
		private System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		private System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
		private System.Windows.Forms.StatusBar statusBar;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// One instance per control, used both to load rows into dataSet and to delete rows from
		/// the store.
		/// </summary>
		private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();
		private DataGridNoActiveCellColumn dataGridTextBoxColumnSMPC;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnXH;
		private DataGridNoActiveCellColumn dataGridTextBoxColumn13;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnFPDM;
		private DataGridNoActiveCellColumn dataGridTextBoxColumn15;
		private DataGridNoActiveCellColumn dataGridTextBoxColumn16;
		private DataGridNoActiveCellColumn dataGridTextBoxColumn17;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnWSHZSY;
		/// <summary>
		/// These two columns use DataGridFormattableTextBoxColumn, unlike the others, and show JE
		/// and SE.
		/// </summary>
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumn18;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumn19;
		private DataGridNoActiveCellColumn dataGridTextBoxColumn22;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnRZXH;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnWSHZFSPC;
		/// <summary>
		/// Holds the single table dataTableDKL; it is created in the constructor, so it is still
		/// null while InitializeComponent and InitializeWSHZDataGrid run.
		/// </summary>
		private DataSet dataSet;
		private DataTableDKL dataTableDKL;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnCZY;
        private DataGridNoActiveCellColumn dataGridTextBoxColumnFPZL;

		public UserControlTZWSHZ()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Must run after InitializeComponent, because it adds columns to
			// dataGridTableStyleWSHZ, which InitializeComponent creates.
			InitializeWSHZDataGrid();
			dataSet=new DataSet();
			dataTableDKL=new DataTableDKL();
			dataSet.Tables.Add(dataTableDKL);
			// DataMember must equal the name of the table just added, and the table style's
			// MappingName below must match it too, or the grid ignores the column layout and shows
			// raw columns.
			// This replaces the designer's "TableWSHZ" mapping, which matches no table in this
			// data set; before binding, or Mono's grid adds a column for every other field.
			dataGridTableStyleWSHZ.MappingName="DKL";
			dataGridWSHZ.DataSource=dataSet;
			dataGridWSHZ.DataMember="DKL";

			// Handlers are attached only after binding; the grid's delete request and the public
			// DeleteFP share one path.
			dataGridWSHZ.OnDeleteRow +=new EventHandler(dataGridWSHZ_OnDeleteRow) ;
			dataGridWSHZ.OnSelectRowChanged +=new EventHandler(dataGridWSHZ_OnSelectRowChanged) ;
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is released here; the base call disposes the child
			// controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.dataGridWSHZ = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleWSHZ = new System.Windows.Forms.DataGridTableStyle();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridWSHZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridWSHZ
            // 
            this.dataGridWSHZ.BackColor = System.Drawing.Color.White;
            this.dataGridWSHZ.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridWSHZ.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridWSHZ.CaptionFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataGridWSHZ.CaptionVisible = false;
            this.dataGridWSHZ.DataMember = "";
            this.dataGridWSHZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridWSHZ.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridWSHZ.HeaderFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridWSHZ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridWSHZ.Location = new System.Drawing.Point(0, 0);
            this.dataGridWSHZ.Name = "dataGridWSHZ";
            this.dataGridWSHZ.ReadOnly = true;
            this.dataGridWSHZ.RowHeaderWidth = 20;
            this.dataGridWSHZ.Size = new System.Drawing.Size(360, 208);
            this.dataGridWSHZ.TabIndex = 0;
            this.dataGridWSHZ.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyleWSHZ});
            // 
            // dataGridTableStyleWSHZ
            // 
            this.dataGridTableStyleWSHZ.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.dataGridTableStyleWSHZ.DataGrid = this.dataGridWSHZ;
            this.dataGridTableStyleWSHZ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleWSHZ.MappingName = "TableWSHZ";
            this.dataGridTableStyleWSHZ.RowHeadersVisible = false;
            this.dataGridTableStyleWSHZ.RowHeaderWidth = 20;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 234);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelPosition,
            this.statusBarPanelFPFS,
            this.statusBarPanelJEHJ,
            this.statusBarPanelSEHJ});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(368, 22);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 2;
            this.statusBar.Resize += new System.EventHandler(this.statusBar_Resize);
            // 
            // UserControlTZWSHZ
            // 
            this.Controls.Add(this.dataGridWSHZ);
            this.Controls.Add(this.statusBar);
            this.Name = "UserControlTZWSHZ";
            this.Size = new System.Drawing.Size(360, 208);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridWSHZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
            this.ResumeLayout(false);

		}
		/// <summary>
		/// The AddRange arrays, not the order of the property blocks below, set the left-to-right
		/// column order; the properties are set after the columns are already in the style.
		/// </summary>
		private void InitializeWSHZDataGrid()
		{
			this.dataGridTextBoxColumnXH = new DataGridNoActiveCellColumn();
            this.dataGridTextBoxColumnRZXH = new DataGridNoActiveCellColumn();
            this.dataGridTextBoxColumnWSHZFSPC = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnSMPC = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn13 = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnFPDM = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn15 = new DataGridNoActiveCellColumn();
            this.dataGridTextBoxColumn16 = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn17 = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnWSHZSY = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn18 = new DataGridFormattableTextBoxColumn(17);
			this.dataGridTextBoxColumn19 = new DataGridFormattableTextBoxColumn(18);
			this.dataGridTextBoxColumn22 = new DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnCZY = new DataGridNoActiveCellColumn();
            this.dataGridTextBoxColumnFPZL = new DataGridNoActiveCellColumn();

			// Under VersionNet the CZYXM column sits after LRSJ; any other version gets the same
			// 14 remaining columns in the same order without it.
			if (manager.VersionType==VersionType.VersionNet )
			{
				this.dataGridTableStyleWSHZ.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
					this.dataGridTextBoxColumnWSHZFSPC,
					this.dataGridTextBoxColumn13,
					this.dataGridTextBoxColumnCZY,
					this.dataGridTextBoxColumnFPDM,
					this.dataGridTextBoxColumn15,
					this.dataGridTextBoxColumn16,
					this.dataGridTextBoxColumn17,
					this.dataGridTextBoxColumn18,
					this.dataGridTextBoxColumn19,
					this.dataGridTextBoxColumn22,
					this.dataGridTextBoxColumnSMPC,
					this.dataGridTextBoxColumnXH,
					this.dataGridTextBoxColumnRZXH,
					this.dataGridTextBoxColumnWSHZSY,
					this.dataGridTextBoxColumnFPZL});
			}
			else
			{
				this.dataGridTableStyleWSHZ.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
					this.dataGridTextBoxColumnWSHZFSPC,
					this.dataGridTextBoxColumn13,
					this.dataGridTextBoxColumnFPDM,
					this.dataGridTextBoxColumn15,
					this.dataGridTextBoxColumn16,
					this.dataGridTextBoxColumn17,
					this.dataGridTextBoxColumn18,
					this.dataGridTextBoxColumn19,
					this.dataGridTextBoxColumn22,
					this.dataGridTextBoxColumnSMPC,
					this.dataGridTextBoxColumnXH,
					this.dataGridTextBoxColumnRZXH,
					this.dataGridTextBoxColumnWSHZSY,
					this.dataGridTextBoxColumnFPZL});
			}
			// dataGridTextBoxColumnFPZL
			// 
            this.dataGridTextBoxColumnFPZL.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnFPZL.Format = "";
            this.dataGridTextBoxColumnFPZL.FormatInfo = null;
            this.dataGridTextBoxColumnFPZL.HeaderText = "发票种类";
            this.dataGridTextBoxColumnFPZL.MappingName = "FPZLMC";
            // Empty NullText makes DBNull cells show blank instead of the column style's default
            // text.
            this.dataGridTextBoxColumnFPZL.NullText = "";
            this.dataGridTextBoxColumnFPZL.ReadOnly = true;
            this.dataGridTextBoxColumnFPZL.Width = 220;
            // 
            // dataGridTextBoxColumnSMPC
            // 
			this.dataGridTextBoxColumnSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSMPC.Format = "";
			this.dataGridTextBoxColumnSMPC.FormatInfo = null;
			this.dataGridTextBoxColumnSMPC.HeaderText = "扫描批次";
			this.dataGridTextBoxColumnSMPC.MappingName = "SMPC";
			this.dataGridTextBoxColumnSMPC.NullText = "";
			this.dataGridTextBoxColumnSMPC.Width = 80;

			this.dataGridTextBoxColumnXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnXH.NullText = "";
			this.dataGridTextBoxColumnXH.MappingName = "FLD1";
			this.dataGridTextBoxColumnXH.HeaderText = "序号";
			this.dataGridTextBoxColumnXH.Width = 65;
			// 
			// dataGridTextBoxColumn13
			// 
			this.dataGridTextBoxColumn13.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// LRSJ is shown as year-month-day, with month and day zero-padded.
			this.dataGridTextBoxColumn13.Format = "yyyy-MM-dd";
			this.dataGridTextBoxColumn13.FormatInfo = null;
			this.dataGridTextBoxColumn13.HeaderText = "录入日期";
			this.dataGridTextBoxColumn13.MappingName = "LRSJ";
			this.dataGridTextBoxColumn13.NullText = "";
			this.dataGridTextBoxColumn13.Width = 75;

			this.dataGridTextBoxColumnCZY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCZY.HeaderText = "操作员";
			this.dataGridTextBoxColumnCZY.MappingName = "CZYXM";
			this.dataGridTextBoxColumnCZY.Width = 75;
			this.dataGridTextBoxColumnCZY.NullText = "";
			// 
			// dataGridTextBoxColumnFPDM
			// 
			this.dataGridTextBoxColumnFPDM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPDM.Format = "";
			this.dataGridTextBoxColumnFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnFPDM.NullText = "";
			this.dataGridTextBoxColumnFPDM.Width = 75;
			// 
			// dataGridTextBoxColumn15
			// 
			this.dataGridTextBoxColumn15.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn15.Format = "";
			this.dataGridTextBoxColumn15.FormatInfo = null;
			this.dataGridTextBoxColumn15.HeaderText = "发票号码";
			this.dataGridTextBoxColumn15.MappingName = "FPHM";
			this.dataGridTextBoxColumn15.NullText = "";
			this.dataGridTextBoxColumn15.Width = 75;
			// 
			// dataGridTextBoxColumn16
			// 
			this.dataGridTextBoxColumn16.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn16.Format = "";
			this.dataGridTextBoxColumn16.FormatInfo = null;
			this.dataGridTextBoxColumn16.HeaderText = "销方识别号";
			this.dataGridTextBoxColumn16.MappingName = "XFSBH";
			this.dataGridTextBoxColumn16.NullText = "";
			this.dataGridTextBoxColumn16.Width = 80;
			// 
			// dataGridTextBoxColumn17
			// 
			this.dataGridTextBoxColumn17.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// The month here is not padded while the day is, so month 3, day 5 shows as 3月05日.
			this.dataGridTextBoxColumn17.Format = "yyyy年M月dd日";
			this.dataGridTextBoxColumn17.FormatInfo = null;
			this.dataGridTextBoxColumn17.HeaderText = "开票日期";
			this.dataGridTextBoxColumn17.MappingName = "KPRQ";
			this.dataGridTextBoxColumn17.NullText = "";
			this.dataGridTextBoxColumn17.Width = 92;
			// 
			// dataGridTextBoxColumn18
			// 
			this.dataGridTextBoxColumn18.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// ##0.#0 always gives two decimals: 1234.5 shows as 1234.50 and 0.5 as 0.50.
			this.dataGridTextBoxColumn18.Format = "##0.#0";
			this.dataGridTextBoxColumn18.FormatInfo = null;
			this.dataGridTextBoxColumn18.HeaderText = "金额";
			this.dataGridTextBoxColumn18.MappingName = "JE";
			this.dataGridTextBoxColumn18.NullText = "";
			this.dataGridTextBoxColumn18.Width = 75;
			// 
			// dataGridTextBoxColumn19
			// 
			this.dataGridTextBoxColumn19.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn19.Format = "##0.#0";
			this.dataGridTextBoxColumn19.FormatInfo = null;
			this.dataGridTextBoxColumn19.HeaderText = "税额";
			this.dataGridTextBoxColumn19.MappingName = "SE";
			this.dataGridTextBoxColumn19.NullText = "";
			this.dataGridTextBoxColumn19.Width = 75;
			// 
			// dataGridTextBoxColumn22
			// 
			this.dataGridTextBoxColumn22.Format = "";
			this.dataGridTextBoxColumn22.FormatInfo = null;
			this.dataGridTextBoxColumn22.HeaderText = "密文";
			this.dataGridTextBoxColumn22.MappingName = "MW";
			this.dataGridTextBoxColumn22.NullText = "";
			this.dataGridTextBoxColumn22.Width = 100;
			//
			// dataGridTextBoxColumnRZXH
			//
			this.dataGridTextBoxColumnRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnRZXH.MappingName = "RZXH";
			this.dataGridTextBoxColumnRZXH.Width = 90;
			this.dataGridTextBoxColumnRZXH.NullText = "";
			//
			// dataGridTextBoxColumnWSHZFSPC
			//
			this.dataGridTextBoxColumnWSHZFSPC.HeaderText = "发送批次";
			this.dataGridTextBoxColumnWSHZFSPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnWSHZFSPC.Width = 90;
			// FSPC, and SY below, leave NullText at the column style's default.
			this.dataGridTextBoxColumnWSHZFSPC.MappingName="FSPC";

			this.dataGridTextBoxColumnWSHZSY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnWSHZSY.HeaderText = "索引码";
			this.dataGridTextBoxColumnWSHZSY.MappingName = "SY";
			this.dataGridTextBoxColumnWSHZSY.Width = 100;
		}
		/// <summary>
		/// hyManager and manager both return GetManagerInstance() on each access; this control
		/// caches nothing from the manager.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager hyManager
		{
			get{return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();}
		}
		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get{return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();}
		}
		public void RefreshData()
		{
			// The flag is set last, so if loading throws it stays false and the next call tries
			// again; while it is true, calls do nothing.
			if(hyManager.TZWSHZDataValid==false)
			{
				invoiceData.LoadWSHZData(hyManager.CurrentAccount.Dzbszhh,dataSet);
				// Reselects after the table is refilled, before the status bar reads Position and
				// Count.
				dataGridWSHZ.RefreshSelect();
				this.RefreshStatusBar();
				hyManager.TZWSHZDataValid=true;
			}
		}

		private void dataGridWSHZ_OnSelectRowChanged(object sender, EventArgs e)
		{
			// Selection changes update only the row panel; the count and totals change only
			// through RefreshStatusBar.
			this.Position =dataGridWSHZ.Position;
		}
		public void EditFP()
		{
			// Editing is always refused with a message; the grid is also read-only.
			MessageBox.Show(this,"不能修改尚未收到回执的发票！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
		public void DeleteFP()
		{
				// An empty grid, or no current row (Position -1), stops here before any row is
				// read.
				if(dataGridWSHZ.Count ==0 || dataGridWSHZ.Position <0) 
				{
					MessageBox.Show(this, "未选定行！", Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				// Asks the binding context with the grid's own DataSource and DataMember, so
				// cm.Current is the row the grid has selected.
				BindingManagerBase cm=dataGridWSHZ.BindingContext[dataGridWSHZ.DataSource,dataGridWSHZ.DataMember ];
				DataRowView dr=(DataRowView)cm.Current;
				// ZHH and FSSJ have no column style, so they are hidden in the grid but still
				// present on the row.
				string sbbh=dr["ZHH"] as string;
				string fpdm=dr["FPDM"] as string;
				string fphm=dr["FPHM"] as string;
			
				// Blocks deletion until 31 days after FSSJ, measured against the server date
				// rather than the local clock: sent on day 1 with the server on day 20 gives 32 >
				// 20, refused; on day 32 the test is not strictly greater, so deletion is allowed.
				if(((DateTime)dr["FSSJ"]).AddDays(31) > hyManager.ServerDate )
				{
					MessageBox.Show(this, "不能删除发送日期在31天以内的未收到回执发票！", Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return;
				}
				if (MessageBox.Show(this, "是否删除该发票！", Application.ProductName, MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// The index is saved before the row goes, so the selection can be put back at
					// the same position.
					int pos=dataGridWSHZ.Position;
					// The store is changed first; if that throws, the table row is not deleted.
					this.invoiceData.DeleteDKLRow(sbbh,fpdm,fphm);
					dr.Row.Delete();
					dataGridWSHZ.Position=pos;
					RefreshStatusBar();
				}
		}

		/// <summary>
		/// Grid delete requests get the same checks and confirmation as DeleteFP.
		/// </summary>
		private void dataGridWSHZ_OnDeleteRow(object sender, System.EventArgs e)
		{
			DeleteFP();
		}
		private void RefreshStatusBar()
		{
			this.Position=dataGridWSHZ.Position;
			this.FPFS=dataGridWSHZ.Count;
			// SUM over a table with no rows yields DBNull, turned into 0 here; the cast requires
			// SE to be a decimal column.
			object hj =dataTableDKL.Compute("SUM(SE)",String.Empty);
			if(hj==System.DBNull.Value)
				this.SEHJ =0;
			else
				this.SEHJ=(decimal)hj;
			// Same handling for JE: DBNull becomes 0, otherwise a decimal is expected.
			hj =dataTableDKL.Compute("SUM(JE)",String.Empty);
			if(hj==System.DBNull.Value)
				this.JEHJ =0;
			else
				this.JEHJ=(decimal)hj;
		}

		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			// A zero width is skipped, so the panels keep their last widths.
			if (statusBar.Width==0)
				return;
			// Three panels take a quarter each, rounded down, and SEHJ takes the rest so the total
			// matches the bar: width 401 gives 100, 100, 100 and 101.
			this.statusBarPanelPosition.Width=(int)(this.statusBar.Width*0.25);
			this.statusBarPanelFPFS.Width=(int)(this.statusBar.Width*0.25);
			this.statusBarPanelJEHJ.Width=(int)(this.statusBar.Width*0.25);
			this.statusBarPanelSEHJ.Width=this.statusBar.Width-this.statusBarPanelPosition.Width-this.statusBarPanelFPFS.Width-this.statusBarPanelJEHJ.Width;

		}
		private int Position
		{
			set
			{
				// -1 means no row and shows the label alone; otherwise the 0-based position is
				// shown 1-based, so 0 becomes 第1行.
				if (value==-1)
					statusBarPanelPosition.Text =@"当前行：";
				else
					statusBarPanelPosition.Text =@"当前行：第"+(value+1).ToString()+"行";
			}
		}
		private int FPFS
		{
			set
			{
				// -1 shows the label alone; any other value is appended as the row count.
				if (value==-1)
					statusBarPanelFPFS.Text =@"行数：";
				else
					statusBarPanelFPFS.Text =@"行数："+value.ToString();
			}
		}
		private decimal JEHJ
		{
			set
			{
				// A zero total shows the label with no number; other values use the n format, with
				// group separators and two decimals.
				if (value==0)
					statusBarPanelJEHJ.Text =@"金额合计：";
				else
					statusBarPanelJEHJ.Text =@"金额合计："+value.ToString("n");
			}
		}
		private decimal SEHJ
		{
			set
			{
				// Same rule as JEHJ: zero shows only the label.
				if (value==0)
					statusBarPanelSEHJ.Text =@"税额合计：";
				else
					statusBarPanelSEHJ.Text ="税额合计：" +value.ToString("n");
			}
		}

	}
}
