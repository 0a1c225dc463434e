/*
 * Shows two read-only invoice lists on one tabbed control. Tab 0 is titled 处理异常发票 and tab 1 is
 * titled 认证两次未通过发票. Each tab has its own DataSet holding one DataTableDKL, and the shared
 * InvoiceData helper fills both when RefreshData finds the manager's TZQTFPDataValid flag cleared.
 * The currentGrid and currentDataTable properties pick the grid and table for the selected tab;
 * RefreshStatusBar reads them to show the position, the row count and the amount and tax sums.
 * EditFP works only on tab 0, while DeleteFP and the clear button work only on tab 1; after
 * changing rows they clear the manager's TZRZWTGDataValid and TZCXDataValid flags. The constructor
 * must run InitializeComponent before the column setup and bindings, because those work on objects
 * it creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Crownwood.Magic.Controls;
using Prisavex.Ralnevio;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// UserControlTZQTFP 的摘要说明。
	/// </summary>
	public class UserControlTZQTFP : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Tab control whose SelectedIndex drives every branch here: 0 selects the CLYC grid and
		/// table, and any other index selects the RZLCWTG pair.
		/// </summary>
		private Crownwood.Magic.Controls.TabControl tabControlRZLCWTG;
		/// <summary>
		/// Grid for tab 0. It is bound to dataSetCLYC in the constructor and is read-only, so
		/// editing goes through FormFpxg in EditFP.
		/// </summary>
		private TZDataGridBase dataGridCLYC;
		/// <summary>
		/// InitializeDataGridCLYC fills this table style's column list, and the constructor sets
		/// its MappingName to DKL.
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyleCLYC;
		private Crownwood.Magic.Controls.TabPage tabPageCLYC;
		/// <summary>
		/// Column styles for tab 0. Each one is created and mapped to a DKL field in
		/// InitializeDataGridCLYC rather than in the designer code.
		/// </summary>
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCFSPC;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCSMPC;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCLRRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCFPDM;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCFPHM;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCXFSBH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCKPRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCJE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCSE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCFSSJ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCMW;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCSY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCRZXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCCZY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLYCFPZL;
		/// <summary>
		/// Grid for tab 1, docked below panel1. DeleteFP and the clear button act on its rows.
		/// </summary>
		private TZDataGridBase dataGridRZLCWTG;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyleRZLCWTG;
		private Crownwood.Magic.Controls.TabPage tabPageRZLCWTG;
		/// <summary>
		/// Top strip on tab 1 that holds the warning label and the clear button, so the button can
		/// only be reached while tab 1 is shown.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// RefreshData shows this button only for accounts whose TSXG flag is false.
		/// </summary>
		private System.Windows.Forms.Button buttonClear;
		/// <summary>
		/// The four status panels get their text through the write-only Position, FPFS, JEHJ and
		/// SEHJ properties, and statusBar_Resize sets their widths.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		private System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
		private System.Windows.Forms.StatusBar statusBar;
		/// <summary>
		/// Column styles for tab 1. InitializeDataGridRZLCWTG sets them up with the same fields,
		/// headers and widths as the tab 0 columns.
		/// </summary>
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGFSPC;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGSMPC;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGLRRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGFPDM;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGFPHM;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGXFSBH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGKPRQ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGJE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGSE;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGFSSJ;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGMW;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGSY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGRZXH;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGCZY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZLCYTGFPZL;
		/// <summary>
		/// Each tab owns a separate DataSet, so loading or clearing one list does not touch the
		/// other list's rows.
		/// </summary>
		private System.Data.DataSet dataSetCLYC;
		private System.Data.DataSet dataSetRZLCWTG;
		/// <summary>
		/// The table objects are kept as fields so currentDataTable can return them for the SUM
		/// computations without a lookup by name.
		/// </summary>
		private Prisavex.Ralnevio.Manager.DataTableDKL dataTableDKLCLYC;
		private Prisavex.Ralnevio.Manager.DataTableDKL dataTableDKLRZLCWTG;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// One InvoiceData instance serves every load, the single-row delete and the clear. The
		/// loads and the clear are keyed by the account's Dzbszhh; DeleteDKLRow instead takes the
		/// row's own ZHH.
		/// </summary>
		private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();

		/// <summary>
		/// Builds the designer layout, adds the column styles, creates the data sets, binds the
		/// grids and wires the events. No rows exist until RefreshData is called.
		/// </summary>
		public UserControlTZQTFP()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			// These calls must follow InitializeComponent: they add columns to table styles
			// created there, and they read manager.VersionType to choose the column order.
			InitializeDataGridCLYC();
			InitializeDataGridRZLCWTG();

			// Each DataSet receives one empty DataTableDKL here. Its rows are loaded later by
			// RefreshData.
			dataSetCLYC = new DataSet();
			dataTableDKLCLYC = new Prisavex.Ralnevio.Manager.DataTableDKL();
			dataSetCLYC.Tables.Add(dataTableDKLCLYC);
			dataSetRZLCWTG = new DataSet();
			dataTableDKLRZLCWTG = new Prisavex.Ralnevio.Manager.DataTableDKL();
			dataSetRZLCWTG.Tables.Add(dataTableDKLRZLCWTG);

			// DataMember and the table style MappingName must both equal the name of the
			// DataTableDKL table. If they differ, the grid finds no rows or ignores the column
			// styles. The styles are named first: Mono's grid adds a column for every other field
			// to a style named after binding.
			dataGridTableStyleRZLCWTG.MappingName = "DKL";
			dataGridRZLCWTG.DataSource = this.dataSetRZLCWTG;
			dataGridRZLCWTG.DataMember = "DKL";
			dataGridTableStyleCLYC.MappingName = "DKL";
			dataGridCLYC.DataSource = this.dataSetCLYC;
			dataGridCLYC.DataMember = "DKL";

			// A tab change recomputes the whole status bar for the newly shown list, while a row
			// change only updates the position panel.
			tabControlRZLCWTG.SelectionChanged += new EventHandler(tabControlRZLCWTG_SelectionChanged);
			dataGridRZLCWTG.OnSelectRowChanged += new EventHandler(dataGridRZLCWTG_OnSelectRowChanged);
			dataGridCLYC.OnSelectRowChanged += new EventHandler(dataGridCLYC_OnSelectRowChanged);

			// The clear button's handler is attached here; statusBar.Resize is the only handler
			// attached inside InitializeComponent.
			this.buttonClear.Click += new EventHandler(buttonClear_Click);
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in this control's designer code, so the inner check
			// always skips it; child controls are released by base.Dispose.
			if( disposing )
			{
				if(components != null)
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
			this.tabControlRZLCWTG = new Crownwood.Magic.Controls.TabControl();
			this.tabPageCLYC = new Crownwood.Magic.Controls.TabPage();
			this.dataGridCLYC = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataGridTableStyleCLYC = new System.Windows.Forms.DataGridTableStyle();
			this.tabPageRZLCWTG = new Crownwood.Magic.Controls.TabPage();
			this.dataGridRZLCWTG = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataGridTableStyleRZLCWTG = new System.Windows.Forms.DataGridTableStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonClear = new System.Windows.Forms.Button();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
			this.tabControlRZLCWTG.SuspendLayout();
			this.tabPageCLYC.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridCLYC)).BeginInit();
			this.tabPageRZLCWTG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRZLCWTG)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControlRZLCWTG
			// 
			this.tabControlRZLCWTG.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.tabPageCLYC,
																							 this.tabPageRZLCWTG});
			this.tabControlRZLCWTG.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlRZLCWTG.Location = new System.Drawing.Point(0, 0);
			this.tabControlRZLCWTG.Name = "tabControlRZLCWTG";
			this.tabControlRZLCWTG.PositionTop = true;
			this.tabControlRZLCWTG.SelectedIndex = 0;
			this.tabControlRZLCWTG.SelectedTab = this.tabPageCLYC;
			this.tabControlRZLCWTG.Size = new System.Drawing.Size(496, 290);
			this.tabControlRZLCWTG.TabIndex = 0;
			this.tabControlRZLCWTG.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
																								this.tabPageCLYC,
																								this.tabPageRZLCWTG});
			// 
			// tabPageCLYC
			// 
			this.tabPageCLYC.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.dataGridCLYC});
			this.tabPageCLYC.Location = new System.Drawing.Point(0, 27);
			this.tabPageCLYC.Name = "tabPageCLYC";
			this.tabPageCLYC.Selected = true;
			this.tabPageCLYC.Size = new System.Drawing.Size(496, 263);
			this.tabPageCLYC.TabIndex = 0;
			this.tabPageCLYC.Text = "tabPage1";
			this.tabPageCLYC.Title = "处理异常发票";
			// 
			// dataGridCLYC
			// 
			this.dataGridCLYC.BackgroundColor = System.Drawing.Color.White;
			this.dataGridCLYC.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridCLYC.CaptionVisible = false;
			this.dataGridCLYC.DataMember = "";
			this.dataGridCLYC.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridCLYC.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridCLYC.Location = new System.Drawing.Point(0, 0);
			this.dataGridCLYC.Name = "dataGridCLYC";
			this.dataGridCLYC.Position = -1;
			this.dataGridCLYC.ReadOnly = true;
			this.dataGridCLYC.SelectedRowIndex = -1;
			this.dataGridCLYC.Size = new System.Drawing.Size(496, 263);
			this.dataGridCLYC.TabIndex = 0;
			this.dataGridCLYC.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									 this.dataGridTableStyleCLYC});
			// 
			// dataGridTableStyleCLYC
			// 
			this.dataGridTableStyleCLYC.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyleCLYC.DataGrid = this.dataGridCLYC;
			this.dataGridTableStyleCLYC.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyleCLYC.MappingName = "";
			this.dataGridTableStyleCLYC.ReadOnly = true;
			this.dataGridTableStyleCLYC.RowHeadersVisible = false;
			// 
			// tabPageRZLCWTG
			// 
			this.tabPageRZLCWTG.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.dataGridRZLCWTG,
																						 this.panel1});
			this.tabPageRZLCWTG.Location = new System.Drawing.Point(0, 27);
			this.tabPageRZLCWTG.Name = "tabPageRZLCWTG";
			this.tabPageRZLCWTG.Size = new System.Drawing.Size(496, 263);
			this.tabPageRZLCWTG.TabIndex = 1;
			this.tabPageRZLCWTG.Text = "tabPage2";
			this.tabPageRZLCWTG.Title = "认证两次未通过发票";
			// 
			// dataGridRZLCWTG
			// 
			this.dataGridRZLCWTG.BackgroundColor = System.Drawing.Color.White;
			this.dataGridRZLCWTG.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridRZLCWTG.CaptionVisible = false;
			this.dataGridRZLCWTG.DataMember = "";
			this.dataGridRZLCWTG.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridRZLCWTG.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridRZLCWTG.Location = new System.Drawing.Point(0, 40);
			this.dataGridRZLCWTG.Name = "dataGridRZLCWTG";
			this.dataGridRZLCWTG.Position = -1;
			this.dataGridRZLCWTG.ReadOnly = true;
			this.dataGridRZLCWTG.SelectedRowIndex = -1;
			this.dataGridRZLCWTG.Size = new System.Drawing.Size(496, 223);
			this.dataGridRZLCWTG.TabIndex = 0;
			this.dataGridRZLCWTG.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										this.dataGridTableStyleRZLCWTG});
			// 
			// dataGridTableStyleRZLCWTG
			// 
			this.dataGridTableStyleRZLCWTG.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyleRZLCWTG.DataGrid = this.dataGridRZLCWTG;
			this.dataGridTableStyleRZLCWTG.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyleRZLCWTG.MappingName = "";
			this.dataGridTableStyleRZLCWTG.ReadOnly = true;
			this.dataGridTableStyleRZLCWTG.RowHeadersVisible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1,
																				 this.buttonClear});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(496, 40);
			this.panel1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "两次认证未通过的发票不能再次认证";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonClear
			// 
			this.buttonClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonClear.Location = new System.Drawing.Point(408, 8);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.TabIndex = 0;
			this.buttonClear.Text = "清除(&C)";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 290);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanelPosition,
																						 this.statusBarPanelFPFS,
																						 this.statusBarPanelJEHJ,
																						 this.statusBarPanelSEHJ});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(496, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 2;
			this.statusBar.Resize += new System.EventHandler(this.statusBar_Resize);
			// 
			// UserControlTZQTFP
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControlRZLCWTG,
																		  this.statusBar});
			this.Name = "UserControlTZQTFP";
			this.Size = new System.Drawing.Size(496, 312);
			this.tabControlRZLCWTG.ResumeLayout(false);
			this.tabPageCLYC.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridCLYC)).EndInit();
			this.tabPageRZLCWTG.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridRZLCWTG)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Creates the sixteen column styles for tab 0 and adds them to the table style in an order
		/// that depends on the version type. It then sets each column's header, field mapping,
		/// width and null text.
		/// </summary>
		private void InitializeDataGridCLYC()
		{
			// The numbers passed here run from 0 to 15 in creation order. The on-screen order
			// comes from the AddRange call below, not from these numbers.
			this.dataGridTextBoxColumnCLYCFSPC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
			this.dataGridTextBoxColumnCLYCSMPC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
			this.dataGridTextBoxColumnCLYCXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(2);
			this.dataGridTextBoxColumnCLYCLRRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(3);
			this.dataGridTextBoxColumnCLYCFPDM = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(4);
			this.dataGridTextBoxColumnCLYCFPHM = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(5);
			this.dataGridTextBoxColumnCLYCXFSBH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(6);
			this.dataGridTextBoxColumnCLYCKPRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(7);
			this.dataGridTextBoxColumnCLYCJE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(8);
			this.dataGridTextBoxColumnCLYCSE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(9);
			this.dataGridTextBoxColumnCLYCFSSJ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(10);
			this.dataGridTextBoxColumnCLYCMW = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(11);
			this.dataGridTextBoxColumnCLYCSY = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(12);
			this.dataGridTextBoxColumnCLYCRZXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(13);
			this.dataGridTextBoxColumnCLYCCZY = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(14);
			this.dataGridTextBoxColumnCLYCFPZL = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(15);
			// 
			// dataGridTableStyleCLYC.GridColumnStyles
			// 
			if(this.manager.VersionType == Ralnevio.Manager.VersionType.Standard)
			{
				// Standard builds show the operator column (CZY) fifth, right after the entry
				// date. Other builds leave it out and display fifteen columns, though the CZY
				// style is still configured below.
				this.dataGridTableStyleCLYC.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																														 this.dataGridTextBoxColumnCLYCFSPC,
																														 this.dataGridTextBoxColumnCLYCSMPC,
																														 this.dataGridTextBoxColumnCLYCXH,
																														 this.dataGridTextBoxColumnCLYCLRRQ,
																														 this.dataGridTextBoxColumnCLYCCZY,
																														 this.dataGridTextBoxColumnCLYCFPDM,
																														 this.dataGridTextBoxColumnCLYCFPHM,
																														 this.dataGridTextBoxColumnCLYCXFSBH,
																														 this.dataGridTextBoxColumnCLYCKPRQ,
																														 this.dataGridTextBoxColumnCLYCJE,
																														 this.dataGridTextBoxColumnCLYCSE,
																														 this.dataGridTextBoxColumnCLYCFSSJ,
																														 this.dataGridTextBoxColumnCLYCMW,
																														 this.dataGridTextBoxColumnCLYCRZXH,
																														 this.dataGridTextBoxColumnCLYCSY,
																														 this.dataGridTextBoxColumnCLYCFPZL});
			}
			else
			{
				// Same list as above without the operator column; every other column keeps its
				// relative position.
				this.dataGridTableStyleCLYC.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																														 this.dataGridTextBoxColumnCLYCFSPC,
																														 this.dataGridTextBoxColumnCLYCSMPC,
																														 this.dataGridTextBoxColumnCLYCXH,
																														 this.dataGridTextBoxColumnCLYCLRRQ,
																														 this.dataGridTextBoxColumnCLYCFPDM,
																														 this.dataGridTextBoxColumnCLYCFPHM,
																														 this.dataGridTextBoxColumnCLYCXFSBH,
																														 this.dataGridTextBoxColumnCLYCKPRQ,
																														 this.dataGridTextBoxColumnCLYCJE,
																														 this.dataGridTextBoxColumnCLYCSE,
																														 this.dataGridTextBoxColumnCLYCFSSJ,
																														 this.dataGridTextBoxColumnCLYCMW,
																														 this.dataGridTextBoxColumnCLYCRZXH,
																														 this.dataGridTextBoxColumnCLYCSY,
																														 this.dataGridTextBoxColumnCLYCFPZL});
			}
			// 
			// dataGridTextBoxColumnCLYCFPZL
			// 
			this.dataGridTextBoxColumnCLYCFPZL.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCFPZL.Format = "";
			this.dataGridTextBoxColumnCLYCFPZL.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCFPZL.HeaderText = "发票种类";
			// Shows the FPZLMC field. At 220 pixels it is the widest column, and it is marked
			// read-only on top of the read-only grid and table style.
			this.dataGridTextBoxColumnCLYCFPZL.MappingName = "FPZLMC";
			this.dataGridTextBoxColumnCLYCFPZL.NullText = "";
			this.dataGridTextBoxColumnCLYCFPZL.ReadOnly = true;
			this.dataGridTextBoxColumnCLYCFPZL.Width = 220;
			// 
			// dataGridTextBoxColumnCLYCFSPC
			// 
			this.dataGridTextBoxColumnCLYCFSPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCFSPC.Format = "发送批次";
			this.dataGridTextBoxColumnCLYCFSPC.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCFSPC.MappingName = "FSPC";
			this.dataGridTextBoxColumnCLYCFSPC.NullText = "";
			this.dataGridTextBoxColumnCLYCFSPC.HeaderText = "发送批次";
			this.dataGridTextBoxColumnCLYCFSPC.Width = 85;
			// 
			// dataGridTextBoxColumnCLYCSMPC
			// 
			this.dataGridTextBoxColumnCLYCSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCSMPC.Format = "";
			this.dataGridTextBoxColumnCLYCSMPC.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCSMPC.HeaderText = "扫描批次";
			this.dataGridTextBoxColumnCLYCSMPC.MappingName = "SMPC";
			this.dataGridTextBoxColumnCLYCSMPC.NullText = "";
			this.dataGridTextBoxColumnCLYCSMPC.Width = 85;
			// 
			// dataGridTextBoxColumnCLYCXH
			// 
			this.dataGridTextBoxColumnCLYCXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCXH.NullText = "";
			// The serial-number column reads the FLD1 field, not a field named XH.
			this.dataGridTextBoxColumnCLYCXH.MappingName = "FLD1";
			this.dataGridTextBoxColumnCLYCXH.HeaderText = "序号";
			this.dataGridTextBoxColumnCLYCXH.Width = 65;
			// 
			// dataGridTextBoxColumnCLYCLRRQ
			// 
			this.dataGridTextBoxColumnCLYCLRRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCLRRQ.Format = "";
			this.dataGridTextBoxColumnCLYCLRRQ.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCLRRQ.HeaderText = "录入日期";
			// The entry-date column shows LRSJ, the same value DeleteFP compares against the
			// server's year and month.
			this.dataGridTextBoxColumnCLYCLRRQ.MappingName = "LRSJ";
			this.dataGridTextBoxColumnCLYCLRRQ.NullText = "";
			this.dataGridTextBoxColumnCLYCLRRQ.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCCZY
			// 
			this.dataGridTextBoxColumnCLYCCZY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCCZY.HeaderText = "操作员";
			// Shows the operator name field CZYXM. Unlike most columns here, no Format or
			// FormatInfo is set on it.
			this.dataGridTextBoxColumnCLYCCZY.MappingName = "CZYXM";
			this.dataGridTextBoxColumnCLYCCZY.Width = 75;
			this.dataGridTextBoxColumnCLYCCZY.NullText = "";
			// 
			// dataGridTextBoxColumnCLYCFPDM
			// 
			this.dataGridTextBoxColumnCLYCFPDM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCFPDM.Format = "";
			this.dataGridTextBoxColumnCLYCFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnCLYCFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnCLYCFPDM.NullText = "";
			this.dataGridTextBoxColumnCLYCFPDM.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCFPHM
			// 
			this.dataGridTextBoxColumnCLYCFPHM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCFPHM.Format = "";
			this.dataGridTextBoxColumnCLYCFPHM.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCFPHM.HeaderText = "发票号码";
			this.dataGridTextBoxColumnCLYCFPHM.MappingName = "FPHM";
			this.dataGridTextBoxColumnCLYCFPHM.NullText = "";
			this.dataGridTextBoxColumnCLYCFPHM.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCXFSBH
			// 
			this.dataGridTextBoxColumnCLYCXFSBH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCXFSBH.Format = "";
			this.dataGridTextBoxColumnCLYCXFSBH.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCXFSBH.HeaderText = "销方识别号";
			this.dataGridTextBoxColumnCLYCXFSBH.MappingName = "XFSBH";
			this.dataGridTextBoxColumnCLYCXFSBH.NullText = "";
			this.dataGridTextBoxColumnCLYCXFSBH.Width = 100;
			// 
			// dataGridTextBoxColumnCLYCKPRQ
			// 
			this.dataGridTextBoxColumnCLYCKPRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCKPRQ.Format = "";
			this.dataGridTextBoxColumnCLYCKPRQ.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCKPRQ.HeaderText = "开票日期";
			this.dataGridTextBoxColumnCLYCKPRQ.MappingName = "KPRQ";
			this.dataGridTextBoxColumnCLYCKPRQ.NullText = "";
			this.dataGridTextBoxColumnCLYCKPRQ.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCJE
			// 
			this.dataGridTextBoxColumnCLYCJE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// Only on this tab do the JE and SE columns carry the ##0.#0 pattern; the tab 1 amount
			// columns keep an empty Format.
			this.dataGridTextBoxColumnCLYCJE.Format = "##0.#0";
			this.dataGridTextBoxColumnCLYCJE.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCJE.HeaderText = "金额";
			this.dataGridTextBoxColumnCLYCJE.MappingName = "JE";
			this.dataGridTextBoxColumnCLYCJE.NullText = "";
			this.dataGridTextBoxColumnCLYCJE.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCSE
			// 
			this.dataGridTextBoxColumnCLYCSE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCSE.Format = "##0.#0";
			this.dataGridTextBoxColumnCLYCSE.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCSE.HeaderText = "税额";
			this.dataGridTextBoxColumnCLYCSE.MappingName = "SE";
			this.dataGridTextBoxColumnCLYCSE.NullText = "";
			this.dataGridTextBoxColumnCLYCSE.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCFSSJ
			// 
			this.dataGridTextBoxColumnCLYCFSSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCFSSJ.Format = "";
			this.dataGridTextBoxColumnCLYCFSSJ.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCFSSJ.HeaderText = "发送时间";
			this.dataGridTextBoxColumnCLYCFSSJ.MappingName = "FSSJ";
			this.dataGridTextBoxColumnCLYCFSSJ.NullText = "";
			this.dataGridTextBoxColumnCLYCFSSJ.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCMW
			// 
			this.dataGridTextBoxColumnCLYCMW.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCMW.Format = "";
			this.dataGridTextBoxColumnCLYCMW.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCMW.HeaderText = "密文";
			this.dataGridTextBoxColumnCLYCMW.MappingName = "MW";
			this.dataGridTextBoxColumnCLYCMW.NullText = "";
			this.dataGridTextBoxColumnCLYCMW.Width = 75;
			// 
			// dataGridTextBoxColumnCLYCRZXH
			// 
			this.dataGridTextBoxColumnCLYCRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCRZXH.Format = "";
			this.dataGridTextBoxColumnCLYCRZXH.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnCLYCRZXH.MappingName = "RZXH";
			this.dataGridTextBoxColumnCLYCRZXH.NullText = "";
			// The certification-number and index-code columns are set wider, at 120 pixels, than
			// the 75-pixel default used by most columns.
			this.dataGridTextBoxColumnCLYCRZXH.Width = 120;
			// 
			// dataGridTextBoxColumnCLYCSY
			// 
			this.dataGridTextBoxColumnCLYCSY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLYCSY.Format = "";
			this.dataGridTextBoxColumnCLYCSY.FormatInfo = null;
			this.dataGridTextBoxColumnCLYCSY.HeaderText = "索引码";
			this.dataGridTextBoxColumnCLYCSY.MappingName = "SY";
			this.dataGridTextBoxColumnCLYCSY.NullText = "";
			this.dataGridTextBoxColumnCLYCSY.Width = 120;
		}

		/// <summary>
		/// Sets up tab 1 like InitializeDataGridCLYC: same sixteen fields, version-dependent order,
		/// headers and widths. The one setting that differs is the empty Format on JE and SE.
		/// </summary>
		private void InitializeDataGridRZLCWTG()
		{
			this.dataGridTextBoxColumnRZLCYTGFSPC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
			this.dataGridTextBoxColumnRZLCYTGSMPC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
			this.dataGridTextBoxColumnRZLCYTGXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(2);
			this.dataGridTextBoxColumnRZLCYTGLRRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(3);
			this.dataGridTextBoxColumnRZLCYTGFPDM = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(4);
			this.dataGridTextBoxColumnRZLCYTGFPHM = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(5);
			this.dataGridTextBoxColumnRZLCYTGXFSBH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(6);
			this.dataGridTextBoxColumnRZLCYTGKPRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(7);
			this.dataGridTextBoxColumnRZLCYTGJE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(8);
			this.dataGridTextBoxColumnRZLCYTGSE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(9);
			this.dataGridTextBoxColumnRZLCYTGFSSJ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(10);
			this.dataGridTextBoxColumnRZLCYTGMW = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(11);
			this.dataGridTextBoxColumnRZLCYTGSY = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(12);
			this.dataGridTextBoxColumnRZLCYTGRZXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(13);
			this.dataGridTextBoxColumnRZLCYTGCZY = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(14);
			this.dataGridTextBoxColumnRZLCYTGFPZL = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(15);
			// 
			// dataGridTableStyleRZLCWTG.GridColumnStyles
			// 
			if(this.manager.VersionType == Ralnevio.Manager.VersionType.Standard)
			{
				this.dataGridTableStyleRZLCWTG.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																															this.dataGridTextBoxColumnRZLCYTGFSPC,
																															this.dataGridTextBoxColumnRZLCYTGSMPC,
																															this.dataGridTextBoxColumnRZLCYTGXH,
																															this.dataGridTextBoxColumnRZLCYTGLRRQ,
																															this.dataGridTextBoxColumnRZLCYTGCZY,
																															this.dataGridTextBoxColumnRZLCYTGFPDM,
																															this.dataGridTextBoxColumnRZLCYTGFPHM,
																															this.dataGridTextBoxColumnRZLCYTGXFSBH,
																															this.dataGridTextBoxColumnRZLCYTGKPRQ,
																															this.dataGridTextBoxColumnRZLCYTGJE,
																															this.dataGridTextBoxColumnRZLCYTGSE,
																															this.dataGridTextBoxColumnRZLCYTGFSSJ,
																															this.dataGridTextBoxColumnRZLCYTGMW,
																															this.dataGridTextBoxColumnRZLCYTGRZXH,
																															this.dataGridTextBoxColumnRZLCYTGSY,
																															this.dataGridTextBoxColumnRZLCYTGFPZL});
			}
			else
			{
				this.dataGridTableStyleRZLCWTG.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																															this.dataGridTextBoxColumnRZLCYTGFSPC,
																															this.dataGridTextBoxColumnRZLCYTGSMPC,
																															this.dataGridTextBoxColumnRZLCYTGXH,
																															this.dataGridTextBoxColumnRZLCYTGLRRQ,
																															this.dataGridTextBoxColumnRZLCYTGFPDM,
																															this.dataGridTextBoxColumnRZLCYTGFPHM,
																															this.dataGridTextBoxColumnRZLCYTGXFSBH,
																															this.dataGridTextBoxColumnRZLCYTGKPRQ,
																															this.dataGridTextBoxColumnRZLCYTGJE,
																															this.dataGridTextBoxColumnRZLCYTGSE,
																															this.dataGridTextBoxColumnRZLCYTGFSSJ,
																															this.dataGridTextBoxColumnRZLCYTGMW,
																															this.dataGridTextBoxColumnRZLCYTGRZXH,
																															this.dataGridTextBoxColumnRZLCYTGSY,
																															this.dataGridTextBoxColumnRZLCYTGFPZL});
			}
			// 
			// dataGridTextBoxColumnRZLCYTGFPZL
			// 
			this.dataGridTextBoxColumnRZLCYTGFPZL.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGFPZL.Format = "";
			this.dataGridTextBoxColumnRZLCYTGFPZL.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGFPZL.HeaderText = "发票种类";
			// FPZLMC again. Keeping both tabs' mappings equal lets both grids bind to tables of
			// the same DKL shape.
			this.dataGridTextBoxColumnRZLCYTGFPZL.MappingName = "FPZLMC";
			this.dataGridTextBoxColumnRZLCYTGFPZL.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGFPZL.ReadOnly = true;
			this.dataGridTextBoxColumnRZLCYTGFPZL.Width = 220;
			// 
			// dataGridTextBoxColumnRZLCYTGFSPC
			// 
			this.dataGridTextBoxColumnRZLCYTGFSPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGFSPC.Format = "发送批次";
			this.dataGridTextBoxColumnRZLCYTGFSPC.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGFSPC.MappingName = "FSPC";
			this.dataGridTextBoxColumnRZLCYTGFSPC.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGFSPC.HeaderText = "发送批次";
			this.dataGridTextBoxColumnRZLCYTGFSPC.Width = 85;
			// 
			// dataGridTextBoxColumnRZLCYTGSMPC
			// 
			this.dataGridTextBoxColumnRZLCYTGSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGSMPC.Format = "";
			this.dataGridTextBoxColumnRZLCYTGSMPC.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGSMPC.HeaderText = "扫描批次";
			this.dataGridTextBoxColumnRZLCYTGSMPC.MappingName = "SMPC";
			this.dataGridTextBoxColumnRZLCYTGSMPC.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGSMPC.Width = 85;
			// 
			// dataGridTextBoxColumnRZLCYTGXH
			// 
			this.dataGridTextBoxColumnRZLCYTGXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGXH.NullText = "";
			// As on tab 0, the serial number comes from FLD1.
			this.dataGridTextBoxColumnRZLCYTGXH.MappingName = "FLD1";
			this.dataGridTextBoxColumnRZLCYTGXH.HeaderText = "序号";
			this.dataGridTextBoxColumnRZLCYTGXH.Width = 65;
			// 
			// dataGridTextBoxColumnRZLCYTGLRRQ
			// 
			this.dataGridTextBoxColumnRZLCYTGLRRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGLRRQ.Format = "";
			this.dataGridTextBoxColumnRZLCYTGLRRQ.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGLRRQ.HeaderText = "录入日期";
			this.dataGridTextBoxColumnRZLCYTGLRRQ.MappingName = "LRSJ";
			this.dataGridTextBoxColumnRZLCYTGLRRQ.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGLRRQ.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGCZY
			// 
			this.dataGridTextBoxColumnRZLCYTGCZY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGCZY.HeaderText = "操作员";
			this.dataGridTextBoxColumnRZLCYTGCZY.MappingName = "CZYXM";
			this.dataGridTextBoxColumnRZLCYTGCZY.Width = 75;
			this.dataGridTextBoxColumnRZLCYTGCZY.NullText = "";
			// 
			// dataGridTextBoxColumnRZLCYTGFPDM
			// 
			this.dataGridTextBoxColumnRZLCYTGFPDM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGFPDM.Format = "";
			this.dataGridTextBoxColumnRZLCYTGFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnRZLCYTGFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnRZLCYTGFPDM.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGFPDM.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGFPHM
			// 
			this.dataGridTextBoxColumnRZLCYTGFPHM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGFPHM.Format = "";
			this.dataGridTextBoxColumnRZLCYTGFPHM.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGFPHM.HeaderText = "发票号码";
			this.dataGridTextBoxColumnRZLCYTGFPHM.MappingName = "FPHM";
			this.dataGridTextBoxColumnRZLCYTGFPHM.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGFPHM.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGXFSBH
			// 
			this.dataGridTextBoxColumnRZLCYTGXFSBH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGXFSBH.Format = "";
			this.dataGridTextBoxColumnRZLCYTGXFSBH.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGXFSBH.HeaderText = "销方识别号";
			this.dataGridTextBoxColumnRZLCYTGXFSBH.MappingName = "XFSBH";
			this.dataGridTextBoxColumnRZLCYTGXFSBH.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGXFSBH.Width = 100;
			// 
			// dataGridTextBoxColumnRZLCYTGKPRQ
			// 
			this.dataGridTextBoxColumnRZLCYTGKPRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGKPRQ.Format = "";
			this.dataGridTextBoxColumnRZLCYTGKPRQ.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGKPRQ.HeaderText = "开票日期";
			this.dataGridTextBoxColumnRZLCYTGKPRQ.MappingName = "KPRQ";
			this.dataGridTextBoxColumnRZLCYTGKPRQ.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGKPRQ.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGJE
			// 
			this.dataGridTextBoxColumnRZLCYTGJE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// Empty Format, so amounts on this tab appear without the ##0.#0 pattern used on tab
			// 0.
			this.dataGridTextBoxColumnRZLCYTGJE.Format = "";
			this.dataGridTextBoxColumnRZLCYTGJE.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGJE.HeaderText = "金额";
			this.dataGridTextBoxColumnRZLCYTGJE.MappingName = "JE";
			this.dataGridTextBoxColumnRZLCYTGJE.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGJE.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGSE
			// 
			this.dataGridTextBoxColumnRZLCYTGSE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGSE.Format = "";
			this.dataGridTextBoxColumnRZLCYTGSE.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGSE.HeaderText = "税额";
			this.dataGridTextBoxColumnRZLCYTGSE.MappingName = "SE";
			this.dataGridTextBoxColumnRZLCYTGSE.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGSE.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGFSSJ
			// 
			this.dataGridTextBoxColumnRZLCYTGFSSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGFSSJ.Format = "";
			this.dataGridTextBoxColumnRZLCYTGFSSJ.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGFSSJ.HeaderText = "发送时间";
			this.dataGridTextBoxColumnRZLCYTGFSSJ.MappingName = "FSSJ";
			this.dataGridTextBoxColumnRZLCYTGFSSJ.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGFSSJ.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGMW
			// 
			this.dataGridTextBoxColumnRZLCYTGMW.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGMW.Format = "";
			this.dataGridTextBoxColumnRZLCYTGMW.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGMW.HeaderText = "密文";
			this.dataGridTextBoxColumnRZLCYTGMW.MappingName = "MW";
			this.dataGridTextBoxColumnRZLCYTGMW.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGMW.Width = 75;
			// 
			// dataGridTextBoxColumnRZLCYTGRZXH
			// 
			this.dataGridTextBoxColumnRZLCYTGRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGRZXH.Format = "";
			this.dataGridTextBoxColumnRZLCYTGRZXH.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnRZLCYTGRZXH.MappingName = "RZXH";
			this.dataGridTextBoxColumnRZLCYTGRZXH.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGRZXH.Width = 120;
			// 
			// dataGridTextBoxColumnRZLCYTGSY
			// 
			this.dataGridTextBoxColumnRZLCYTGSY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZLCYTGSY.Format = "";
			this.dataGridTextBoxColumnRZLCYTGSY.FormatInfo = null;
			this.dataGridTextBoxColumnRZLCYTGSY.HeaderText = "索引码";
			this.dataGridTextBoxColumnRZLCYTGSY.MappingName = "SY";
			this.dataGridTextBoxColumnRZLCYTGSY.NullText = "";
			this.dataGridTextBoxColumnRZLCYTGSY.Width = 120;
		}

		/// <summary>
		/// hyManager and manager both return the object from GetManagerInstance, so a flag set
		/// through one is read through the other.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager hyManager
		{
			get{ return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance(); }
		}

		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get{ return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance(); }
		}

		/// <summary>
		/// Chooses the grid by tab index: 0 gives the CLYC grid and any other index the RZLCWTG
		/// grid. currentDataTable follows the same rule, so the sums always match the grid being
		/// shown.
		/// </summary>
		private TZDataGridBase currentGrid
		{
			get
			{
				if(this.tabControlRZLCWTG.SelectedIndex == 0)
				{
					return this.dataGridCLYC;
				}
				else
				{
					return this.dataGridRZLCWTG;
				}
			}
		}

		private DataTable currentDataTable
		{
			get
			{
				if(this.tabControlRZLCWTG.SelectedIndex == 0)
				{
					return this.dataTableDKLCLYC;
				}
				else
				{
					return this.dataTableDKLRZLCWTG;
				}
			}
		}

		/// <summary>
		/// 查询认证两次不能通过发票
		/// </summary>
		public void RefreshData()
		{
			// Loads only when the manager marks this view stale. After a load the flag is set
			// true, so later calls do nothing until other code clears TZQTFPDataValid.
			if(!this.hyManager.TZQTFPDataValid)
			{
				// The same TSXG flag that hides this button is also one condition for the extra
				// delete confirmation in DeleteFP.
				this.buttonClear.Visible = !this.hyManager.CurrentAccount.TSXG;
				// Both lists are reloaded together, keyed by the account's Dzbszhh, although only
				// the grid on the selected tab is refreshed next.
				invoiceData.LoadCLYCData(this.hyManager.CurrentAccount.Dzbszhh, this.dataSetCLYC);
				invoiceData.LoadRZLCWTGData(this.hyManager.CurrentAccount.Dzbszhh, this.dataSetRZLCWTG);
				this.currentGrid.RefreshSelect();
				RefreshStatusBar();

				// Set last, so if a load throws, the flag stays false and the next call tries
				// again.
				this.hyManager.TZQTFPDataValid = true;
			}
		}

		/// <summary>
		/// 设置状态栏的显示
		/// </summary>
		private void RefreshStatusBar()
		{
			// Everything here reads from the selected tab's grid and table, so calling it after a
			// tab switch, edit or delete keeps the four panels in step with what is shown.
			this.Position = this.currentGrid.Position;
			this.FPFS = this.currentGrid.Count;
			// SUM over an empty table returns DBNull, which is mapped to 0. Unboxing a non-null
			// result to decimal works only if the SE and JE columns are decimal-typed.
			object val = this.currentDataTable.Compute("SUM(SE)", string.Empty);
			if(val == System.DBNull.Value)
				this.SEHJ = 0;
			else
				this.SEHJ = (decimal)val;
			val = this.currentDataTable.Compute("SUM(JE)", string.Empty);
			if(val == System.DBNull.Value)
				this.JEHJ = 0;
			else
				this.JEHJ = (decimal)val;
		}

		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			// At width 0 every share would be 0, so the panels keep their previous widths.
			if(this.statusBar.Width == 0)
				return;
			// The first three panels each get a truncated quarter, and the last takes the
			// remainder so all four fill the bar exactly. For a width of 497 that is 124, 124, 124
			// and 125.
			this.statusBarPanelPosition.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelFPFS.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelJEHJ.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelSEHJ.Width = this.statusBar.Width - this.statusBarPanelPosition.Width - this.statusBarPanelFPFS.Width - this.statusBarPanelJEHJ.Width;
		}

		/// <summary>
		/// 设置状态栏显示的当前行序号
		/// </summary>
		private int Position
		{
			set
			{
				// A value of -1 means no row is selected and leaves just the label. Otherwise the
				// index is shown 1-based, so Position 0 reads 第1行.
				if(value == -1)
					this.statusBarPanelPosition.Text = "当前行：";
				else
					this.statusBarPanelPosition.Text = "当前行：第" + (value + 1).ToString() + "行";
			}
		}


		/// <summary>
		/// 设置状态栏显示的发票份数
		/// </summary>
		private int FPFS
		{
			set
			{
				// The count is shown as is, so 12 rows read 行数：12; -1 leaves only the label.
				if(value == -1)
					this.statusBarPanelFPFS.Text = "行数：";
				else
					this.statusBarPanelFPFS.Text = "行数：" + value;
			}
		}

		/// <summary>
		/// 设置状态栏显示的金额合计
		/// </summary>
		private decimal JEHJ
		{
			set
			{
				// A total of exactly 0 shows only the label, the same as an empty table. Other
				// totals use the n format, which groups digits and shows two decimals in the
				// current culture; for example, 1234.5 appears as 1,234.50 under en-US.
				if(value == 0)
					this.statusBarPanelJEHJ.Text = "金额合计：";
				else
					this.statusBarPanelJEHJ.Text = "金额合计：" + value.ToString("n");
			}
		}

		/// <summary>
		/// 设置状态栏显示的税额合计
		/// </summary>
		private decimal SEHJ
		{
			set
			{
				// Same rule as JEHJ: a zero total shows only the label.
				if(value == 0)
					this.statusBarPanelSEHJ.Text = "税额合计：";
				else
					this.statusBarPanelSEHJ.Text = "税额合计：" + value.ToString("n");
			}
		}

		private void tabControlRZLCWTG_SelectionChanged(object sender, System.EventArgs e)
		{
			// The grid's selection is refreshed first, then RefreshStatusBar reads the position,
			// count and sums for the tab now shown.
			this.currentGrid.RefreshSelect();
			this.RefreshStatusBar();
		}

		private void dataGridRZLCWTG_OnSelectRowChanged(object sender, System.EventArgs e)
		{
			// Only the position panel depends on the selection; the count and sums depend only on
			// the table.
			this.Position = this.dataGridRZLCWTG.Position;
		}

		private void dataGridCLYC_OnSelectRowChanged(object sender, System.EventArgs e)
		{
			this.Position = this.dataGridCLYC.Position;
		}

		/// <summary>
		/// 修改发票。如果是修改认证两次未通过的发票，系统不允许修改。
		/// </summary>
		public void EditFP()
		{
			// Rows on tab 1 may not be modified, so editing is refused there before any row check.
			if(this.tabControlRZLCWTG.SelectedIndex == 1)
			{
				MessageBox.Show(this, "不能修改认证两次未通过的发票！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			else if(this.dataGridCLYC.Count == 0 || this.dataGridCLYC.Position < 0)
			{
				MessageBox.Show(this, "未选定行！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			else
			{
				// This is the same CurrencyManager the grid uses for its DataSource and
				// DataMember, so the form works on the selected row.
				CurrencyManager cm = (CurrencyManager)this.dataGridCLYC.BindingContext[this.dataGridCLYC.DataSource, this.dataGridCLYC.DataMember];
				FormFpxg formFpxg = new FormFpxg();
				formFpxg.TableName = "DKL";
				formFpxg.BM = cm;
				// Navigation is turned off so the form stays on the row that was selected.
				formFpxg.AllowNavigate = false;
				formFpxg.ShowDialog(this);
				// The dialog may have changed JE or SE, so the sums are recomputed after it
				// closes, whatever its result.
				this.RefreshStatusBar();
			}
		}

		/// <summary>
		/// 删除发票。
		/// </summary>
		public void DeleteFP()
		{
			// Deleting is allowed only on tab 1; on tab 0 the user gets an error message instead.
			if(this.tabControlRZLCWTG.SelectedIndex == 1)
			{
				if(this.dataGridRZLCWTG.Count == 0 || this.dataGridRZLCWTG.Position < 0)
				{
					MessageBox.Show(this, "未选定行！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				else
				{
					CurrencyManager cm = (CurrencyManager)this.dataGridRZLCWTG.BindingContext[this.dataGridRZLCWTG.DataSource, this.dataGridRZLCWTG.DataMember];
					// The key fields are read before the row is changed. The as string conversion
					// yields null for DBNull or non-string values.
					DataRowView drv = (DataRowView)cm.Current;
					string zhh = drv["ZHH"] as string;
					string fpdm = drv["FPDM"] as string;
					string fphm = drv["FPHM"] as string;
					string rzzt = drv["RZZT"] as string;
					DateTime lrsj = (DateTime)drv["LRSJ"];
					// The extra two-step confirmation applies only when RZZT is 12, the row was
					// entered in the server's current year and month, and the account has TSXG
					// set. A row entered in an earlier month goes straight to the plain question
					// below.
					if(rzzt == "12" && lrsj.Year == this.hyManager.ServerDate.Year && lrsj.Month == this.hyManager.ServerDate.Month && this.hyManager.CurrentAccount.TSXG)
					{
						// Button2 makes No the default, and any answer other than Yes ends the
						// delete.
						if(MessageBox.Show(this, "两次认证未通过发票应到税务机关受理大厅进行认证。您确实因特殊原因需要删除重新扫描吗？", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
							return;
						FormFPDeleteConfirm fpdFrom = new FormFPDeleteConfirm();
						// The confirmation form receives the underlying DataRow, and it must close
						// with OK for the delete to go on.
						fpdFrom.DKLDataRow = drv.Row;
						if(fpdFrom.ShowDialog(this)!= DialogResult.OK)
							return;
					}
				
					// Every path that reaches this point, with or without the extra checks, still
					// asks this final yes/no question.
					if(MessageBox.Show(this, "是否删除该发票！", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// The index is saved because removing the row moves the grid's position;
						// setting it back keeps the selection where it was in the list.
						int pos = dataGridRZLCWTG.Position;
						// The stored record is deleted first, by account, code and number; if that
						// call throws, the local row stays in place.
						this.invoiceData.DeleteDKLRow(zhh, fpdm, fphm);
						// Marks the row deleted in the in-memory table, which removes it from the
						// grid's current rows.
						drv.Row.Delete();
						this.dataGridRZLCWTG.Position = pos;
						this.RefreshStatusBar();
						// Other views that show this invoice are marked stale so they reload.
						// TZQTFPDataValid stays true because this view's table has already been
						// updated.
						this.hyManager.TZRZWTGDataValid = false;
						this.hyManager.TZCXDataValid = false;
					}
				}
			}
			else
			{
				// On tab 0, deletion is refused outright with an error message.
				MessageBox.Show(this, "不能删除处理异常的发票！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}		
		}

		/// <summary>
		/// 切换到处理异常发票
		/// </summary>
		public void SwitchViewCLYC()
		{
			// Once index 0 is selected, currentGrid and currentDataTable return the CLYC pair.
			this.tabControlRZLCWTG.SelectedIndex = 0;
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			// This checks the tab 1 grid whatever tab is selected; the button itself sits on tab
			// 1's panel.
			if(this.dataGridRZLCWTG.Count == 0)
			{
				MessageBox.Show(this, "无认证两次未通过记录！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if(MessageBox.Show(this, "要清除吗？", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Clears the whole account's Dzbszhh records through the tab 1 data set, then
				// clears the same two flags as DeleteFP.
				this.invoiceData.ClearRZLCWTGData(this.hyManager.CurrentAccount.Dzbszhh, this.dataSetRZLCWTG);
				this.hyManager.TZRZWTGDataValid = false;
				this.hyManager.TZCXDataValid = false;
				// Recomputes the status bar from the selected tab, which is tab 1 when the button
				// is pressed there.
				this.RefreshStatusBar();
			}
		}

	}
}
