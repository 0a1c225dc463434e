/*
 * A WinForms user control that shows ledger query results in a read-only grid bound to a table
 * named "DKL", and puts a hint made of two labels and a link over the grid when there is nothing
 * to show. QueryFP asks a query dialog for criteria, has InvoiceData load the result into the
 * control's own DataSet, and rebinds the grid to it. Set_CX instead binds the grid to a filtered
 * view of the manager's DataSet. EditFP and DeleteFP act on the grid's current row through its
 * CurrencyManager, refuse some rows by their RZZT code, and then refresh the status bar's
 * position, row count and money sums. Validity flags on the manager instance link this view to
 * others: RefreshData clears this view when its flag is false, and an edit clears the flags of
 * three other ledger views.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace Prisavex.Ralnevio.App.HY
{
	public class UserControlTZCX : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Read-only grid that both query paths bind to; its table style starts with the designer
		/// mapping "TableTZCX", which the constructor replaces with "DKL".
		/// </summary>
		TZDataGridBase dataGridTZCX;
		System.Windows.Forms.DataGridTableStyle dataGridTableStyleTZCX;
		System.Windows.Forms.Label labelCX1;
		System.Windows.Forms.LinkLabel linklableCX;
		System.Windows.Forms.Label labelCX2;
		System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
		System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
		System.Windows.Forms.StatusBar statusBar;
		private System.Data.DataSet dataSet;
		/// <summary>
		/// The control's own result table: QueryFP loads into it, and RefreshStatusBar and
		/// RefreshData work on it rather than on the manager's table.
		/// </summary>
		private Prisavex.Ralnevio.Manager.DataTableDKL dataTableDKL;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXSMPC;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXXH;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXRZZT;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXLRSJ;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXFPDM;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXFPHM;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXXFSBH;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXKPRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnTZCXJE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnTZCXSE;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXFSSJ;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXMW;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXSY;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXFSPC;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnTZCXRZXH;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnCZY;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnFPZL;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// One query dialog is created with the control and reused by every QueryFP call.
		/// </summary>
		FormTzcx formcx = new FormTzcx();

		/// <summary>
		/// Runs the load for QueryFP and the store-side delete for DeleteFP.
		/// </summary>
		Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();

		public UserControlTZCX()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			// Must run after InitializeComponent, because it adds its columns to the table style
			// created there; it also reads the manager's VersionType to choose the column set.
			InitializeTZCXDataGrid();

			dataSet=new DataSet();
			dataTableDKL=new Prisavex.Ralnevio.Manager.DataTableDKL();
			dataSet.Tables.Add(dataTableDKL);

			// Binding is set up after the table is added; the DataMember "DKL" and the table style
			// MappingName must both match the table name, or the grid falls back to default
			// columns. The style is named first: Mono's grid adds a column for every other field
			// to a style named after binding.
			dataGridTableStyleTZCX.MappingName="DKL";
			dataGridTZCX.DataSource = dataSet;
			dataGridTZCX.DataMember = "DKL";

			// OnSelectRowChanged and OnDeleteRow are events of TZDataGridBase; they are wired
			// here, after binding, so they act on the DKL binding.
			dataGridTZCX.OnSelectRowChanged+=new EventHandler(dataGridTZCX_OnSelectRowChanged);
			dataGridTZCX.DoubleClick+=new EventHandler(dataGridTZCX_DoubleClick);
			dataGridTZCX.OnDeleteRow+=new EventHandler(dataGridTZCX_OnDeleteRow);

		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridTZCX = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataGridTableStyleTZCX = new System.Windows.Forms.DataGridTableStyle();
			this.labelCX1 = new System.Windows.Forms.Label();
			this.linklableCX = new System.Windows.Forms.LinkLabel();
			this.labelCX2 = new System.Windows.Forms.Label();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.dataGridTZCX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridTZCX
			// 
			this.dataGridTZCX.BackColor = System.Drawing.Color.White;
			this.dataGridTZCX.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridTZCX.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridTZCX.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.dataGridTZCX.CaptionVisible = false;
			this.dataGridTZCX.DataMember = "TableTZCX";
			this.dataGridTZCX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridTZCX.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.dataGridTZCX.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTZCX.Location = new System.Drawing.Point(0, 0);
			this.dataGridTZCX.Name = "dataGridTZCX";
			this.dataGridTZCX.Position = -1;
			this.dataGridTZCX.ReadOnly = true;
			this.dataGridTZCX.RowHeaderWidth = 20;
			this.dataGridTZCX.SelectedRowIndex = -1;
			this.dataGridTZCX.Size = new System.Drawing.Size(416, 256);
			this.dataGridTZCX.TabIndex = 0;
			this.dataGridTZCX.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									  this.dataGridTableStyleTZCX});
			// 
			// dataGridTableStyleTZCX
			// 
			this.dataGridTableStyleTZCX.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyleTZCX.DataGrid = this.dataGridTZCX;
			this.dataGridTableStyleTZCX.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyleTZCX.MappingName = "TableTZCX";
			this.dataGridTableStyleTZCX.ReadOnly = true;
			this.dataGridTableStyleTZCX.RowHeadersVisible = false;
			// 
			// labelCX1
			// 
			this.labelCX1.AutoSize = true;
			this.labelCX1.BackColor = System.Drawing.SystemColors.Info;
			this.labelCX1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelCX1.Location = new System.Drawing.Point(5, 24);
			this.labelCX1.Name = "labelCX1";
			this.labelCX1.Size = new System.Drawing.Size(91, 17);
			this.labelCX1.TabIndex = 1;
			this.labelCX1.Text = "请点击工具栏上";
			this.labelCX1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// linklableCX
			// 
			this.linklableCX.AutoSize = true;
			this.linklableCX.BackColor = System.Drawing.SystemColors.Info;
			this.linklableCX.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.linklableCX.Location = new System.Drawing.Point(92, 24);
			this.linklableCX.Name = "linklableCX";
			this.linklableCX.Size = new System.Drawing.Size(66, 17);
			this.linklableCX.TabIndex = 2;
			this.linklableCX.TabStop = true;
			this.linklableCX.Text = "[台帐查询]";
			this.linklableCX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linklableCX.Click += new System.EventHandler(this.linklableCX_Click);
			// 
			// labelCX2
			// 
			this.labelCX2.AutoSize = true;
			this.labelCX2.BackColor = System.Drawing.SystemColors.Info;
			this.labelCX2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelCX2.Location = new System.Drawing.Point(154, 24);
			this.labelCX2.Name = "labelCX2";
			this.labelCX2.Size = new System.Drawing.Size(79, 17);
			this.labelCX2.TabIndex = 3;
			this.labelCX2.Text = "按钮查询台帐";
			this.labelCX2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
			// UserControlTZCX
			// 
			this.Controls.Add(this.labelCX1);
			this.Controls.Add(this.linklableCX);
			this.Controls.Add(this.labelCX2);
			this.Controls.Add(this.dataGridTZCX);
			this.Controls.Add(this.statusBar);
			this.Name = "UserControlTZCX";
			this.Size = new System.Drawing.Size(416, 256);
			((System.ComponentModel.ISupportInitialize)(this.dataGridTZCX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private void InitializeTZCXDataGrid()
		{
			this.dataGridTextBoxColumnTZCXSMPC = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXXH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXRZZT = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXLRSJ = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXFPDM = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXFPHM = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXXFSBH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXKPRQ = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			// The numbers passed to the two money columns are used as given; the columns' Format
			// is set further down.
			this.dataGridTextBoxColumnTZCXJE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(29);
			this.dataGridTextBoxColumnTZCXSE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(30);
			this.dataGridTextBoxColumnTZCXFSSJ = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXMW = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXSY = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXFSPC = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnTZCXRZXH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnCZY = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnFPZL = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			// 
			// dataGridTableStyleTZCX
			// 

			if (manager.VersionType == Manager.VersionType.Advanced)
			{
				// Advanced version: 17 columns, with the operator name column CZY first.
				this.dataGridTableStyleTZCX.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																														 this.dataGridTextBoxColumnCZY,
																														 this.dataGridTextBoxColumnTZCXFPDM,
																														 this.dataGridTextBoxColumnTZCXFPHM,
																														 this.dataGridTextBoxColumnTZCXRZZT,
																														 this.dataGridTextBoxColumnTZCXLRSJ,
																														 this.dataGridTextBoxColumnTZCXXFSBH,
																														 this.dataGridTextBoxColumnTZCXKPRQ,
																														 this.dataGridTextBoxColumnTZCXJE,
																														 this.dataGridTextBoxColumnTZCXSE,
																														 this.dataGridTextBoxColumnTZCXFSPC,
																														 this.dataGridTextBoxColumnTZCXSMPC,
																														 this.dataGridTextBoxColumnTZCXXH,
																														 this.dataGridTextBoxColumnTZCXFSSJ,
																														 this.dataGridTextBoxColumnTZCXMW,
																														 this.dataGridTextBoxColumnTZCXRZXH,
																														 this.dataGridTextBoxColumnTZCXSY,
																														 this.dataGridTextBoxColumnFPZL});
			}
			else
			{
				// Other versions: the same order minus the operator column, so 16 columns.
				this.dataGridTableStyleTZCX.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																														 this.dataGridTextBoxColumnTZCXFPDM,
																														 this.dataGridTextBoxColumnTZCXFPHM,
																														 this.dataGridTextBoxColumnTZCXRZZT,
																														 this.dataGridTextBoxColumnTZCXLRSJ,
																														 this.dataGridTextBoxColumnTZCXXFSBH,
																														 this.dataGridTextBoxColumnTZCXKPRQ,
																														 this.dataGridTextBoxColumnTZCXJE,
																														 this.dataGridTextBoxColumnTZCXSE,
																														 this.dataGridTextBoxColumnTZCXFSPC,
																														 this.dataGridTextBoxColumnTZCXSMPC,
																														 this.dataGridTextBoxColumnTZCXXH,
																														 this.dataGridTextBoxColumnTZCXFSSJ,
																														 this.dataGridTextBoxColumnTZCXMW,
																														 this.dataGridTextBoxColumnTZCXRZXH,
																														 this.dataGridTextBoxColumnTZCXSY,
																														 this.dataGridTextBoxColumnFPZL});
			}

			// 
			// dataGridTextBoxColumnFPZL
			// 
			this.dataGridTextBoxColumnFPZL.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPZL.Format = "";
			this.dataGridTextBoxColumnFPZL.FormatInfo = null;
			this.dataGridTextBoxColumnFPZL.HeaderText = "发票种类";
			// Shows the name column FPZLMC; the grid carries no matching code column.
			this.dataGridTextBoxColumnFPZL.MappingName = "FPZLMC";
			this.dataGridTextBoxColumnFPZL.NullText = "";
			this.dataGridTextBoxColumnFPZL.ReadOnly = true;
			this.dataGridTextBoxColumnFPZL.Width = 220;
			// 
			// dataGridTextBoxColumnTZCXSMPC
			// 
			this.dataGridTextBoxColumnTZCXSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXSMPC.Format = "";
			this.dataGridTextBoxColumnTZCXSMPC.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXSMPC.HeaderText = "扫描批次";
			this.dataGridTextBoxColumnTZCXSMPC.MappingName = "SMPC";
			this.dataGridTextBoxColumnTZCXSMPC.NullText = "";
			this.dataGridTextBoxColumnTZCXSMPC.ReadOnly = true;
			this.dataGridTextBoxColumnTZCXSMPC.Width = 80;
			// 
			// dataGridTextBoxColumnTZCXXH
			// 
			this.dataGridTextBoxColumnTZCXXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXXH.NullText = "";
			// Row number is read from the column FLD1.
			this.dataGridTextBoxColumnTZCXXH.MappingName = "FLD1";
			this.dataGridTextBoxColumnTZCXXH.HeaderText = "序号";
			this.dataGridTextBoxColumnTZCXXH.Width = 65;
			// 
			// dataGridTextBoxColumnTZCXRZZT
			// 
			this.dataGridTextBoxColumnTZCXRZZT.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXRZZT.Format = "";
			this.dataGridTextBoxColumnTZCXRZZT.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXRZZT.HeaderText = "认证状态";
			// The grid shows the status name RZZTMC, while EditFP and DeleteFP test the raw code
			// in RZZT.
			this.dataGridTextBoxColumnTZCXRZZT.MappingName = "RZZTMC";
			this.dataGridTextBoxColumnTZCXRZZT.NullText = "";
			this.dataGridTextBoxColumnTZCXRZZT.ReadOnly = true;
			this.dataGridTextBoxColumnTZCXRZZT.Width = 100;
			// 
			// dataGridTextBoxColumnTZCXLRSJ
			// 
			this.dataGridTextBoxColumnTZCXLRSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// Entry time is shown as a date only, with no time of day.
			this.dataGridTextBoxColumnTZCXLRSJ.Format = "yyyy-MM-dd";
			this.dataGridTextBoxColumnTZCXLRSJ.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXLRSJ.HeaderText = "录入日期";
			this.dataGridTextBoxColumnTZCXLRSJ.MappingName = "LRSJ";
			this.dataGridTextBoxColumnTZCXLRSJ.NullText = "";
			this.dataGridTextBoxColumnTZCXLRSJ.ReadOnly = true;
			this.dataGridTextBoxColumnTZCXLRSJ.Width = 75;
			// 
			// dataGridTextBoxColumnCZY
			// 
			this.dataGridTextBoxColumnCZY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCZY.HeaderText = "操作员";
			this.dataGridTextBoxColumnCZY.MappingName = "CZYXM";
			this.dataGridTextBoxColumnCZY.Width = 75;
			this.dataGridTextBoxColumnCZY.NullText = "";
			// 
			// dataGridTextBoxColumnTZCXFPDM
			// 
			this.dataGridTextBoxColumnTZCXFPDM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXFPDM.Format = "";
			this.dataGridTextBoxColumnTZCXFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnTZCXFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnTZCXFPDM.NullText = "";
			this.dataGridTextBoxColumnTZCXFPDM.Width = 75;
			// 
			// dataGridTextBoxColumnTZCXFPHM
			// 
			this.dataGridTextBoxColumnTZCXFPHM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXFPHM.Format = "";
			this.dataGridTextBoxColumnTZCXFPHM.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXFPHM.HeaderText = "发票号码";
			this.dataGridTextBoxColumnTZCXFPHM.MappingName = "FPHM";
			this.dataGridTextBoxColumnTZCXFPHM.NullText = "";
			this.dataGridTextBoxColumnTZCXFPHM.Width = 75;
			// 
			// dataGridTextBoxColumnTZCXXFSBH
			// 
			this.dataGridTextBoxColumnTZCXXFSBH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXXFSBH.Format = "";
			this.dataGridTextBoxColumnTZCXXFSBH.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXXFSBH.HeaderText = "销方识别号";
			this.dataGridTextBoxColumnTZCXXFSBH.MappingName = "XFSBH";
			this.dataGridTextBoxColumnTZCXXFSBH.NullText = "";
			this.dataGridTextBoxColumnTZCXXFSBH.Width = 120;
			// 
			// dataGridTextBoxColumnTZCXKPRQ
			// 
			this.dataGridTextBoxColumnTZCXKPRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// Issue date: four-digit year, month without a leading zero, day padded to two digits.
			this.dataGridTextBoxColumnTZCXKPRQ.Format = "yyyy年M月dd日";
			this.dataGridTextBoxColumnTZCXKPRQ.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXKPRQ.HeaderText = "开票日期";
			this.dataGridTextBoxColumnTZCXKPRQ.MappingName = "KPRQ";
			this.dataGridTextBoxColumnTZCXKPRQ.NullText = "";
			this.dataGridTextBoxColumnTZCXKPRQ.Width = 90;
			// 
			// dataGridTextBoxColumnTZCXJE
			// 
			this.dataGridTextBoxColumnTZCXJE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// As a .NET custom numeric format this always gives two decimals and no group
			// separators; 1234.5 shows as 1234.50 and 0.05 as 0.05.
			this.dataGridTextBoxColumnTZCXJE.Format = "##0.#0";
			this.dataGridTextBoxColumnTZCXJE.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXJE.HeaderText = "金额";
			// DisplayJE and DisplaySE are also the columns RefreshStatusBar adds up, so renaming
			// one means changing both places.
			this.dataGridTextBoxColumnTZCXJE.MappingName = "DisplayJE";
			this.dataGridTextBoxColumnTZCXJE.NullText = "";
			this.dataGridTextBoxColumnTZCXJE.Width = 75;
			// 
			// dataGridTextBoxColumnTZCXSE
			// 
			this.dataGridTextBoxColumnTZCXSE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXSE.Format = "##0.#0";
			this.dataGridTextBoxColumnTZCXSE.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXSE.HeaderText = "税额";
			this.dataGridTextBoxColumnTZCXSE.MappingName = "DisplaySE";
			this.dataGridTextBoxColumnTZCXSE.NullText = "";
			this.dataGridTextBoxColumnTZCXSE.Width = 75;
			// 
			// dataGridTextBoxColumnTZCXFSSJ
			// 
			this.dataGridTextBoxColumnTZCXFSSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXFSSJ.Format = "";
			this.dataGridTextBoxColumnTZCXFSSJ.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXFSSJ.HeaderText = "发送时间";
			this.dataGridTextBoxColumnTZCXFSSJ.MappingName = "FSSJ";
			this.dataGridTextBoxColumnTZCXFSSJ.NullText = "";
			this.dataGridTextBoxColumnTZCXFSSJ.Width = 75;
			// 
			// dataGridTextBoxColumnTZCXMW
			// 
			this.dataGridTextBoxColumnTZCXMW.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXMW.Format = "";
			this.dataGridTextBoxColumnTZCXMW.FormatInfo = null;
			this.dataGridTextBoxColumnTZCXMW.HeaderText = "密文";
			this.dataGridTextBoxColumnTZCXMW.MappingName = "MW";
			this.dataGridTextBoxColumnTZCXMW.NullText = "";
			this.dataGridTextBoxColumnTZCXMW.Width = 75;
			// 
			// dataGridTextBoxColumnTZCXSY
			// 
			this.dataGridTextBoxColumnTZCXSY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// Unlike most columns here no NullText is set, so a null index shows the column
			// style's default null text.
			this.dataGridTextBoxColumnTZCXSY.HeaderText = "索引码";
			this.dataGridTextBoxColumnTZCXSY.MappingName = "SY";
			this.dataGridTextBoxColumnTZCXSY.Width = 100;
			// 
			// dataGridTextBoxColumnTZCXFSPC
			// 
			this.dataGridTextBoxColumnTZCXFSPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXFSPC.HeaderText = "发送批次";
			this.dataGridTextBoxColumnTZCXFSPC.MappingName = "FSPC";
			this.dataGridTextBoxColumnTZCXFSPC.Width = 100;
			this.dataGridTextBoxColumnTZCXFSPC.NullText = "";
			// 
			// dataGridTextBoxColumnTZCXRZXH
			// 
			this.dataGridTextBoxColumnTZCXRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnTZCXRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnTZCXRZXH.MappingName = "RZXH";
			this.dataGridTextBoxColumnTZCXRZXH.Width = 100;
			this.dataGridTextBoxColumnTZCXRZXH.NullText = "";
		}

		/// <summary>
		/// hyManager and manager both call GetManagerInstance on every access; nothing is cached in
		/// this control.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager hyManager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}

		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}

		/// <summary>
		/// 设置台帐查询结果
		/// </summary>
		/// <param name="cmdtext">查询条件。为null或Length为0时，全局赋值</param>
		public void Set_CX(string cmdtext)
		{
			// A DataViewManager over the manager's DataSet lets the DKL view get a row filter
			// without touching the table's own default view.
			DataViewManager dvm;
			dvm = new DataViewManager(hyManager.DataSetManager);
			// cmdtext is a DataView filter expression; null or empty applies no filter, so every
			// row is shown.
			dvm.DataViewSettings["DKL"].RowFilter = cmdtext;
			
			dataGridTZCX.SetDataBinding(dvm, "DKL");
			
			// The same expression is run through DataTable.Select only to count matches; zero
			// matches shows the hint instead of an empty grid.
			if(hyManager.DataSetManager.DataTableDKL.Select(cmdtext).Length == 0)
			{
				labelCX1.Visible=true;
				labelCX2.Visible=true;
				linklableCX.Visible=true;
				// The grid fills the whole control, so the hint controls are brought to the front
				// to be seen over it.
				labelCX1.BringToFront();
				linklableCX.BringToFront();
				labelCX2.BringToFront();
			}
			else
			{
				labelCX1.Visible=false;
				labelCX2.Visible=false;
				linklableCX.Visible=false;
				dataGridTZCX.RefreshSelect();
			}
		}

		private void linklableCX_Click(object sender, System.EventArgs e)
		{
			QueryFP();
		}

		public void QueryFP()
		{
			// Nothing changes unless the dialog closes with OK; cancelling keeps the previous
			// results and binding.
			if(formcx.ShowDialog(this)==DialogResult.OK)
			{
				// The query result is loaded into this control's own dataSet, and the grid is bound
				// back to it, since Set_CX may have bound it to the manager's DataSet.
				invoiceData.LoadTZCXResult(formcx.SQLSELECT, dataSet);
				dataGridTZCX.SetDataBinding(dataSet, "DKL");
				// With no rows the hint comes back and the user is told to change the criteria;
				// the status bar and the valid flag are updated in both cases.
				if(dataTableDKL.Rows.Count>0)
				{
					labelCX1.Visible=false;
					labelCX2.Visible=false;
					linklableCX.Visible=false;
					dataGridTZCX.RefreshSelect();
				}
				else
				{
					labelCX1.Visible=true;
					labelCX2.Visible=true;
					linklableCX.Visible=true;
					MessageBox.Show(this, "没有符合条件的发票，请重新选择查询条件再查。",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				RefreshStatusBar();
				// Marks this view current, so a later RefreshData does not clear the results just
				// loaded.
				hyManager.TZCXDataValid=true;
			}
		}

		public void RefreshData()
		{
			// Another view sets TZCXDataValid to false; this clears the local results once and
			// sets the flag back, so repeated calls do nothing until it is cleared again.
			if(!hyManager.TZCXDataValid)
			{
				dataTableDKL.Clear();
				labelCX1.Visible=true;
				labelCX2.Visible=true;
				linklableCX.Visible=true;
				hyManager.TZCXDataValid=true;
			}
		}

		private void dataGridTZCX_OnSelectRowChanged(object sender, EventArgs e)
		{
			// Copies the grid position into the status bar; the Position setter turns it into a
			// 1-based row text.
			Position=dataGridTZCX.Position;
		}

		private void dataGridTZCX_DoubleClick(object sender, EventArgs e)
		{
			// Mouse coordinates are converted to grid client space before the hit test; a
			// double-click on a header or on empty space is ignored, and only a cell opens the
			// editor.
			System.Drawing.Point myPoint=dataGridTZCX.PointToClient(Control.MousePosition);
			DataGrid.HitTestInfo hti = dataGridTZCX.HitTest(myPoint);
			if(hti.Type!=DataGrid.HitTestType.Cell)
				return;
			EditFP();
		}

		private void dataGridTZCX_OnDeleteRow(object sender, EventArgs e)
		{
			// Forwards the grid's delete request, so the same status checks and confirmations
			// apply as in a direct DeleteFP call.
			DeleteFP();
		}


		public void EditFP()
		{
			// Guards against an empty grid or no current row before the CurrencyManager is read,
			// because Current has no row in either case.
			if(dataGridTZCX.Count==0 || dataGridTZCX.Position<0)
			{
				MessageBox.Show(this, "未选定行！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			CurrencyManager myCurrencyManager;
			// The CurrencyManager is taken from whatever the grid is bound to now, either the
			// local DataSet or the manager's view, so editing works after either query path.
			myCurrencyManager=(CurrencyManager)dataGridTZCX.BindingContext[dataGridTZCX.DataSource, dataGridTZCX.DataMember];			
			DataRow dataRow=((DataRowView)myCurrencyManager.Current).Row;
			// The "as" cast gives null for DBNull; null matches none of the codes below, so such a
			// row may be edited.
			string rzzt=dataRow["RZZT"] as string;

			// Codes 01, 10 and 13 are refused with one message, and 12 with its own message; every
			// other code goes on to the edit form.
			if(rzzt=="01" || rzzt=="10" || rzzt=="13")
			{
				MessageBox.Show(this, "不能修改该数据！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			else if(rzzt=="12")
			{
				MessageBox.Show(this, "两次认证未通过发票不能再次修改和认证！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			// The form gets the CurrencyManager, so it edits the current row of the bound table in
			// place; AllowNavigate false keeps it on that one row.
			FormFpxg f=new FormFpxg();
			f.TableName="DKL";
			f.BM=myCurrencyManager;
			f.AllowNavigate=false;
			f.ShowDialog(this);
			// These flags are cleared however the form was closed, so the other ledger views
			// reload even if nothing changed.
			hyManager.TZWFSDataValid=false;
			hyManager.TZRZWTGDataValid=false;
			hyManager.TZQTFPDataValid=false;

			RefreshStatusBar();
		}

		public void DeleteFP()
		{
			if(dataGridTZCX.Count==0 || dataGridTZCX.Position<0)
			{
				MessageBox.Show(this, "未选定行！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			CurrencyManager myCurrencyManager;
			// Key fields are read before any dialog, since the row is deleted at the end and its
			// values are needed for the store-side delete.
			myCurrencyManager=(CurrencyManager)dataGridTZCX.BindingContext[dataGridTZCX.DataSource, dataGridTZCX.DataMember];
			DataRowView dataRowView=(DataRowView)myCurrencyManager.Current;
			string zhh=dataRowView["ZHH"] as string;
			string fpdm=dataRowView["FPDM"] as string;
			string fphm=dataRowView["FPHM"] as string;
			string rzzt=dataRowView["RZZT"] as string;
			// LRSJ must hold a DateTime; the unboxing cast throws on DBNull before any status
			// check runs.
			DateTime lrsj=(DateTime)dataRowView["LRSJ"];
			if(rzzt=="10")
			{
				// For codes 10 and 01, deletion is refused while FSSJ plus 31 days is later than
				// the server date, time of day included. Sent 20 days ago gives 11 days in the
				// future, so it is refused; sent 40 days ago gives 9 days in the past, so it is
				// allowed; exactly 31 days is not later, so it is allowed.
				if(((DateTime)dataRowView["FSSJ"]).AddDays(31) > hyManager.ServerDate)
				{
					MessageBox.Show(this, "不能删除发送日期在31天以内的认证通过发票！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
			}
			else if(rzzt=="01")
			{
				if(((DateTime)dataRowView["FSSJ"]).AddDays(31) > hyManager.ServerDate)
				{
					MessageBox.Show(this, "不能删除发送日期在31天以内的未收到回执发票！",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
			}
			else if(rzzt=="11")
			{
				//第二种情况删除发票，在同一个月内将无法第二次认证。
				if(lrsj.Year==hyManager.ServerDate.Year && lrsj.Month==hyManager.ServerDate.Month && hyManager.CurrentAccount.TSXG)
				{
					MessageBox.Show(this, "不能删除第一次认证未通过的发票，请确保将发票信息修改正确后，再次发送认证。请注意，如果第二次认证仍未通过，则需要到税务机关受理大厅进行认证。",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
			}
			else if(rzzt=="12")
			{
				//第二种情况删除发票，在同一个月内将无法第二次认证。
				if(lrsj.Year==hyManager.ServerDate.Year && lrsj.Month==hyManager.ServerDate.Month && hyManager.CurrentAccount.TSXG)
				{
					// Same condition as code 11, but here the user may go on: the default button
					// is No, a Yes must follow, and then FormFPDeleteConfirm for this row must
					// return OK.
					if(MessageBox.Show(this, "不能删除第一次认证未通过的发票，请确保将发票信息修改正确后，再次发送认证。请注意，如果第二次认证仍未通过，则需要到税务机关受理大厅进行认证。",Application.ProductName,MessageBoxButtons.YesNo,MessageBoxIcon.Error,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
						return;
					else
					{
						FormFPDeleteConfirm formFPDeleteConfirm=new FormFPDeleteConfirm();
						formFPDeleteConfirm.DKLDataRow=dataRowView.Row;
						if(formFPDeleteConfirm.ShowDialog(this)!=DialogResult.OK)
							return;
					}
				}
			}
			// Every path that gets this far, any status code included, still needs this final Yes.
			if(MessageBox.Show(this, "是否删除该发票！",Application.ProductName,MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
			{
				// The index is saved because deleting the row changes the bound list; it is put
				// back after the delete so the selection stays at the same index.
				int currentPosition=dataGridTZCX.Position;
				// The store is deleted first; if that call throws, Row.Delete is never reached and
				// the row stays in the grid.
				invoiceData.DeleteDKLRow(zhh,fpdm,fphm);
				dataRowView.Row.Delete();
				dataGridTZCX.Position=currentPosition;
				RefreshStatusBar();
			}
		}

		/// <summary>
		/// Called after a query, an edit or a delete; the count and position come from the grid's
		/// binding, but the sums come from the local dataTableDKL.
		/// </summary>
		private void RefreshStatusBar()
		{
			Position=dataGridTZCX.Position;
			FPFS=dataGridTZCX.Count;

			object jeObject,seObject;
			// Compute returns DBNull when no row has a value, so each sum is checked before
			// casting.
			seObject=dataTableDKL.Compute("SUM(DisplaySE)",string.Empty);
			// A zero sum leaves the panel with its caption only, through the JEHJ and SEHJ
			// setters.
			if(seObject==System.DBNull.Value)
				SEHJ=0;
			else
				SEHJ=(decimal)seObject;
			jeObject=dataTableDKL.Compute("SUM(DisplayJE)",string.Empty);
			if(jeObject==System.DBNull.Value)
				JEHJ=0;
			else
				JEHJ=(decimal)jeObject;

		}

		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			// A zero width, such as before layout, is skipped so no panel is set to zero width.
			if(statusBar.Width==0)
				return;
			// Three panels get a quarter each, truncated, and the last gets the remainder, so the
			// four always add up to the bar width. Width 370 gives 92, 92, 92 and 94.
			statusBarPanelPosition.Width=(int)(statusBar.Width*0.25);
			statusBarPanelFPFS.Width=(int)(statusBar.Width*0.25);
			statusBarPanelJEHJ.Width=(int)(statusBar.Width*0.25);
			statusBarPanelSEHJ.Width=statusBar.Width-statusBarPanelPosition.Width-statusBarPanelFPFS.Width-statusBarPanelJEHJ.Width;
		}

		/// <summary>
		/// 状态栏显示当前描述符位置
		/// </summary>
		private int Position
		{
			set
			{
				// -1 means no current row and shows the caption only; otherwise the 0-based
				// position is shown 1-based, so position 0 reads as row 1.
				if(value==-1)
				statusBarPanelPosition.Text="当前行：";
				else
				statusBarPanelPosition.Text="当前行：第"+(value+1).ToString()+"行";
			}
		}

		/// <summary>
		/// 状态栏显示行数
		/// </summary>
		private int FPFS
		{
			set
			{
				// -1 shows the caption alone; any other value, zero included, is printed as the
				// row count.
				if(value==-1)
				statusBarPanelFPFS.Text="行数：";
				else
				statusBarPanelFPFS.Text="行数："+value.ToString();
			}
		}

		/// <summary>
		/// 状态栏显示金额合计
		/// </summary>
		private decimal JEHJ
		{
			set
			{
				// Zero shows the caption alone; other sums use the "n" format, with group
				// separators and the current culture's decimals, e.g. 1,234.50 under en-US.
				if(value==0)
					statusBarPanelJEHJ.Text="金额合计：";
				else
					statusBarPanelJEHJ.Text="金额合计："+value.ToString("n");
			}
		}

		/// <summary>
		/// 状态栏显示税额合计
		/// </summary>
		private decimal SEHJ
		{
			set
			{
				// Same rule as JEHJ: zero leaves the caption alone, and other sums are shown in
				// the "n" format.
				if(value==0)
					statusBarPanelSEHJ.Text="税额合计：";
				else
					statusBarPanelSEHJ.Text="税额合计："+value.ToString("n");
			}
		}

		/// <summary>
		/// PrintControlList 属性仅用于打印
		/// </summary>
		public System.Collections.ArrayList PrintControlList
		{
			get
			{
				// Each read builds a new list: the live grid plus two new labels that copy the
				// current sum texts at fixed positions. The labels are never added to this
				// control.
				System.Collections.ArrayList controlList=new System.Collections.ArrayList();
				controlList.Add(dataGridTZCX);
				
				Label labelJS=new Label();
				labelJS.Text=statusBarPanelJEHJ.Text;
				labelJS.Location=new Point(176, 8);
				labelJS.Name="labelJEHJ";
				labelJS.Size=new Size(64, 22);
				controlList.Add(labelJS);

				Label labelSE=new Label();
				labelSE.Text=statusBarPanelSEHJ.Text;
				labelSE.Location=new Point(376, 8);
				labelSE.Name="labelSEHJ";
				labelSE.Size=new Size(64, 22);
				controlList.Add(labelSE);
				
				return controlList;
			}
		}
	}
}
