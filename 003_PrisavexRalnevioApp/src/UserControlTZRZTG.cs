/*
 * Shows a read-only grid of invoices that passed authentication, filtered by a send-date range,
 * with row position, row count and amount and tax totals in a status bar. The constructor builds
 * the controls, defaults the range to the whole month that lies two days back, and binds the grid
 * to a DKL table held in a DataSet owned by this control. The query button clears the shared
 * TZRZTGDataValid flag on the manager and calls RefreshData, which reloads through invoiceData
 * only while that flag is false. Deleting goes through DeleteFP, which removes the row both
 * through invoiceData and in the local table and then recomputes the totals. Editing is always
 * refused.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.WinControls;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// UserControlTZRZTG 的摘要说明。
	/// </summary>
	public class UserControlTZRZTG : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dateTimePicker2;
		private Prisavex.Ralnevio.App.TZDataGridBase dataGrid1;
		/// <summary>
		/// Column order on screen comes from the AddRange calls in InitializeDataGrid. Each column
		/// binds to a DKL field by MappingName, and several of those names differ from the field
		/// suffix: XH maps to FLD1, LRRQ to LRSJ, JE to FHJE, SE to FHSE and CZY to CZYXM.
		/// </summary>
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFSPC;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSMPC;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnLRRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPDM;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPHM;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnXFSBH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnKPRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnJE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFSSJ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnMW;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCZY;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		/// <summary>
		/// Built in the constructor, not in InitializeComponent. The grid's DataSource and the
		/// currency-manager lookup in DeleteFP both use this same object.
		/// </summary>
		private System.Data.DataSet dataSet;
		private Prisavex.Ralnevio.Manager.DataTableDKL dataTableDKL;
		private System.Windows.Forms.Button buttonQuery;
		private System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		private System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
		private System.Windows.Forms.StatusBar statusBar;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Each control has its own instance. RefreshData loads through it and DeleteFP removes
		/// stored rows through it.
		/// </summary>
		private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();
		
		public UserControlTZRZTG()
		{
			InitializeComponent();

			// Must run after InitializeComponent, because it adds the column styles to
			// dataGridTableStyle1, which InitializeComponent creates.
			InitializeDataGrid();

			// Going back two days first means that on the 1st or 2nd of a month the default range
			// is still the previous month.
			DateTime Today = DateTime.Today.AddDays(-2);
			// Subtracting (Day - 1) days gives the first day of that month. For example, the 27th
			// gives the 1st.
			dateTimePicker1.Value = Today.AddDays(1-Today.Day);
			Today = Today.AddMonths(1);
			// Adding a month and then subtracting the new day number lands on the last day of the
			// original month, and AddMonths clamping keeps this right for long months. For
			// example, 27 Feb plus one month is 27 Mar, and minus 27 days is 28 Feb (non-leap). 31
			// Jan plus one month clamps to 28 Feb, and minus 28 days is 31 Jan.
			dateTimePicker2.Value = Today.AddDays(0 - Today.Day);

			// These handlers are wired after both initializers, so the grid and its style already
			// exist when any of them can fire.
			this.dataGrid1.DoubleClick += new System.EventHandler(this.dataGrid1_DoubleClick);
			this.dataGrid1.OnDeleteRow += new System.EventHandler(this.dataGrid1_OnDeleteRow);
			this.dataGrid1.OnSelectRowChanged += new System.EventHandler(this.dataGrid1_OnSelectRowChanged);
			
			dataSet = new DataSet();
			dataTableDKL = new DataTableDKL();
			dataSet.Tables.Add(dataTableDKL);
			// The table style's MappingName must equal this DataMember, or the grid ignores the
			// style and shows raw columns. It is named before binding: Mono's grid adds a column
			// for every other field to a style named after binding.
			this.dataGridTableStyle1.MappingName = "DKL";
			this.dataGrid1.DataSource = dataSet;
			this.dataGrid1.DataMember = "DKL";
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base call disposes the child controls added in InitializeComponent.
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		
		/// <summary>
		/// Creates the column styles, chooses which of them to show by version type, and then sets
		/// their binding and appearance. Every style is created even when it is not added, so the
		/// property setters further down never hit null.
		/// </summary>
		private void InitializeDataGrid()
		{
			this.dataGridTextBoxColumnFSPC	= new DataGridFormattableTextBoxColumn(0);
			this.dataGridTextBoxColumnSMPC = new DataGridFormattableTextBoxColumn( 1 );
			this.dataGridTextBoxColumnXH = new DataGridFormattableTextBoxColumn( 2 );
			this.dataGridTextBoxColumnLRRQ = new DataGridFormattableTextBoxColumn( 3 );
			this.dataGridTextBoxColumnFPDM = new DataGridFormattableTextBoxColumn( 4 );
			this.dataGridTextBoxColumnFPHM = new DataGridFormattableTextBoxColumn( 5 );
			this.dataGridTextBoxColumnXFSBH = new DataGridFormattableTextBoxColumn( 6 );
			this.dataGridTextBoxColumnKPRQ = new DataGridFormattableTextBoxColumn( 7 );
			this.dataGridTextBoxColumnJE = new DataGridFormattableTextBoxColumn( 8 );
			this.dataGridTextBoxColumnSE = new DataGridFormattableTextBoxColumn( 9 );
			this.dataGridTextBoxColumnFSSJ = new DataGridFormattableTextBoxColumn( 10 );
			this.dataGridTextBoxColumnMW = new DataGridFormattableTextBoxColumn( 11 );
			this.dataGridTextBoxColumnSY = new DataGridFormattableTextBoxColumn( 12 );
			this.dataGridTextBoxColumnRZXH = new DataGridFormattableTextBoxColumn( 13 );
			this.dataGridTextBoxColumnCZY = new DataGridFormattableTextBoxColumn( 14 );

			// In the DaYun version the operator column (CZY) is shown right after the entry-date
			// column. In every other version it is configured below but never added to the table
			// style, so it does not appear.
			if(manager.VersionType == VersionType.DaYun)
			{
				this.dataGridTableStyle1.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
																								 this.dataGridTextBoxColumnFSPC,
																								 this.dataGridTextBoxColumnSMPC,
																								 this.dataGridTextBoxColumnXH,
																								 this.dataGridTextBoxColumnLRRQ,
																								 this.dataGridTextBoxColumnCZY,
																								 this.dataGridTextBoxColumnFPDM,
																								 this.dataGridTextBoxColumnFPHM,
																								 this.dataGridTextBoxColumnXFSBH,
																								 this.dataGridTextBoxColumnKPRQ,
																								 this.dataGridTextBoxColumnJE,
																								 this.dataGridTextBoxColumnSE,
																								 this.dataGridTextBoxColumnFSSJ,
																								 this.dataGridTextBoxColumnMW,
																								 this.dataGridTextBoxColumnRZXH,
																								 this.dataGridTextBoxColumnSY
																								 } );
			}
			else
			{
				this.dataGridTableStyle1.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
																								 this.dataGridTextBoxColumnFSPC,
																								 this.dataGridTextBoxColumnSMPC,
																								 this.dataGridTextBoxColumnXH,
																								 this.dataGridTextBoxColumnLRRQ,
																								 this.dataGridTextBoxColumnFPDM,
																								 this.dataGridTextBoxColumnFPHM,
																								 this.dataGridTextBoxColumnXFSBH,
																								 this.dataGridTextBoxColumnKPRQ,
																								 this.dataGridTextBoxColumnJE,
																								 this.dataGridTextBoxColumnSE,
																								 this.dataGridTextBoxColumnFSSJ,
																								 this.dataGridTextBoxColumnMW,
																								 this.dataGridTextBoxColumnRZXH,
																								 this.dataGridTextBoxColumnSY
																								 } );
			}
			// 
			// dataGridTextBoxColumnFSPC
			// 
			this.dataGridTextBoxColumnFSPC.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFSPC.Format = "发送批次";
			this.dataGridTextBoxColumnFSPC.FormatInfo = null;
			this.dataGridTextBoxColumnFSPC.MappingName = "FSPC";
			this.dataGridTextBoxColumnFSPC.NullText = "";
			this.dataGridTextBoxColumnFSPC.HeaderText = "发送批次";
			this.dataGridTextBoxColumnFSPC.Width = 75;
			// 
			// dataGridTextBoxColumnSMPC
			// 
			this.dataGridTextBoxColumnSMPC.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSMPC.Format = "";
			this.dataGridTextBoxColumnSMPC.FormatInfo = null;
			this.dataGridTextBoxColumnSMPC.HeaderText = "扫描批次";
			this.dataGridTextBoxColumnSMPC.MappingName = "SMPC";
			this.dataGridTextBoxColumnSMPC.NullText = "";
			this.dataGridTextBoxColumnSMPC.Width = 75;
			// 
			// dataGridTextBoxColumnXH
			// 
			this.dataGridTextBoxColumnXH.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnXH.NullText = "";
			this.dataGridTextBoxColumnXH.MappingName = "FLD1";
			this.dataGridTextBoxColumnXH.HeaderText = "序号";
			this.dataGridTextBoxColumnXH.Width = 65;
			// 
			// dataGridTextBoxColumnLRRQ
			// 
			this.dataGridTextBoxColumnLRRQ.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnLRRQ.Format = "";
			this.dataGridTextBoxColumnLRRQ.FormatInfo = null;
			this.dataGridTextBoxColumnLRRQ.HeaderText = "录入日期";
			this.dataGridTextBoxColumnLRRQ.MappingName = "LRSJ";
			this.dataGridTextBoxColumnLRRQ.NullText = "";
			this.dataGridTextBoxColumnLRRQ.Width = 75;
			// 
			// dataGridTextBoxColumnCZY
			// 
			this.dataGridTextBoxColumnCZY.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCZY.HeaderText = "操作员";
			this.dataGridTextBoxColumnCZY.MappingName = "CZYXM";
			this.dataGridTextBoxColumnCZY.Width = 75;
			this.dataGridTextBoxColumnCZY.NullText = "";
			// 
			// dataGridTextBoxColumnFPDM
			// 
			this.dataGridTextBoxColumnFPDM.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPDM.Format = "";
			this.dataGridTextBoxColumnFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnFPDM.NullText = "";
			this.dataGridTextBoxColumnFPDM.Width = 75;
			// 
			// dataGridTextBoxColumnFPHM
			// 
			this.dataGridTextBoxColumnFPHM.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPHM.Format = "";
			this.dataGridTextBoxColumnFPHM.FormatInfo = null;
			this.dataGridTextBoxColumnFPHM.HeaderText = "发票号码";
			this.dataGridTextBoxColumnFPHM.MappingName = "FPHM";
			this.dataGridTextBoxColumnFPHM.NullText = "";
			this.dataGridTextBoxColumnFPHM.Width = 75;
			// 
			// dataGridTextBoxColumnXFSBH
			// 
			this.dataGridTextBoxColumnXFSBH.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnXFSBH.Format = "";
			this.dataGridTextBoxColumnXFSBH.FormatInfo = null;
			this.dataGridTextBoxColumnXFSBH.HeaderText = "销方识别号";
			this.dataGridTextBoxColumnXFSBH.MappingName = "XFSBH";
			this.dataGridTextBoxColumnXFSBH.NullText = "";
			this.dataGridTextBoxColumnXFSBH.Width = 100;
			// 
			// dataGridTextBoxColumnKPRQ
			// 
			this.dataGridTextBoxColumnKPRQ.Alignment = HorizontalAlignment.Center;
			// The month has no leading zero and the day always has two digits, so 5 March shows as
			// 3月05日 after the year.
			this.dataGridTextBoxColumnKPRQ.Format = "yyyy年M月dd日";
			this.dataGridTextBoxColumnKPRQ.FormatInfo = null;
			this.dataGridTextBoxColumnKPRQ.HeaderText = "开票日期";
			this.dataGridTextBoxColumnKPRQ.MappingName = "KPRQ";
			this.dataGridTextBoxColumnKPRQ.NullText = "";
			this.dataGridTextBoxColumnKPRQ.Width = 90;
			// 
			// dataGridTextBoxColumnJE
			// 
			this.dataGridTextBoxColumnJE.Alignment = HorizontalAlignment.Center;
			// The required second decimal digit forces two decimals and there is no group
			// separator. For example, 1234.5 shows as 1234.50 and 0.05 shows as 0.05.
			this.dataGridTextBoxColumnJE.Format = "##0.#0";
			this.dataGridTextBoxColumnJE.FormatInfo = null;
			this.dataGridTextBoxColumnJE.HeaderText = "金额";
			this.dataGridTextBoxColumnJE.MappingName = "FHJE";
			this.dataGridTextBoxColumnJE.NullText = "";
			this.dataGridTextBoxColumnJE.Width = 75;
			// 
			// dataGridTextBoxColumnSE
			// 
			this.dataGridTextBoxColumnSE.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSE.Format = "##0.#0";
			this.dataGridTextBoxColumnSE.FormatInfo = null;
			this.dataGridTextBoxColumnSE.HeaderText = "税额";
			this.dataGridTextBoxColumnSE.MappingName = "FHSE";
			this.dataGridTextBoxColumnSE.NullText = "";
			this.dataGridTextBoxColumnSE.Width = 75;
			// 
			// dataGridTextBoxColumnFSSJ
			// 
			this.dataGridTextBoxColumnFSSJ.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFSSJ.Format = "";
			this.dataGridTextBoxColumnFSSJ.FormatInfo = null;
			this.dataGridTextBoxColumnFSSJ.HeaderText = "发送时间";
			this.dataGridTextBoxColumnFSSJ.MappingName = "FSSJ";
			this.dataGridTextBoxColumnFSSJ.NullText = "";
			this.dataGridTextBoxColumnFSSJ.Width = 75;
			// 
			// dataGridTextBoxColumnMW
			// 
			this.dataGridTextBoxColumnMW.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnMW.Format = "";
			this.dataGridTextBoxColumnMW.FormatInfo = null;
			this.dataGridTextBoxColumnMW.HeaderText = "密文";
			this.dataGridTextBoxColumnMW.MappingName = "MW";
			this.dataGridTextBoxColumnMW.NullText = "";
			this.dataGridTextBoxColumnMW.Width = 75;
			// 
			// dataGridTextBoxColumnRZXH
			// 
			this.dataGridTextBoxColumnRZXH.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZXH.Format = "";
			this.dataGridTextBoxColumnRZXH.FormatInfo = null;
			this.dataGridTextBoxColumnRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnRZXH.MappingName = "RZXH";
			this.dataGridTextBoxColumnRZXH.NullText = "";
			this.dataGridTextBoxColumnRZXH.Width = 120;
			// 
			// dataGridTextBoxColumnSY
			// 
			this.dataGridTextBoxColumnSY.Alignment = HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSY.Format = "";
			this.dataGridTextBoxColumnSY.FormatInfo = null;
			this.dataGridTextBoxColumnSY.HeaderText = "索引码";
			this.dataGridTextBoxColumnSY.MappingName = "SY";
			this.dataGridTextBoxColumnSY.NullText = "";
			this.dataGridTextBoxColumnSY.Width = 120;
		}

		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonQuery = new System.Windows.Forms.Button();
			this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.dataGrid1 = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Azure;
			this.panel1.Controls.Add(this.buttonQuery);
			this.panel1.Controls.Add(this.dateTimePicker2);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.dateTimePicker1);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(496, 32);
			this.panel1.TabIndex = 0;
			// 
			// buttonQuery
			// 
			this.buttonQuery.BackColor = System.Drawing.SystemColors.Control;
			this.buttonQuery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonQuery.Location = new System.Drawing.Point(320, 4);
			this.buttonQuery.Name = "buttonQuery";
			this.buttonQuery.TabIndex = 4;
			this.buttonQuery.Text = "查询(&Q)";
			this.buttonQuery.Click += new System.EventHandler(this.buttonQuery_Click);
			// 
			// dateTimePicker2
			// 
			this.dateTimePicker2.Location = new System.Drawing.Point(192, 6);
			this.dateTimePicker2.Name = "dateTimePicker2";
			this.dateTimePicker2.Size = new System.Drawing.Size(120, 21);
			this.dateTimePicker2.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(176, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "至";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Location = new System.Drawing.Point(56, 6);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(120, 21);
			this.dateTimePicker1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(0, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "发送日期";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataGrid1
			// 
			this.dataGrid1.BackgroundColor = System.Drawing.Color.White;
			this.dataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(0, 32);
			this.dataGrid1.Name = "dataGridRZTG";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.SelectedRowIndex = -1;
			this.dataGrid1.Size = new System.Drawing.Size(496, 232);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								  this.dataGridTableStyle1});
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyle1.DataGrid = this.dataGrid1;
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "";
			this.dataGridTableStyle1.ReadOnly = true;
			this.dataGridTableStyle1.RowHeadersVisible = false;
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
			// UserControlTZRZTG
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.statusBar);
			this.Name = "UserControlTZRZTG";
			this.Size = new System.Drawing.Size(496, 264);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fetches the manager instance on every access instead of caching it. InitializeDataGrid
		/// reads it too, so it is already used during construction.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}

		private void buttonQuery_Click(object sender, System.EventArgs e)
		{
			// RefreshData does nothing while the flag is true, so it is cleared first to force a
			// reload with the current picker dates.
			manager.TZRZTGDataValid = false;
			RefreshData();
		}

		private void dataGrid1_DoubleClick(object sender, System.EventArgs e)
		{
			// DoubleClick carries no coordinates, so the current screen cursor position is
			// converted to grid client coordinates and hit-tested.
			Point pt = dataGrid1.PointToClient(Cursor.Position);
			DataGrid.HitTestInfo hti = dataGrid1.HitTest(pt);
			// Double-clicks on headers, borders or empty space are ignored, and only a data cell
			// leads to EditFP.
			if(hti.Type != DataGrid.HitTestType.Cell)
				return;

			EditFP();
		}

		private void dataGrid1_OnDeleteRow(object sender, System.EventArgs e)
		{
			DeleteFP();
		}

		private void dataGrid1_OnSelectRowChanged(object sender, System.EventArgs e)
		{
			// Only the position panel is updated here. The count and totals change only through
			// RefreshStatusBar.
			Position = dataGrid1.Position;
		}

		/// <summary>
		/// Only shows an error message, because rows in this view are never editable.
		/// </summary>
		public void EditFP()
		{
			MessageBox.Show(this, "不能修改认证通过的发票！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void DeleteFP()
		{
			// Reports no selection both when the grid is empty and when it has rows but no current
			// row (position below zero).
			if(dataGrid1.Count == 0 || dataGrid1.Position < 0)
				MessageBox.Show(this, "未选定行！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
			{
				// Uses the same DataSource and DataMember pair the constructor bound ("DKL"), so
				// Current is the row the grid shows as selected.
				BindingManagerBase cm = dataGrid1.BindingContext[dataGrid1.DataSource, dataGrid1.DataMember];
				DataRowView drv = (DataRowView)cm.Current;
				// The "as string" casts give null when a field is DBNull or not a string, and
				// those nulls go to DeleteDKLRow unchanged.
				string zhh			= drv["ZHH"] as string;
				string fpdm			= drv["FPDM"] as string;
				string fphm			= drv["FPHM"] as string;
				
				// Deletion is allowed only once the send time plus 31 days is no longer after the
				// server date, and the cast assumes FSSJ is not DBNull. For example, a row sent on
				// the 1st at 10:00 is refused until the server date passes 10:00 on the day 31
				// days later.
				if(((DateTime)drv["FSSJ"]).AddDays(31.0) > manager.ServerDate)
					MessageBox.Show(this, "不能删除发送日期在31天以内的认证通过发票！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				else
					if(MessageBox.Show(this, "是否删除该发票！", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// Deleting the current row shifts the binding position, so the old index
						// is saved and written back afterwards to keep the selection near where it
						// was.
						int position = dataGrid1.Position;
						// The stored row is removed before the local one, so if this call throws,
						// the grid keeps the row and the totals stay unchanged.
						invoiceData.DeleteDKLRow(zhh, fpdm, fphm);
						drv.Row.Delete();
						dataGrid1.Position = position;
						// DataTable.Compute looks only at current rows, so the totals recalculated
						// here already leave out the row just deleted.
						RefreshStatusBar();
					}
			}
		}
	
		private void RefreshStatusBar()
		{
			Position = dataGrid1.Position;
			FPFS = dataGrid1.Count;
			// SUM over no rows returns DBNull, which is shown as a zero total. The unboxing cast
			// assumes the FHSE and FHJE columns are decimal.
			object obj = dataTableDKL.Compute("SUM(FHSE)", string.Empty);
			if(obj == System.DBNull.Value)
				SEHJ = 0;
			else
				SEHJ = (decimal)obj;
			obj = dataTableDKL.Compute("SUM(FHJE)", string.Empty);
			if(obj == System.DBNull.Value)
				JEHJ = 0;
			else
				JEHJ = (decimal)obj;
		}

		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			// A zero width is skipped so that the panels are not shrunk to nothing while the bar
			// has no size.
			if(statusBar.Width == 0)
				return;

			statusBarPanelPosition.Width = (int)(statusBar.Width * 0.25);
			statusBarPanelFPFS.Width = (int)(statusBar.Width * 0.25);
			statusBarPanelJEHJ.Width = (int)(statusBar.Width * 0.25);
			// The last panel takes whatever is left after truncation, so the four widths always
			// add up to the bar width. For example, at 370 pixels the first three get 92 each and
			// the last gets 94.
			statusBarPanelSEHJ.Width = statusBar.Width - statusBarPanelPosition.Width - statusBarPanelFPFS.Width - statusBarPanelJEHJ.Width;
		}

		private int Position
		{
			set
			{
				// A value of -1 means no current row and shows only the label. Any other value is
				// shown one-based, so position 0 appears as row 1.
				if(value == -1)
					statusBarPanelPosition.Text = "当前行：";
				else
					statusBarPanelPosition.Text = "当前行：第" + (value+1).ToString() + "行";
			}
		}

		private int FPFS
		{
			set
			{
				// Only -1 blanks the count, so an empty result still shows a count of 0.
				if(value == -1)
					statusBarPanelFPFS.Text = "行数：";
				else
					statusBarPanelFPFS.Text = "行数：" + value.ToString();
			}
		}

		private decimal JEHJ
		{
			set
			{
				// A total of exactly zero shows only the label, so a real zero sum looks the same
				// as no rows. Other values use the "n" format, with culture-dependent group
				// separators and two decimals.
				if(value == 0)
					statusBarPanelJEHJ.Text = "金额合计：";
				else
					statusBarPanelJEHJ.Text = "金额合计：" + value.ToString("n");
			}
		}

		private decimal SEHJ
		{
			set
			{
				if(value == 0)
					statusBarPanelSEHJ.Text = "税额合计：";
				else
					statusBarPanelSEHJ.Text = "税额合计：" + value.ToString("n");
			}
		}

		public void RefreshData()
		{
			if(!manager.TZRZTGDataValid)
			{
				// Loads the rows whose send date falls between the two picker values for the
				// current account's Dzbszhh into the shared DataSet.
				invoiceData.LoadRZTGFPData(manager.CurrentAccount.Dzbszhh, dataSet, dateTimePicker1.Value, dateTimePicker2.Value);
				dataGrid1.RefreshSelect();
				RefreshStatusBar();
				// The flag is set only after loading and the status-bar update have finished. If
				// any of them throws, it stays false and the next call loads again.
				manager.TZRZTGDataValid = true;
			}
		}
	}
}
