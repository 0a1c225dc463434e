/*
 * Lists DKL invoice rows in a read-only grid. A filter panel sits above the grid and totals sit in
 * a status bar below. The table lives in a private DataSet. RefreshData fills it through
 * InvoiceData, but only when the manager's TZRZWTGDataValid flag is false. Every filter control
 * (both radio buttons, the checkbox and both date pickers) calls RefreshBinding. RefreshBinding
 * rebinds the grid through a fresh DataViewManager filtered by filterString, then resizes the CWXX
 * column and rebuilds the status bar with the same filter. UserControlTZRZWTG_SetCellFormat paints
 * each cell after looking up its row by FPDM and FPHM. EditFP opens FormFpxg on the grid's binding
 * manager. DeleteFP applies the RZZT and LRSJ month rules before removing a row from both
 * InvoiceData and the table.
 */
namespace Prisavex.Ralnevio.App.HY
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using Prisavex.Ralnevio.Util;
	using Prisavex.Ralnevio.Manager;
	using Prisavex.Ralnevio.Manager.HY;

	public class UserControlTZRZWTG : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dateTimePicker2;
		/// <summary>
		/// A custom grid whose Count, Position, RefreshSelect, ScrollToRow and
		/// OnDeleteRow/OnSelectRowChanged members are used below. InitializeComponent makes it
		/// read-only, so cells cannot be edited in place.
		/// </summary>
		private Prisavex.Ralnevio.App.TZDataGridBase dataGrid1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private RadioButton radioButtonALL;
        private CheckBox checkBoxBXSLCWTGFP;
        private RadioButton radioButtonFSRQ;
        /// <summary>
        /// Created in the constructor, not by the designer, and it holds only dataTableDKL.
        /// RefreshBinding, RefreshData and the status bar totals all work against this one
        /// instance.
        /// </summary>
        private System.Data.DataSet dataSet;
        private DataTableDKL dataTableDKL;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSMPC;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnXH;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnXGBZ;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnZT;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPDM;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPHM;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnXFSBH;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnKPRQ;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnJE;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSE;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnMW;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFSPC;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFSRQ;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnSY;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZXH;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCWXX;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCZY;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPZL;
        private StatusBarPanel statusBarPanelFPFS;
        private StatusBarPanel statusBarPanelJEHJ;
        private StatusBarPanel statusBarPanelSEHJ;
        private StatusBarPanel statusBarPanelWXGFS;
        private StatusBar statusBar;
        private StatusBarPanel statusBarPanelLCRZWTGFS;
        private StatusBarPanel statusBarPanelPosition;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Data access object used for two things: loading the table in RefreshData and deleting
		/// the stored row in DeleteFP.
		/// </summary>
		InvoiceData invoiceData=new InvoiceData();

		/// <summary>
		/// The steps run in a fixed order. InitializeDataGrid must run after InitializeComponent
		/// because it fills dataGridTableStyle1, which is created there. The picker values and
		/// limits are set before any ValueChanged handler is attached, so those assignments cannot
		/// reach RefreshBinding before dataSet and dataTableDKL exist.
		/// </summary>
		public UserControlTZRZWTG()
		{
			// 该调用是 Windows 窗体设计器所必需的。
			InitializeComponent();

            this.InitializeDataGrid();

            // Both pickers start on the server's date, not the local clock.
            this.dateTimePicker1.Value = this.hyManager.ServerDate;
            this.dateTimePicker2.Value = this.hyManager.ServerDate;
            // Both pickers are capped at the server's current day. Picker 1's cap is replaced as
            // soon as either picker's value changes, but picker 2 keeps this one.
            this.dateTimePicker1.MaxDate = new DateTime(hyManager.ServerDate.Year, hyManager.ServerDate.Month,hyManager.ServerDate.Day,12,59,59);
            this.dateTimePicker2.MaxDate = dateTimePicker1.MaxDate;
            // The end picker cannot go earlier than the start of the server's day until
            // dateTimePicker1_ValueChanged moves its MinDate to picker 1's value.
            this.dateTimePicker2.MinDate=new DateTime(hyManager.ServerDate.Year, hyManager.ServerDate.Month,hyManager.ServerDate.Day,0,0,0);
            this.dataSet = new System.Data.DataSet();
            this.dataTableDKL = new DataTableDKL();
            // The table must sit inside the DataSet, because RefreshBinding builds its
            // DataViewManager over the whole set and binds by the member name DKL.
            this.dataSet.Tables.Add(dataTableDKL);
            this.dataGrid1.DoubleClick += new EventHandler(this.dataGrid1_DoubleClick);
            this.dataGrid1.OnDeleteRow+=new EventHandler(this.dataGrid1_OnDeleteRow);
            this.dataGrid1.OnSelectRowChanged+=new EventHandler(this.dataGrid1_OnSelectRowChanged);
            this.radioButtonALL.CheckedChanged += new EventHandler(this.radioButtonALL_CheckedChanged);
            // Both radio buttons share one handler. Switching between them raises CheckedChanged
            // on each button, so RefreshBinding runs twice per switch.
            this.radioButtonFSRQ.CheckedChanged += new EventHandler(this.radioButtonALL_CheckedChanged);
            this.checkBoxBXSLCWTGFP.CheckedChanged += new EventHandler(this.checkBoxBXSLCWTGFP_CheckedChanged);
            this.dateTimePicker1.ValueChanged += new EventHandler(this.dateTimePicker1_ValueChanged);
            // Both pickers share one handler, which keeps the start date from passing the end
            // date.
            this.dateTimePicker2.ValueChanged += new EventHandler(this.dateTimePicker1_ValueChanged);
            // Binds the table while it is still empty, so the grid, the CWXX width and the status
            // bar start out consistent. The rows arrive later through RefreshData.
            this.RefreshBinding();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The disposing branch runs only for an explicit Dispose. Finalizer calls go straight
			// to the base.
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
        /// Both this property and manager return the same Manager singleton. This file reads dates,
        /// the current account and the data-valid flags through hyManager, and VersionType through
        /// manager.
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
        /// Creates the formattable column styles, chooses their display order by VersionType and
        /// attaches the cell painter to each one. It must run after InitializeComponent, which
        /// creates dataGridTableStyle1.
        /// </summary>
        private void InitializeDataGrid()
        {
            #region 初始化
            this.dataGridTextBoxColumnXGBZ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnZT = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
            this.dataGridTextBoxColumnSMPC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(2);
            this.dataGridTextBoxColumnXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(3);
            this.dataGridTextBoxColumnFPDM = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(4);
            this.dataGridTextBoxColumnFPHM = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(5);
            this.dataGridTextBoxColumnXFSBH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(6);
            this.dataGridTextBoxColumnKPRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(7);
            this.dataGridTextBoxColumnJE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(8);
            this.dataGridTextBoxColumnSE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(9);
            this.dataGridTextBoxColumnMW = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(10);
            this.dataGridTextBoxColumnFSPC = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(11);
            this.dataGridTextBoxColumnFSRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(12);
            this.dataGridTextBoxColumnSY = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(13);
            this.dataGridTextBoxColumnCWXX = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(14);
            this.dataGridTextBoxColumnRZXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(15);
            this.dataGridTextBoxColumnCZY = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(16);
            this.dataGridTextBoxColumnFPZL = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(17);
            // 
            // dataGridTableStyle1
            // 
            if (this.manager.VersionType == VersionType.HY_MAC_INVOICE)
            {
                // For HY_MAC_INVOICE the CZY column is inserted after XH, giving 18 columns
                // instead of 17. That insertion shifts FPDM from index 4 to 5, FPHM from 5 to 6
                // and SY from 14 to 15. SetCellFormat and EditFP(string) therefore pick their
                // hard-coded indexes with the same VersionType test, and any reordering here must
                // be mirrored there.
                this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                                                                                                              this.dataGridTextBoxColumnXGBZ,
                                                                                                              this.dataGridTextBoxColumnZT,
                                                                                                              this.dataGridTextBoxColumnSMPC,
                                                                                                              this.dataGridTextBoxColumnXH,
                                                                                                              this.dataGridTextBoxColumnCZY,
                                                                                                              this.dataGridTextBoxColumnFPDM,
                                                                                                              this.dataGridTextBoxColumnFPHM,
                                                                                                              this.dataGridTextBoxColumnXFSBH,
                                                                                                              this.dataGridTextBoxColumnKPRQ,
                                                                                                              this.dataGridTextBoxColumnJE,
                                                                                                              this.dataGridTextBoxColumnSE,
                                                                                                              this.dataGridTextBoxColumnMW,
                                                                                                              this.dataGridTextBoxColumnFSPC,
                                                                                                              this.dataGridTextBoxColumnFSRQ,
                                                                                                              this.dataGridTextBoxColumnRZXH,
                                                                                                              this.dataGridTextBoxColumnSY,
                                                                                                              this.dataGridTextBoxColumnCWXX,
                                                                                                              this.dataGridTextBoxColumnFPZL});
            }
            else
            {
                // Without CZY the display indexes are: XGBZ 0, ZT 1, SMPC 2, XH 3, FPDM 4, FPHM 5,
                // XFSBH 6, KPRQ 7, JE 8, SE 9, MW 10, FSPC 11, FSRQ 12, RZXH 13, SY 14, CWXX 15,
                // FPZL 16.
                this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                                                                                                              this.dataGridTextBoxColumnXGBZ,
                                                                                                              this.dataGridTextBoxColumnZT,
                                                                                                              this.dataGridTextBoxColumnSMPC,
                                                                                                              this.dataGridTextBoxColumnXH,
                                                                                                              this.dataGridTextBoxColumnFPDM,
                                                                                                              this.dataGridTextBoxColumnFPHM,
                                                                                                              this.dataGridTextBoxColumnXFSBH,
                                                                                                              this.dataGridTextBoxColumnKPRQ,
                                                                                                              this.dataGridTextBoxColumnJE,
                                                                                                              this.dataGridTextBoxColumnSE,
                                                                                                              this.dataGridTextBoxColumnMW,
                                                                                                              this.dataGridTextBoxColumnFSPC,
                                                                                                              this.dataGridTextBoxColumnFSRQ,
                                                                                                              this.dataGridTextBoxColumnRZXH,
                                                                                                              this.dataGridTextBoxColumnSY,
                                                                                                              this.dataGridTextBoxColumnCWXX,
                                                                                                              this.dataGridTextBoxColumnFPZL});
                
            }
            // 
            // dataGridTextBoxColumnFPZL
            // 
            this.dataGridTextBoxColumnFPZL.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnFPZL.Format = "";
            this.dataGridTextBoxColumnFPZL.FormatInfo = null;
            this.dataGridTextBoxColumnFPZL.HeaderText = "发票种类";
            // Each MappingName below must name a column of the bound DKL table for that column's
            // values to appear.
            this.dataGridTextBoxColumnFPZL.MappingName = "FPZLMC";
            this.dataGridTextBoxColumnFPZL.NullText = "";
            this.dataGridTextBoxColumnFPZL.ReadOnly = true;
            this.dataGridTextBoxColumnFPZL.Width = 220;
            // 
            // dataGridTextBoxColumnXGBZ
            // 
            this.dataGridTextBoxColumnXGBZ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnXGBZ.Format = "";
            this.dataGridTextBoxColumnXGBZ.FormatInfo = null;
            this.dataGridTextBoxColumnXGBZ.HeaderText = "已修改";
            // The grid shows the XGBZMC text, but the code decides with the XGBZ column through
            // GetXGBZ. The table needs both columns.
            this.dataGridTextBoxColumnXGBZ.MappingName = "XGBZMC";
            this.dataGridTextBoxColumnXGBZ.NullText = "";
            this.dataGridTextBoxColumnXGBZ.Width = 65;
            // 
            // dataGridTextBoxColumnZT
            // 
            this.dataGridTextBoxColumnZT.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnZT.Format = "";
            this.dataGridTextBoxColumnZT.FormatInfo = null;
            this.dataGridTextBoxColumnZT.HeaderText = "状态";
            // The grid shows RZZTMC, while every rule in this file tests the RZZT codes '11' and
            // '12'. The table needs both columns.
            this.dataGridTextBoxColumnZT.MappingName = "RZZTMC";
            this.dataGridTextBoxColumnZT.NullText = "";
            this.dataGridTextBoxColumnZT.Width = 100;
            // 
            // dataGridTextBoxColumnSMPC
            // 
            this.dataGridTextBoxColumnSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnSMPC.Format = "";
            this.dataGridTextBoxColumnSMPC.FormatInfo = null;
            this.dataGridTextBoxColumnSMPC.HeaderText = "扫描批次";
            this.dataGridTextBoxColumnSMPC.MappingName = "SMPC";
            this.dataGridTextBoxColumnSMPC.ReadOnly = true;
            this.dataGridTextBoxColumnSMPC.Width = 80;
            // 
            // dataGridTextBoxColumnXH
            // 
            this.dataGridTextBoxColumnXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnXH.NullText = "";
            // The XH column displays field FLD1.
            this.dataGridTextBoxColumnXH.MappingName = "FLD1";
            this.dataGridTextBoxColumnXH.HeaderText = "序号";
            this.dataGridTextBoxColumnXH.Width = 65;
            // 
            // dataGridTextBoxColumnCZY
            // 
            this.dataGridTextBoxColumnCZY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCZY.HeaderText = "操作员";
            // This column is configured in every version but appears in the grid only for
            // HY_MAC_INVOICE, since only that branch adds it.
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
            // dataGridTextBoxColumnFPHM
            // 
            this.dataGridTextBoxColumnFPHM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnFPHM.Format = "";
            this.dataGridTextBoxColumnFPHM.FormatInfo = null;
            this.dataGridTextBoxColumnFPHM.HeaderText = "发票号码";
            this.dataGridTextBoxColumnFPHM.MappingName = "FPHM";
            this.dataGridTextBoxColumnFPHM.NullText = "";
            this.dataGridTextBoxColumnFPHM.Width = 75;
            // 
            // dataGridTextBoxColumnXFSBH
            // 
            this.dataGridTextBoxColumnXFSBH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnXFSBH.Format = "";
            this.dataGridTextBoxColumnXFSBH.FormatInfo = null;
            this.dataGridTextBoxColumnXFSBH.HeaderText = "销方识别号";
            this.dataGridTextBoxColumnXFSBH.MappingName = "XFSBH";
            this.dataGridTextBoxColumnXFSBH.NullText = "";
            this.dataGridTextBoxColumnXFSBH.Width = 120;
            // 
            // dataGridTextBoxColumnKPRQ
            // 
            this.dataGridTextBoxColumnKPRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnKPRQ.Format = "yyyy年M月dd日";
            this.dataGridTextBoxColumnKPRQ.FormatInfo = null;
            this.dataGridTextBoxColumnKPRQ.HeaderText = "开票日期";
            this.dataGridTextBoxColumnKPRQ.MappingName = "KPRQ";
            this.dataGridTextBoxColumnKPRQ.NullText = "";
            this.dataGridTextBoxColumnKPRQ.Width = 75;
            // 
            // dataGridTextBoxColumnJE
            // 
            this.dataGridTextBoxColumnJE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            // The pattern keeps at least one integer digit and always two decimals, with no group
            // separator. For example, 1234.5 shows as 1234.50 and 0.456 as 0.46.
            this.dataGridTextBoxColumnJE.Format = "##0.#0";
            this.dataGridTextBoxColumnJE.FormatInfo = null;
            this.dataGridTextBoxColumnJE.HeaderText = "金额";
            this.dataGridTextBoxColumnJE.MappingName = "JE";
            this.dataGridTextBoxColumnJE.NullText = "";
            this.dataGridTextBoxColumnJE.Width = 75;
            // 
            // dataGridTextBoxColumnSE
            // 
            this.dataGridTextBoxColumnSE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            // Same two-decimal pattern as JE.
            this.dataGridTextBoxColumnSE.Format = "##0.#0";
            this.dataGridTextBoxColumnSE.FormatInfo = null;
            this.dataGridTextBoxColumnSE.HeaderText = "税额";
            this.dataGridTextBoxColumnSE.MappingName = "SE";
            this.dataGridTextBoxColumnSE.NullText = "";
            this.dataGridTextBoxColumnSE.Width = 75;
            // 
            // dataGridTextBoxColumnMW
            // 
            this.dataGridTextBoxColumnMW.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnMW.Format = "";
            this.dataGridTextBoxColumnMW.FormatInfo = null;
            this.dataGridTextBoxColumnMW.HeaderText = "密文";
            this.dataGridTextBoxColumnMW.MappingName = "MW";
            this.dataGridTextBoxColumnMW.NullText = "";
            this.dataGridTextBoxColumnMW.Width = 75;
            // 
            // dataGridTextBoxColumnFSPC
            // 
            this.dataGridTextBoxColumnFSPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnFSPC.Format = "";
            this.dataGridTextBoxColumnFSPC.FormatInfo = null;
            this.dataGridTextBoxColumnFSPC.HeaderText = "发送批次";
            this.dataGridTextBoxColumnFSPC.MappingName = "FSPC";
            this.dataGridTextBoxColumnFSPC.Width = 100;
            // 
            // dataGridTextBoxColumnFSRQ
            // 
            this.dataGridTextBoxColumnFSRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnFSRQ.Format = "";
            this.dataGridTextBoxColumnFSRQ.FormatInfo = null;
            this.dataGridTextBoxColumnFSRQ.HeaderText = "发送日期";
            // The displayed date comes from FSSJ, the same column the date-range filter in
            // filterString tests.
            this.dataGridTextBoxColumnFSRQ.MappingName = "FSSJ";
            this.dataGridTextBoxColumnFSRQ.NullText = "";
            this.dataGridTextBoxColumnFSRQ.Width = 100;
            // 
            // dataGridTextBoxColumnRZXH
            // 
            this.dataGridTextBoxColumnRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZXH.Format = "";
            this.dataGridTextBoxColumnRZXH.FormatInfo = null;
            this.dataGridTextBoxColumnRZXH.HeaderText = "认证序号";
            this.dataGridTextBoxColumnRZXH.MappingName = "RZXH";
            this.dataGridTextBoxColumnRZXH.NullText = "";
            this.dataGridTextBoxColumnRZXH.Width = 120;
            // 
            // dataGridTextBoxColumnSY
            // 
            this.dataGridTextBoxColumnSY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnSY.Format = "";
            this.dataGridTextBoxColumnSY.FormatInfo = null;
            this.dataGridTextBoxColumnSY.HeaderText = "索引码";
            this.dataGridTextBoxColumnSY.MappingName = "SY";
            this.dataGridTextBoxColumnSY.NullText = "";
            this.dataGridTextBoxColumnSY.Width = 120;
            // 
            // dataGridTextBoxColumnCWXX
            // 
            this.dataGridTextBoxColumnCWXX.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCWXX.Format = "";
            this.dataGridTextBoxColumnCWXX.FormatInfo = null;
            this.dataGridTextBoxColumnCWXX.HeaderText = "错误信息";
            // Seventy-five is only a starting width. RefreshCWXXColumnWidth replaces it after each
            // binding or load.
            this.dataGridTextBoxColumnCWXX.MappingName = "CWXX";
            this.dataGridTextBoxColumnCWXX.NullText = "";
            this.dataGridTextBoxColumnCWXX.Width = 75;

            // Hooks the painter onto every style in the table style: 18 for HY_MAC_INVOICE and 17
            // otherwise. The as-cast yields a usable reference only because both lists above
            // contain only DataGridFormattableTextBoxColumn instances.
            for (int i = 0; i < this.dataGridTableStyle1.GridColumnStyles.Count; i++)
            {
                (this.dataGridTableStyle1.GridColumnStyles[i] as Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn).SetCellFormat += new Prisavex.Ralnevio.WinControls.FormatCellEventHandler(this.UserControlTZRZWTG_SetCellFormat);
            }
            #endregion
        }
		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.radioButtonALL = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxBXSLCWTGFP = new System.Windows.Forms.CheckBox();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonFSRQ = new System.Windows.Forms.RadioButton();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.dataGrid1 = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelWXGFS = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelLCRZWTGFS = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelWXGFS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelLCRZWTGFS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonALL
            // 
            this.radioButtonALL.Checked = true;
            this.radioButtonALL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButtonALL.Location = new System.Drawing.Point(0, 0);
            this.radioButtonALL.Name = "radioButtonALL";
            this.radioButtonALL.Size = new System.Drawing.Size(112, 24);
            this.radioButtonALL.TabIndex = 0;
            this.radioButtonALL.TabStop = true;
            this.radioButtonALL.Text = "所有未通过发票";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Azure;
            this.panel1.Controls.Add(this.checkBoxBXSLCWTGFP);
            this.panel1.Controls.Add(this.dateTimePicker2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.radioButtonFSRQ);
            this.panel1.Controls.Add(this.radioButtonALL);
            this.panel1.Controls.Add(this.dateTimePicker1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(528, 56);
            this.panel1.TabIndex = 1;
            // 
            // checkBoxBXSLCWTGFP
            // 
            this.checkBoxBXSLCWTGFP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxBXSLCWTGFP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxBXSLCWTGFP.Location = new System.Drawing.Point(356, 24);
            this.checkBoxBXSLCWTGFP.Name = "checkBoxBXSLCWTGFP";
            this.checkBoxBXSLCWTGFP.Size = new System.Drawing.Size(169, 24);
            this.checkBoxBXSLCWTGFP.TabIndex = 6;
            this.checkBoxBXSLCWTGFP.Text = "不显示两次认证未通过发票";
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.CustomFormat = "yyyy年M月d日";
            this.dateTimePicker2.Enabled = false;
            this.dateTimePicker2.Location = new System.Drawing.Point(216, 24);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new System.Drawing.Size(112, 21);
            this.dateTimePicker2.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(192, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "至";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioButtonFSRQ
            // 
            this.radioButtonFSRQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButtonFSRQ.Location = new System.Drawing.Point(0, 24);
            this.radioButtonFSRQ.Name = "radioButtonFSRQ";
            this.radioButtonFSRQ.Size = new System.Drawing.Size(72, 24);
            this.radioButtonFSRQ.TabIndex = 1;
            this.radioButtonFSRQ.Text = "发送日期";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "yyyy年M月d日";
            this.dateTimePicker1.Enabled = false;
            this.dateTimePicker1.Location = new System.Drawing.Point(72, 24);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(112, 21);
            this.dateTimePicker1.TabIndex = 3;
            // 
            // dataGrid1
            // 
            this.dataGrid1.BackgroundColor = System.Drawing.Color.White;
            this.dataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(0, 56);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Position = -1;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.SelectedRowIndex = -1;
            this.dataGrid1.Size = new System.Drawing.Size(528, 224);
            this.dataGrid1.TabIndex = 2;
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
                                                                                          this.statusBarPanelWXGFS,
                                                                                          this.statusBarPanelLCRZWTGFS,
                                                                                          this.statusBarPanelJEHJ,
                                                                                          this.statusBarPanelSEHJ});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(368, 22);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 3;
            this.statusBar.Resize += new System.EventHandler(this.statusBar_Resize);
            // 
            // UserControlTZRZWTG
            // 
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusBar);
            this.Name = "UserControlTZRZWTG";
            this.Size = new System.Drawing.Size(528, 280);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelWXGFS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelLCRZWTGFS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
        /// <summary>
        /// The pickers are editable only while the date option is checked. The grid is rebound
        /// either way, so switching back to ALL drops the FSSJ condition from filterString.
        /// </summary>
        private void radioButtonALL_CheckedChanged(object sender, System.EventArgs e)
        {
            this.dateTimePicker1.Enabled = this.radioButtonFSRQ.Checked;
            this.dateTimePicker2.Enabled = this.radioButtonFSRQ.Checked;
            this.RefreshBinding();
        }
        /// <summary>
        /// Toggling adds or removes the RZZT&lt;&gt;'12' condition in filterString, so a rebind is
        /// all that is needed.
        /// </summary>
        private void checkBoxBXSLCWTGFP_CheckedChanged(object sender, System.EventArgs e)
        {
            this.RefreshBinding();
        }
        /// <summary>
        /// Each picker's bound follows the other's value, so the start can never pass the end. For
        /// example, with the end on day D, the start's MaxDate becomes D; moving the start to D-2
        /// sets the end's MinDate to D-2.
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, System.EventArgs e)
        {
            // This overrides the server-day cap from the constructor. Picker 2's value cannot
            // exceed its own unchanged cap, so picker 1 still stays within it.
            this.dateTimePicker1.MaxDate = this.dateTimePicker2.Value;
            this.dateTimePicker2.MinDate = this.dateTimePicker1.Value;
            this.RefreshBinding();
        }

        /// <summary>
        /// Builds one DataColumn expression shared by the view RowFilter, the Select calls and the
        /// Compute calls; an empty string means no filter. With only the checkbox it is
        /// RZZT&lt;&gt;'12'. With only the date option it is whatever StaticLib.GetDayFilterString
        /// returns for FSSJ between the two picker values. With both, the two are joined by AND.
        /// </summary>
        private string filterString
        {
            get
            {
                string s = string.Empty;
                if (this.checkBoxBXSLCWTGFP.Checked)
                    s += "RZZT<>'12'";
                if (this.radioButtonFSRQ.Checked)
                {
                    // AND is added only between two conditions, so the expression never begins
                    // with it.
                    if (s != string.Empty)
                        s += " AND ";
                    s += StaticLib.GetDayFilterString(this.dateTimePicker1.Value, this.dateTimePicker2.Value, "FSSJ");
                }
                return s;
            }
        }

        /// <summary>
        /// Each call builds a new DataViewManager carrying the current RowFilter for dataTableDKL.
        /// Binding the grid to it under member DKL replaces whatever view was shown before.
        /// </summary>
        private void RefreshBinding()
        {
            System.Data.DataViewManager dataViewManager = new System.Data.DataViewManager(this.dataSet);
            dataViewManager.DataViewSettings[this.dataTableDKL].RowFilter = this.filterString;

            // The table style must map to "DKL" for the custom columns to apply to the bound view
            // instead of default columns; before binding, or Mono's grid adds a column for every
            // other field.
            this.dataGridTableStyle1.MappingName = "DKL";
            // The grid binds by the member name DKL, so the table added in the constructor must be
            // named DKL for this binding and for the table style mapping above to match.
            this.dataGrid1.SetDataBinding(dataViewManager, "DKL");
            // Runs after binding so the width reflects the rows the new filter keeps.
            this.RefreshCWXXColumnWidth();
            this.dataGrid1.RefreshSelect();
            // Last, because the status bar reads dataGrid1.Position and Count, which are only
            // right once the new binding is in place.
            this.RefreshStatusBar();
        }

        /// <summary>
        /// Sizes the CWXX column to the longest CWXX text among the rows that pass filterString,
        /// with a floor of 75 pixels. Length is counted in characters, and on a tie the first row
        /// found wins because the comparison is strictly greater.
        /// </summary>
        private void RefreshCWXXColumnWidth()
        {
            int count = 0;
            string s = string.Empty;
            // Uses the same filter as the view, so hidden rows do not widen the column.
            foreach (System.Data.DataRow row in dataTableDKL.Select(this.filterString))
            {
                string text = row["CWXX"] as string;
                // A DBNull or non-string CWXX turns into null through the as-cast and is skipped.
                if(text==null)continue;
                if (text.Length > count)
                {
                    count = text.Length;
                    s = text;
                }
            }
            int width = 75;
            // With no rows, or only empty or null CWXX values, s stays empty and the width stays
            // at 75.
            if (s != string.Empty)
            {
                // Reading this.Handle forces the window handle to exist so a Graphics can be made
                // for measuring. The int cast applies before the 20-pixel padding is added: a
                // measured 143.6 gives 143 + 20 = 163.
                width = (int)Graphics.FromHwnd(this.Handle).MeasureString(s,this.Font).Width + 20;
                if (width < 75)
                    width = 75;
            }
            this.dataGridTextBoxColumnCWXX.Width = width;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted DataColumn expression
        /// literal; for example O'B becomes O''B. A null stays null, and concatenation then yields
        /// an empty literal.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Called for each painted cell. It left-aligns CWXX text. For rows whose RZZT is '11' and
        /// whose XGBZ does not count as modified, it bolds every cell and outlines in red the
        /// selected invoice fields whose error Manager.FieldHasError reports from CWDM.
        /// </summary>
        private void UserControlTZRZWTG_SetCellFormat(object sender, Prisavex.Ralnevio.WinControls.DataGridFormatCellEventArgs e)
        {
            // Skips painting work when the grid has no rows or the cell belongs to no data row.
            if (this.dataGrid1.Count == 0 || e.Row<0) return;
            System.Windows.Forms.DataGridTextBoxColumn column = (System.Windows.Forms.DataGridTextBoxColumn)sender;
            if (column.MappingName == "CWXX")
                e.ContentAlignment = StringAlignment.Near;
            // These are the FPDM and FPHM display indexes from InitializeDataGrid: 4 and 5
            // normally, 5 and 6 when CZY is shown.
            int columnIndexOfFPDM=4,columnIndexOfFPHM=5;
           if(this.manager.VersionType==VersionType.HY_MAC_INVOICE)
            {
                columnIndexOfFPDM=5;
                columnIndexOfFPHM=6;
            }
             
            string fpdm=this.dataGrid1[e.Row,columnIndexOfFPDM] as string;
            string fphm=this.dataGrid1[e.Row,columnIndexOfFPHM] as string;

            // Searches the whole table, not just the filtered view, and takes the first match. The
            // row is found by FPDM and FPHM, so duplicate pairs all paint from the first one.
            System.Data.DataRow[] filterRows =  this.dataTableDKL.Select("FPDM='"+EscapeFilterValue(fpdm)+"' AND FPHM='"+EscapeFilterValue(fphm)+"'");
            // A cell whose FPDM/FPHM pair is not in the table keeps its default formatting.
            if(filterRows.Length==0) return;
            System.Data.DataRow row=filterRows[0];
            string rzzt = row["RZZT"] as string;
            // Only rows with RZZT '11' that GetXGBZ reports as unmodified are highlighted. Every
            // other row, including '12' rows, paints normally.
            if(rzzt=="11" && !this.dataTableDKL.GetXGBZ(row["XGBZ"] as string))
            {
                e.TextFont = new Font(this.Font.FontFamily,this.Font.Size,FontStyle.Bold);

                switch(column.MappingName)
                {
                    case "FPDM":
                    case "FPHM":
                    case "GFSBH":
                    case "XFSBH":
                    case "JE":
                    case "SE":
                    case"KPRQ":
                    case "MW":
                        // Whether the outline is drawn depends on FieldHasError for this row's
                        // CWDM and this column's mapping name. The colour is always red.
                        e.PrintRect = Prisavex.Ralnevio.Manager.Manager.FieldHasError(row["CWDM"] as string,column.MappingName);
                        e.RectColor = Color.Red;
                        break;
                }
            }

        }
         /// <summary>
         /// Hit-tests at the cursor in grid coordinates, so double-clicks on headers or empty space
         /// do not open the editor.
         /// </summary>
         private void dataGrid1_DoubleClick(object sender, System.EventArgs e)
		{
			Point point=this.dataGrid1.PointToClient(Cursor.Position);
			DataGrid.HitTestInfo hitTestInfo;
			hitTestInfo=this.dataGrid1.HitTest(point);
			if(hitTestInfo.Type!=DataGrid.HitTestType.Cell)return;
			this.EditFP();
		}
        /// <summary>
        /// Keeps the status bar's current-row text in step with the grid selection.
        /// </summary>
        private void dataGrid1_OnSelectRowChanged(object sender, System.EventArgs e)
        {
            this.Position = this.dataGrid1.Position;
        }

        /// <summary>
        /// Opens FormFpxg on the selected row. A first- or second-attempt row can be edited, but a
        /// RZZT '12' row can only be viewed as an image while such rows are visible.
        /// </summary>
        public void EditFP()
        {
            if (this.dataGrid1.Count == 0 || this.dataGrid1.Position<0)
            {
                System.Windows.Forms.MessageBox.Show(this, "未选定行！", System.Windows.Forms.Application.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            // This is the same binding manager the grid uses. Current is therefore the selected
            // row, and FormFpxg can navigate through the filtered view.
            System.Windows.Forms.BindingManagerBase bindingManager = this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
            if (this.checkBoxBXSLCWTGFP.Checked == false)//还允许修改时,检查是不是两次没通过
            {
                System.Data.DataRow row = (bindingManager.Current as System.Data.DataRowView).Row;
                // When the checkbox is checked, '12' rows are filtered out of the view, so this
                // check is needed only in the unchecked case.
                string zt = row["RZZT"] as string;
                if (zt == "12")
                {
                    if (MessageBox.Show(this, "两次认证未通过发票不能再次修改和认证！按[是]查看发票全图！", System.Windows.Forms.Application.ProductName,
                        System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        string text = row["TPWJM"] as string;
                        if (text != null && text != string.Empty)
                        {
                            // The picture file name TPWJM is resolved against the current
                            // account's PictureDirectory. An empty name or missing file simply
                            // ends without showing anything.
                            if ( File.Exists(Path.Combine(this.hyManager.CurrentAccount.PictureDirectory, text)))
                            {
                                Bitmap image = new Bitmap(Path.Combine(this.hyManager.CurrentAccount.PictureDirectory, text));
                                FormImageFullScreen formfsi=new FormImageFullScreen(image);
                                formfsi.ShowDialog(this);
                                // The bitmap is disposed only after the modal dialog has closed,
                                // because the dialog uses it while open.
                                image.Dispose();
                            }
                        }
                    }
                    return;
                }
            }

            Prisavex.Ralnevio.App.HY.FormFpxg formFpxg = new FormFpxg();
            formFpxg.TableName = "DKL";
            formFpxg.AllowNavigate = true;
            formFpxg.BM = bindingManager;
            // The editor receives RZZT, the decoded XGBZ, CWDM and CWXX of the current row, read
            // before it can navigate elsewhere.
            formFpxg.RZZT = (bindingManager.Current as System.Data.DataRowView).Row["RZZT"] as string;
            formFpxg.XGBZ = this.dataTableDKL.GetXGBZ((bindingManager.Current as System.Data.DataRowView).Row["XGBZ"] as string );
            formFpxg.CWDM = (bindingManager.Current as System.Data.DataRowView).Row["CWDM"] as string;
            formFpxg.CWXX = (bindingManager.Current as System.Data.DataRowView).Row["CWXX"] as string;
            // A new form and handler are created on each call. The handler refreshes the grid's
            // selection highlight as the form moves between rows.
            formFpxg.OnNavigate += new EventHandler(formFpxg_OnNavigate);
            formFpxg.ShowDialog(this);
        }

        private void formFpxg_OnNavigate(object sender, System.EventArgs e)
        {
            this.dataGrid1.RefreshSelect();
        }

        /// <summary>
        /// Finds the row whose SY equals sy and edits it. The first loop scrolls the grid using the
        /// SY display index (14, or 15 with CZY). The second loop searches the bound DataView by
        /// column name.
        /// </summary>
        public void EditFP(string sy)
        {
            int i;
            for (i = 0; i < this.dataGrid1.Count; i++)
                if (sy == (this.dataGrid1[i, this.manager.VersionType == VersionType.HY_MAC_INVOICE ? 15 : 14] as string))
                {
                    this.dataGrid1.ScrollToRow(i);
                    break;
                }

            CurrencyManager manager = (CurrencyManager)this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
            System.Data.DataView dataView = (System.Data.DataView)manager.List;
            for (i = 0; i < dataView.Count; i++)
                if ((dataView[i]["SY"] as string) == sy)
                {
                    // Position is this control's own setter, so this assignment only writes the
                    // current-row text in the status panel.
                    this.Position = i;
                    break;
                }
            // The break leaves i at the match, so i < Count means sy was found. An unmatched sy
            // does nothing.
            if (i < dataView.Count)
                this.EditFP();
        }

        /// <summary>
        /// Deletes the selected row after the RZZT and LRSJ rules and confirmations. It is called
        /// both from a menu or host and from the grid's delete event.
        /// </summary>
        public void DeleteFP()
        {
            if (this.dataGrid1.Count == 0 || this.dataGrid1.Position < 0)
            {
                System.Windows.Forms.MessageBox.Show(this, "未选定行！", System.Windows.Forms.Application.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            System.Windows.Forms.BindingManagerBase bindingManager = this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
            System.Data.DataRowView drv = (System.Data.DataRowView)bindingManager.Current;
            string zhh=drv["ZHH"] as string;


            string fpdm = drv["FPDM"] as string;
            string fphm = drv["FPHM"] as string;

            string zt = drv["RZZT"] as string;
            // LRSJ must hold a DateTime; a DBNull here would make the unboxing cast throw.
            System.DateTime lrsj = (System.DateTime)drv["LRSJ"];


            // A RZZT '11' row cannot be deleted at all when LRSJ falls in the server's current
            // year and month and the account's TSXG is set. For example, an LRSJ in the previous
            // month skips this block and goes to the plain confirmation.
            if (zt == "11" && lrsj.Year == this.hyManager.ServerDate.Year && lrsj.Month == this.hyManager.ServerDate.Month
                && this.hyManager.CurrentAccount.TSXG)
            {
                System.Windows.Forms.MessageBox.Show(this, "不能删除第一次认证未通过的发票，请确保将发票信息修改正确后，再次发送认证。"+
                    "请注意，如果第二次认证仍未通过，则需要到税务机关受理大厅进行认证。", System.Windows.Forms.Application.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                return;
            }
            // Under the same month and TSXG conditions, a '12' row needs three approvals before it
            // is deleted: a Yes on this warning (No is the default), an OK from
            // FormFPDeleteConfirm for this row, and then the general confirmation below.
            if (zt == "12" && lrsj.Year == this.hyManager.ServerDate.Year && lrsj.Month == this.hyManager.ServerDate.Month
                &&this.hyManager.CurrentAccount.TSXG)
            {
                if (System.Windows.Forms.MessageBox.Show(this, "两次认证未通过发票应到税务机关受理大厅进行认证。您确实因特殊原因需要删除重新扫描吗？", System.Windows.Forms.Application.ProductName,
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2)
                    != DialogResult.Yes)
                    return;
                FormFPDeleteConfirm formFpdc=new FormFPDeleteConfirm();
                formFpdc.DKLDataRow = drv.Row;
                if (formFpdc.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            if (System.Windows.Forms.MessageBox.Show(this, "是否删除该发票！", System.Windows.Forms.Application.ProductName,
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The index is saved before deleting. The stored record is removed first, and the
                // table row is removed only if that call returns. Restoring the index then leaves
                // the selection on whichever row moved into that place.
                int position=this.dataGrid1.Position;
                this.invoiceData.DeleteDKLRow(zhh,fpdm, fphm);
                drv.Row.Delete();
                this.dataGrid1.Position = position;
                this.RefreshStatusBar();
                // Clears the manager's TZCXDataValid flag, and TZQTFPDataValid for a '12' row.
                // These are the same kind of flag RefreshData checks through TZRZWTGDataValid
                // before reloading.
                this.hyManager.TZCXDataValid = false;
                if (zt == "12")
                    this.hyManager.TZQTFPDataValid = false;
            }
        }
        
        #region 数据表事件

        /// <summary>
        /// The grid's own delete action goes through DeleteFP, so it gets the same rules and
        /// confirmations.
        /// </summary>
        private void dataGrid1_OnDeleteRow(object sender, System.EventArgs e)
        {
            this.DeleteFP();
        }
        #endregion

        #region StatusBar功能
        /// <summary>
        /// Recomputes every status value from the table using the current filterString.
        /// </summary>
        private void RefreshStatusBar()
        {
            this.Position = this.dataGrid1.Position;
            this.FPFS = this.dataGrid1.Count;
            // Compute returns DBNull when no row passes the filter, which is shown as zero.
            // Otherwise the unboxing cast requires SE and JE to be decimal columns.
            object o = this.dataTableDKL.Compute("SUM(SE)", this.filterString);
            if (o == System.DBNull.Value)
                this.SEHJ = (decimal)0;
            else
                this.SEHJ=(decimal)o;
            o = this.dataTableDKL.Compute("SUM(JE)", this.filterString);
            if (o == System.DBNull.Value)
                this.JEHJ=(decimal)0;
            else
                this.JEHJ=(decimal)o;
            // With no filter the extra condition is used alone, so a bare AND is never produced.
            if (this.filterString == string.Empty)
            {
                this.WXGFS = this.dataTableDKL.Select("XGBZ<>'Y'").Length;
                this.LCRZWTGFS = this.dataTableDKL.Select("RZZT='12'").Length;
            }
            else
            {
                // For example, with only the checkbox set, the count query is RZZT<>'12' AND
                // RZZT='12'. That matches nothing, so the two-failures count shows without a
                // number.
                this.WXGFS = this.dataTableDKL.Select(this.filterString+" AND XGBZ<>'Y'").Length;
                this.LCRZWTGFS = this.dataTableDKL.Select(this.filterString + " AND RZZT='12'").Length;
            }
        }

        /// <summary>
        /// Splits the bar into four panels of a quarter width each, and the last panel absorbs the
        /// remainder. For example, a width of 370 gives 92, 92, 92 and 94. A zero width, as during
        /// layout or minimising, is ignored.
        /// </summary>
        private void statusBar_Resize(object sender, System.EventArgs e)
        {
            if (this.statusBar.Width == 0) return;
            this.statusBarPanelJEHJ.Width = this.statusBar.Width / 4;
            this.statusBarPanelLCRZWTGFS.Width = this.statusBar.Width / 4;
            this.statusBarPanelWXGFS.Width = this.statusBar.Width / 4;
            this.statusBarPanelSEHJ.Width = this.statusBar.Width - this.statusBarPanelWXGFS.Width - this.statusBarPanelLCRZWTGFS.Width - this.statusBarPanelJEHJ.Width;
        }


        /// <summary>
        /// Takes a zero-based grid position and shows it one-based: 0 shows as row 1. A value of -1
        /// leaves only the label.
        /// </summary>
        private int Position
        {
            set
            {
                if (value == -1)
                    this.statusBarPanelPosition.Text = "当前行：";
                else
                    this.statusBarPanelPosition.Text = "当前行：第"+(value+1).ToString()+"行";
            }
        }

        private int FPFS
        {
            set
            {
                if (value == -1)
                    this.statusBarPanelFPFS.Text = "行数：";
                else
                    this.statusBarPanelFPFS.Text = "行数："+value.ToString();
            }
        }

        /// <summary>
        /// Zero shows only the label. Other values use the current culture's "n" format, which adds
        /// group separators and two decimals.
        /// </summary>
        private decimal JEHJ
        {
            set
            {
                if(value==0)
                    this.statusBarPanelJEHJ.Text = "金额合计：";
                else
                    this.statusBarPanelJEHJ.Text = "金额合计："+value.ToString("n");
            }
        }
        private decimal SEHJ
        {
            set
            {
                if(value==0)
                    this.statusBarPanelSEHJ.Text = "税额合计：";
                else
                    this.statusBarPanelSEHJ.Text = "税额合计："+value.ToString("n");
            }
        }

        /// <summary>
        /// As with the sums, a zero count shows only the label text.
        /// </summary>
        private int WXGFS
        {
            set
            {
                if (value == 0) 
                    this.statusBarPanelWXGFS.Text = "未修改份数：";
                else
                    this.statusBarPanelWXGFS.Text = "未修改份数："+value.ToString();
            }
        }
        private int LCRZWTGFS
        {
            set
            {
                if (value ==0)
                    this.statusBarPanelLCRZWTGFS.Text = "两次认证未通过份数：";
                else
                    this.statusBarPanelLCRZWTGFS.Text = "两次认证未通过份数："+value.ToString();
            }
        }
        

        #endregion
        /// <summary>
        /// Reloads the table only when the manager marks this data as stale. After a successful
        /// load it sets the flag true, so repeated calls do nothing until something clears it
        /// again.
        /// </summary>
        public void RefreshData()
        {
            if (this.hyManager.TZRZWTGDataValid == false)
            {
                // The warning about first-failure edits is shown only for accounts with TSXG set,
                // and before the data loads.
                if(this.hyManager.CurrentAccount.TSXG == true)
                    System.Windows.Forms.MessageBox.Show(this, "对第一次认证未通过发票的修改必须正确无误，否则两次认证未通过，就需要到税务机关受理大厅进行认证。"
                        , System.Windows.Forms.Application.ProductName,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                
                // Loads into the existing dataSet without calling RefreshBinding. This relies on
                // the loader filling the table that is already bound, so the current view and its
                // filter pick up the new rows.
                this.invoiceData.LoadRZWTGFPData(this.hyManager.CurrentAccount.Dzbszhh,this.dataSet);
                this.RefreshCWXXColumnWidth();
                // The selection, column width and status totals are refreshed in the same order
                // RefreshBinding uses, because the status bar reads the grid's Position and Count.
                this.dataGrid1.RefreshSelect();
                this.RefreshStatusBar();
                this.hyManager.TZRZWTGDataValid = true;
            }
        }
	}
}
