/*
 * Shows, prints and exports a list of verified invoices for the current account. The query button
 * builds an SQL filter from the verification-date pickers, the invoice-type, result-group and
 * send-batch combo boxes and the account number. It loads the matching rows into the DKL table,
 * keeps one row per MW value, numbers the rows and totals the displayed amount and tax. The query
 * also stores its dates and total texts in fields, and print and preview reuse them to fill the
 * header and footer panels handed to the print link. The send-batch list is rebuilt from a table
 * loaded at form load whenever either date picker changes, and printing ends by passing the
 * printed rows' batches to the invoice data object.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.InputAndOutPut;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Print;
using Prisavex.Ralnevio.WinControls;

namespace Prisavex.Ralnevio.App.HY
{
    public class FormDyqd : System.Windows.Forms.Form
    {

        /// <summary>
        /// Singleton shared with the rest of the program; every query, batch load and post-print
        /// update in this form goes through it.
        /// </summary>
        private Manager.HY.InvoiceData invoiceData = Manager.HY.InvoiceData.Instance;

        /// <summary>
        /// Start and end dates of the last query, taken from the pickers when the query button
        /// finishes; print, preview and SetHead read them back.
        /// </summary>
        private DateTime rzrqc;
        private DateTime rzrqz;
        /// <summary>
        /// Totals texts copied from the amount, tax and count labels after the last query and
        /// passed to the print link. They start empty, and JE and SE are not reassigned when the
        /// totals computation fails.
        /// </summary>
        private string JE = string.Empty, SE = string.Empty, FS = string.Empty;
        /// <summary>
        /// Invoice type codes in the same order as comboBoxFPLX items after "所有", so combo index 1
        /// maps to element 0 ("08"), and in the same order as the FPZLMC expression set in the
        /// constructor.
        /// </summary>
        private string[] fpzldm = new string[] { "08", "09", "01", "02", "04" };
        private System.Windows.Forms.Button buttonCx;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.DataGrid dataGridQd;
        private System.Data.DataSet dataSetDyqd;
        private System.Data.DataTable dataTableDKL;
        private System.Data.DataColumn dataColumnXH;
        private System.Data.DataColumn dataColumnFPDM;
        private System.Data.DataColumn dataColumnFPHM;
        private System.Data.DataColumn dataColumnKPRQ;
        private System.Data.DataColumn dataColumnJE;
        private System.Data.DataColumn dataColumnSE;
        private System.Data.DataColumn dataColumnXFSBH;
        private System.Data.DataColumn dataColumnGFSBH;
        private System.Data.DataColumn dataColumnRZZT;
        private System.Data.DataColumn dataColumnRZSJ;
        private System.Data.DataColumn dataColumnSMPC;
        private System.Data.DataColumn dataCplumnFSPC;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn dataGridTextBoxColumn1;
        private DataGridTextBoxColumn dataGridTextBoxColumn2;
        private DataGridTextBoxColumn dataGridTextBoxColumn3;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumn4;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumn5;
        private DataGridTextBoxColumn dataGridTextBoxColumn6;
        private DataGridTextBoxColumn dataGridTextBoxColumn7;
        private DataGridTextBoxColumn dataGridTextBoxColumn8;
        private DataGridTextBoxColumn dataGridTextBoxColumn9;
        private DataGridTextBoxColumn dataGridTextBoxColumn10;
        private DataGridTextBoxColumn dataGridTextBoxColumn11;
        private DataGridTextBoxColumn dataGridTextBoxColumn13;
        private DataGridTextBoxColumn dataGridTextBoxColumnFPZL;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem;
        private System.Windows.Forms.ComboBox comboBoxfspc;
        private System.Data.DataColumn dataColumnRZJG;
        private System.Windows.Forms.Button buttonpreview;
        private System.Windows.Forms.Panel panelHead;
        private System.Windows.Forms.Label labelQYMC;
        private System.Windows.Forms.Label labelHeadText1;
        private System.Windows.Forms.Label labelHJZS;
        private System.Windows.Forms.Label labelDYRQ;
        private System.Windows.Forms.Panel panelFoot;
        private System.Windows.Forms.Label labelshi;
        private System.Windows.Forms.Label labelQu;
        private System.Windows.Forms.Label labelJM;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelXLH;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DateTimePicker dateTimePickerFSRQC;
        private System.Windows.Forms.DateTimePicker dateTimePickerFSRQZ;
        private System.Windows.Forms.Label labelSECount;
        private System.Windows.Forms.Label labelFSRQ;
        private System.Windows.Forms.Label labelFSPC;
        private System.Windows.Forms.Label labelJECount;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labelRZJG;
        private System.Windows.Forms.ComboBox comboBoxRZJG;
        private System.Windows.Forms.Label labelJETot;
        private System.Windows.Forms.Label labelSETot;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonDCEXCEL;
        private System.Windows.Forms.Label labelFS;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
		private System.ComponentModel.Container components = null;
		private System.Data.DataTable dataTableFSPCList;
		private System.Data.DataColumn dataColumnFSPC;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumnRZJGMC;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Windows.Forms.ComboBox comboBoxFPLX;
		private System.Windows.Forms.Label label2;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumnFPZLMC;
		private System.Windows.Forms.Label label3;

		public  FormDyqd()
        {
            InitializeComponent();
            // Computed column that maps each RZJG code to its display text. Any code not listed
            // yields an empty string, and the codes '2' and '-3' map to the same text.
            dataColumnRZJGMC.Expression = "IIF(RZJG='1', '认证相符', IIF(RZJG='0', '认证不符', IIF(RZJG='-1', '入库失败', IIF(RZJG='-2', '发票已认证相符', IIF(RZJG='-3', '重复认证', IIF(RZJG='-5', '多次认证', IIF(RZJG='-6', '超过最大认证次数', IIF(RZJG='-7', '认证时间超过180天', IIF(RZJG='2', '重复认证', IIF(RZJG='3', '密文有误', IIF(RZJG='4', '无法认证', IIF(RZJG='5', '多次认证', IIF(RZJG='-4', '纳税人未授权', '')))))))))))))";
            // Computed column mapping FPZLDM to the invoice type name shown in the grid; codes
            // outside the five listed give an empty string.
            dataColumnFPZLMC.Expression = "IIF(FPZLDM='08', '货物运输业增值税专用发票', IIF(FPZLDM='09', '货物运输业增值税专用发票(代开)', IIF(FPZLDM='01', '公路、内河货物运输业统一发票', IIF(FPZLDM='02', '公路、内河货物运输业统一发票(代开)',  IIF(FPZLDM='04', '机动车销售统一发票', '')))))";
            // Index 0 is "所有", so no invoice type filter is applied until the user picks one.
            comboBoxFPLX.SelectedIndex = 0;
            // The grid column styles are created here, not in InitializeComponent, so they exist
            // before the form loads and the column widths are known to the print code.
            InitDataGridTextBoxColumn();
        }

        #region Windows 窗体设计器生成的代码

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
            base.Dispose( disposing );
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.buttonCx = new System.Windows.Forms.Button();
			this.dataGridQd = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataSetDyqd = new System.Data.DataSet();
			this.dataTableDKL = new System.Data.DataTable();
			this.dataColumnXH = new System.Data.DataColumn();
			this.dataColumnFPDM = new System.Data.DataColumn();
			this.dataColumnFPHM = new System.Data.DataColumn();
			this.dataColumnKPRQ = new System.Data.DataColumn();
			this.dataColumnJE = new System.Data.DataColumn();
			this.dataColumnSE = new System.Data.DataColumn();
			this.dataColumnXFSBH = new System.Data.DataColumn();
			this.dataColumnRZSJ = new System.Data.DataColumn();
			this.dataColumnRZJG = new System.Data.DataColumn();
			this.dataCplumnFSPC = new System.Data.DataColumn();
			this.dataColumnRZJGMC = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataTableFSPCList = new System.Data.DataTable();
			this.dataColumnFSPC = new System.Data.DataColumn();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataColumnGFSBH = new System.Data.DataColumn();
			this.dataColumnRZZT = new System.Data.DataColumn();
			this.dataColumnSMPC = new System.Data.DataColumn();
			this.dataGridTextBoxColumn7 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn8 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn11 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.printingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
			this.buttonPrint = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.comboBoxfspc = new System.Windows.Forms.ComboBox();
			this.buttonpreview = new System.Windows.Forms.Button();
			this.panelHead = new System.Windows.Forms.Panel();
			this.labelQYMC = new System.Windows.Forms.Label();
			this.labelHeadText1 = new System.Windows.Forms.Label();
			this.panelFoot = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labelJECount = new System.Windows.Forms.Label();
			this.labelSECount = new System.Windows.Forms.Label();
			this.labelXLH = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.labelJM = new System.Windows.Forms.Label();
			this.labelQu = new System.Windows.Forms.Label();
			this.labelshi = new System.Windows.Forms.Label();
			this.labelDYRQ = new System.Windows.Forms.Label();
			this.labelHJZS = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.dateTimePickerFSRQC = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerFSRQZ = new System.Windows.Forms.DateTimePicker();
			this.labelFSRQ = new System.Windows.Forms.Label();
			this.labelFSPC = new System.Windows.Forms.Label();
			this.labelRZJG = new System.Windows.Forms.Label();
			this.comboBoxRZJG = new System.Windows.Forms.ComboBox();
			this.labelJETot = new System.Windows.Forms.Label();
			this.labelSETot = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonDCEXCEL = new System.Windows.Forms.Button();
			this.labelFS = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxFPLX = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataColumnFPZLMC = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridQd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetDyqd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableDKL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableFSPCList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem)).BeginInit();
			this.panelHead.SuspendLayout();
			this.panelFoot.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCx
			// 
			this.buttonCx.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCx.Location = new System.Drawing.Point(552, 11);
			this.buttonCx.Name = "buttonCx";
			this.buttonCx.Size = new System.Drawing.Size(75, 24);
			this.buttonCx.TabIndex = 4;
			this.buttonCx.Text = "查询(&Q)";
			this.buttonCx.Click += new System.EventHandler(this.buttonCx_Click);
			// 
			// dataGridQd
			// 
			this.dataGridQd.AllowSorting = false;
			this.dataGridQd.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.dataGridQd.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.dataGridQd.CaptionFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dataGridQd.CaptionForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridQd.CaptionText = "纳税人识别号：";
			this.dataGridQd.DataMember = "TableDKL";
			this.dataGridQd.DataSource = this.dataSetDyqd;
			this.dataGridQd.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridQd.Location = new System.Drawing.Point(4, 64);
			this.dataGridQd.Name = "dataGridQd";
			this.dataGridQd.ReadOnly = true;
			this.dataGridQd.RowHeadersVisible = false;
			this.dataGridQd.RowHeaderWidth = 15;
			this.dataGridQd.Size = new System.Drawing.Size(926, 384);
			this.dataGridQd.TabIndex = 5;
			this.dataGridQd.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																								   this.dataGridTableStyle1});
			this.dataGridQd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridQd_KeyDown);
			this.dataGridQd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridQd_MouseUp);

			this.dataGridQd.CurrentCellChanged += new System.EventHandler(this.dataGridQd_CurrentCellChanged);
			// 
			// dataSetDyqd
			// 
			this.dataSetDyqd.DataSetName = "NewDataSet";
			this.dataSetDyqd.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.dataSetDyqd.Tables.AddRange(new System.Data.DataTable[] {
																			 this.dataTableDKL,
																			 this.dataTableFSPCList});
			// 
			// dataTableDKL
			// 
			this.dataTableDKL.Columns.AddRange(new System.Data.DataColumn[] {
																				this.dataColumnXH,
																				this.dataColumnFPDM,
																				this.dataColumnFPHM,
																				this.dataColumnKPRQ,
																				this.dataColumnJE,
																				this.dataColumnSE,
																				this.dataColumnXFSBH,
																				this.dataColumnRZSJ,
																				this.dataColumnRZJG,
																				this.dataCplumnFSPC,
																				this.dataColumnRZJGMC,
																				this.dataColumn2,
																				this.dataColumn3,
																				this.dataColumn4,
																				this.dataColumn5,
																				this.dataColumn6,
																				this.dataColumnFPZLMC});
			this.dataTableDKL.TableName = "TableDKL";
			// 
			// dataColumnXH
			// 
			this.dataColumnXH.AutoIncrement = true;
			this.dataColumnXH.AutoIncrementSeed = 1;
			this.dataColumnXH.Caption = "序号";
			this.dataColumnXH.ColumnName = "XH";
			this.dataColumnXH.DataType = typeof(int);
			// 
			// dataColumnFPDM
			// 
			this.dataColumnFPDM.Caption = "发票代码";
			this.dataColumnFPDM.ColumnName = "FPDM";
			// 
			// dataColumnFPHM
			// 
			this.dataColumnFPHM.Caption = "发票号码";
			this.dataColumnFPHM.ColumnName = "FPHM";
			// 
			// dataColumnKPRQ
			// 
			this.dataColumnKPRQ.Caption = "开票日期";
			this.dataColumnKPRQ.ColumnName = "KPRQ";
			this.dataColumnKPRQ.DataType = typeof(System.DateTime);
			// 
			// dataColumnJE
			// 
			this.dataColumnJE.Caption = "金额";
			this.dataColumnJE.ColumnName = "FHJE";
			this.dataColumnJE.DataType = typeof(decimal);
			// 
			// dataColumnSE
			// 
			this.dataColumnSE.Caption = "税额";
			this.dataColumnSE.ColumnName = "FHSE";
			this.dataColumnSE.DataType = typeof(decimal);
			// 
			// dataColumnXFSBH
			// 
			this.dataColumnXFSBH.Caption = "销方识别号";
			this.dataColumnXFSBH.ColumnName = "XFSBH";
			// 
			// dataColumnRZSJ
			// 
			this.dataColumnRZSJ.Caption = "录入时间";
			this.dataColumnRZSJ.ColumnName = "RZRQ";
			this.dataColumnRZSJ.DataType = typeof(System.DateTime);
			// 
			// dataColumnRZJG
			// 
			this.dataColumnRZJG.Caption = "认证结果";
			this.dataColumnRZJG.ColumnName = "RZJG";
			this.dataColumnRZJG.MaxLength = 80;
			// 
			// dataCplumnFSPC
			// 
			this.dataCplumnFSPC.Caption = "发送批次";
			this.dataCplumnFSPC.ColumnName = "FSPC";
			// 
			// dataColumnRZJGMC
			// 
			this.dataColumnRZJGMC.ColumnName = "RZJGMC";
			// 
			// dataColumn2
			// 
			this.dataColumn2.ColumnName = "JE";
			this.dataColumn2.DataType = typeof(decimal);
			// 
			// dataColumn3
			// 
			this.dataColumn3.ColumnName = "SE";
			this.dataColumn3.DataType = typeof(decimal);
			// 
			// dataColumn4
			// 
			this.dataColumn4.ColumnName = "DisplayJE";
			this.dataColumn4.DataType = typeof(decimal);
			this.dataColumn4.Expression = "JE";
			this.dataColumn4.ReadOnly = true;
			// 
			// dataColumn5
			// 
			this.dataColumn5.ColumnName = "DisplaySE";
			this.dataColumn5.DataType = typeof(decimal);
			this.dataColumn5.Expression = "IIF(RZJG='1' OR RZJG='2' OR RZJG='5' OR RZJG='-2' OR RZJG='-3' OR RZJG='-5', FHSE, SE)";
			this.dataColumn5.ReadOnly = true;
			// 
			// dataTableFSPCList
			// 
			this.dataTableFSPCList.Columns.AddRange(new System.Data.DataColumn[] {
																					 this.dataColumnFSPC,
																					 this.dataColumn1});
			this.dataTableFSPCList.TableName = "FSPCLIST";
			// 
			// dataColumnFSPC
			// 
			this.dataColumnFSPC.ColumnName = "FSPC";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "RZJG";
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.AllowSorting = false;
			this.dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyle1.DataGrid = this.dataGridQd;
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "TableDKL";
			this.dataGridTableStyle1.RowHeadersVisible = false;
			this.dataGridTableStyle1.RowHeaderWidth = 15;
			// 
			// dataColumnSMPC
			// 
			this.dataColumnSMPC.Caption = "扫描批次";
			this.dataColumnSMPC.ColumnName = "SMPC";
			// 
			// dataGridTextBoxColumn7
			// 
			this.dataGridTextBoxColumn7.Format = "";
			this.dataGridTextBoxColumn7.FormatInfo = null;
			this.dataGridTextBoxColumn7.MappingName = "";
			this.dataGridTextBoxColumn7.Width = -1;
			// 
			// dataGridTextBoxColumn8
			// 
			this.dataGridTextBoxColumn8.Format = "";
			this.dataGridTextBoxColumn8.FormatInfo = null;
			this.dataGridTextBoxColumn8.MappingName = "";
			this.dataGridTextBoxColumn8.Width = -1;
			// 
			// dataGridTextBoxColumn11
			// 
			this.dataGridTextBoxColumn11.Format = "";
			this.dataGridTextBoxColumn11.FormatInfo = null;
			this.dataGridTextBoxColumn11.MappingName = "";
			this.dataGridTextBoxColumn11.Width = -1;
			// 
			// buttonPrint
			// 
			this.buttonPrint.BackColor = System.Drawing.SystemColors.Control;
			this.buttonPrint.Location = new System.Drawing.Point(656, 492);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Size = new System.Drawing.Size(75, 24);
			this.buttonPrint.TabIndex = 6;
			this.buttonPrint.Text = "打印(&P)";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.Location = new System.Drawing.Point(832, 492);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// comboBoxfspc
			// 
			this.comboBoxfspc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxfspc.Location = new System.Drawing.Point(440, 14);
			this.comboBoxfspc.Name = "comboBoxfspc";
			this.comboBoxfspc.Size = new System.Drawing.Size(104, 20);
			this.comboBoxfspc.TabIndex = 9;
			// 
			// buttonpreview
			// 
			this.buttonpreview.BackColor = System.Drawing.SystemColors.Control;
			this.buttonpreview.CausesValidation = false;
			this.buttonpreview.Location = new System.Drawing.Point(744, 492);
			this.buttonpreview.Name = "buttonpreview";
			this.buttonpreview.Size = new System.Drawing.Size(80, 24);
			this.buttonpreview.TabIndex = 10;
			this.buttonpreview.Text = "打印预览(&V)";
			this.buttonpreview.Click += new System.EventHandler(this.buttonpreview_Click);
			// 
			// panelHead
			// 
			this.panelHead.Controls.Add(this.label3);
			this.panelHead.Controls.Add(this.labelQYMC);
			this.panelHead.Controls.Add(this.labelHeadText1);

			this.panelHead.Location = new System.Drawing.Point(8, 90);
			this.panelHead.Name = "panelHead";
			this.panelHead.Size = new System.Drawing.Size(688, 190);
			this.panelHead.TabIndex = 11;
			this.panelHead.Visible = false;
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(688, 48);
			this.label3.TabIndex = 4;
			this.label3.Text = "发票认证结果通知书";
			this.label3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelQYMC
			// 
			this.labelQYMC.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelQYMC.Location = new System.Drawing.Point(8, 48);
			this.labelQYMC.Name = "labelQYMC";
			this.labelQYMC.Size = new System.Drawing.Size(640, 24);
			this.labelQYMC.TabIndex = 1;
			this.labelQYMC.Text = "xxx企业";
			// 
			// labelHeadText1
			// 
			this.labelHeadText1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHeadText1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelHeadText1.Location = new System.Drawing.Point(8, 72);
			this.labelHeadText1.Name = "labelHeadText1";
			this.labelHeadText1.Size = new System.Drawing.Size(664, 72);
			this.labelHeadText1.TabIndex = 2;
			this.labelHeadText1.Text = "    您单位于2000年01月01日至2001年01月01日期间，发送认证了以下防伪税控增值税专用发票抵扣联，请将认证结果中“认证通过”的发票抵扣联与本清单一起装订成册，作为纳税检查的备查资料。对“认证未通过”的发票请与发票原件核对更正后，再次扫描录入发送认证；对“二次认证未通过”的，请持发票原件三天内到税务局认证窗口进行手工认证处理。";
			// 
			// panelFoot
			// 
			this.panelFoot.Controls.Add(this.label8);
			this.panelFoot.Controls.Add(this.label7);
			this.panelFoot.Controls.Add(this.labelJECount);
			this.panelFoot.Controls.Add(this.labelSECount);
			this.panelFoot.Controls.Add(this.labelXLH);
			this.panelFoot.Controls.Add(this.label5);
			this.panelFoot.Controls.Add(this.labelJM);
			this.panelFoot.Controls.Add(this.labelQu);
			this.panelFoot.Controls.Add(this.labelshi);
			this.panelFoot.Controls.Add(this.labelDYRQ);
			this.panelFoot.Controls.Add(this.labelHJZS);

			this.panelFoot.Location = new System.Drawing.Point(8, 296);
			this.panelFoot.Name = "panelFoot";
			this.panelFoot.Size = new System.Drawing.Size(696, 152);
			this.panelFoot.TabIndex = 12;
			this.panelFoot.Visible = false;
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label8.BackColor = System.Drawing.SystemColors.ControlText;
			this.label8.Location = new System.Drawing.Point(0, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(696, 1);
			this.label8.TabIndex = 12;
			// 
			// label7
			// 
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label7.BackColor = System.Drawing.SystemColors.ControlText;
			this.label7.Location = new System.Drawing.Point(0, 21);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(696, 1);
			this.label7.TabIndex = 11;
			// 
			// labelJECount
			// 
			this.labelJECount.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelJECount.Location = new System.Drawing.Point(184, 5);
			this.labelJECount.Name = "labelJECount";
			this.labelJECount.Size = new System.Drawing.Size(152, 19);
			this.labelJECount.TabIndex = 10;
			this.labelJECount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSECount
			// 
			this.labelSECount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelSECount.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelSECount.Location = new System.Drawing.Point(344, 5);
			this.labelSECount.Name = "labelSECount";
			this.labelSECount.Size = new System.Drawing.Size(152, 19);
			this.labelSECount.TabIndex = 9;
			this.labelSECount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelXLH
			// 
			this.labelXLH.Location = new System.Drawing.Point(322, 113);
			this.labelXLH.Name = "labelXLH";
			this.labelXLH.Size = new System.Drawing.Size(152, 16);
			this.labelXLH.TabIndex = 8;
			this.labelXLH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label5.Location = new System.Drawing.Point(356, 93);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 18);
			this.label5.TabIndex = 7;
			this.label5.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelJM
			// 
			this.labelJM.Location = new System.Drawing.Point(360, 73);
			this.labelJM.Name = "labelJM";
			this.labelJM.Size = new System.Drawing.Size(80, 16);
			this.labelJM.TabIndex = 6;
			this.labelJM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelQu
			// 
			this.labelQu.Location = new System.Drawing.Point(368, 55);
			this.labelQu.Name = "labelQu";
			this.labelQu.Size = new System.Drawing.Size(64, 16);
			this.labelQu.TabIndex = 5;
			this.labelQu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelshi
			// 
			this.labelshi.Location = new System.Drawing.Point(376, 36);
			this.labelshi.Name = "labelshi";
			this.labelshi.Size = new System.Drawing.Size(48, 16);
			this.labelshi.TabIndex = 4;
			this.labelshi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelDYRQ
			// 
			this.labelDYRQ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDYRQ.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelDYRQ.Location = new System.Drawing.Point(528, 5);
			this.labelDYRQ.Name = "labelDYRQ";
			this.labelDYRQ.Size = new System.Drawing.Size(160, 19);
			this.labelDYRQ.TabIndex = 3;
			this.labelDYRQ.Text = "打印日期：xxxx年xx月xx日 ";
			this.labelDYRQ.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelHJZS
			// 
			this.labelHJZS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelHJZS.Location = new System.Drawing.Point(8, 5);
			this.labelHJZS.Name = "labelHJZS";
			this.labelHJZS.Size = new System.Drawing.Size(136, 19);
			this.labelHJZS.TabIndex = 0;
			this.labelHJZS.Text = "合计:   张";
			this.labelHJZS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(200, 17);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(24, 16);
			this.label6.TabIndex = 13;
			this.label6.Text = "至";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dateTimePickerFSRQC
			// 
			this.dateTimePickerFSRQC.Location = new System.Drawing.Point(80, 14);
			this.dateTimePickerFSRQC.Name = "dateTimePickerFSRQC";
			this.dateTimePickerFSRQC.Size = new System.Drawing.Size(112, 21);
			this.dateTimePickerFSRQC.TabIndex = 14;
			this.dateTimePickerFSRQC.ValueChanged += new System.EventHandler(this.dateTimePickerFSRQC_ValueChanged);
			// 
			// dateTimePickerFSRQZ
			// 
			this.dateTimePickerFSRQZ.Location = new System.Drawing.Point(224, 14);
			this.dateTimePickerFSRQZ.Name = "dateTimePickerFSRQZ";
			this.dateTimePickerFSRQZ.Size = new System.Drawing.Size(112, 21);
			this.dateTimePickerFSRQZ.TabIndex = 15;
			this.dateTimePickerFSRQZ.ValueChanged += new System.EventHandler(this.dateTimePickerFSRQZ_ValueChanged);
			// 
			// labelFSRQ
			// 
			this.labelFSRQ.Location = new System.Drawing.Point(16, 17);
			this.labelFSRQ.Name = "labelFSRQ";
			this.labelFSRQ.Size = new System.Drawing.Size(56, 16);
			this.labelFSRQ.TabIndex = 16;
			this.labelFSRQ.Text = "认证日期";
			this.labelFSRQ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelFSPC
			// 
			this.labelFSPC.Location = new System.Drawing.Point(384, 18);
			this.labelFSPC.Name = "labelFSPC";
			this.labelFSPC.Size = new System.Drawing.Size(56, 16);
			this.labelFSPC.TabIndex = 17;
			this.labelFSPC.Text = "发送批次";
			this.labelFSPC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelRZJG
			// 
			this.labelRZJG.Location = new System.Drawing.Point(16, 43);
			this.labelRZJG.Name = "labelRZJG";
			this.labelRZJG.Size = new System.Drawing.Size(56, 16);
			this.labelRZJG.TabIndex = 18;
			this.labelRZJG.Text = "认证结果";
			this.labelRZJG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboBoxRZJG
			// 
			this.comboBoxRZJG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRZJG.Items.AddRange(new object[] {
															  "所有",
															  "认证通过",
															  "认证未通过",
															  "其它认证结果"});
			this.comboBoxRZJG.Location = new System.Drawing.Point(80, 40);
			this.comboBoxRZJG.Name = "comboBoxRZJG";
			this.comboBoxRZJG.Size = new System.Drawing.Size(112, 20);
			this.comboBoxRZJG.TabIndex = 19;
			// 
			// labelJETot
			// 
			this.labelJETot.BackColor = System.Drawing.SystemColors.Control;
			this.labelJETot.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelJETot.Location = new System.Drawing.Point(264, 450);
			this.labelJETot.Name = "labelJETot";
			this.labelJETot.Size = new System.Drawing.Size(168, 24);
			this.labelJETot.TabIndex = 21;
			this.labelJETot.Text = "金额：";
			this.labelJETot.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSETot
			// 
			this.labelSETot.BackColor = System.Drawing.SystemColors.Control;
			this.labelSETot.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelSETot.Location = new System.Drawing.Point(504, 450);
			this.labelSETot.Name = "labelSETot";
			this.labelSETot.Size = new System.Drawing.Size(168, 24);
			this.labelSETot.TabIndex = 22;
			this.labelSETot.Text = "税额：";
			this.labelSETot.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.SystemColors.Control;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Location = new System.Drawing.Point(0, 448);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(928, 32);
			this.label1.TabIndex = 23;
			// 
			// buttonDCEXCEL
			// 
			this.buttonDCEXCEL.BackColor = System.Drawing.SystemColors.Control;
			this.buttonDCEXCEL.CausesValidation = false;
			this.buttonDCEXCEL.Location = new System.Drawing.Point(544, 492);
			this.buttonDCEXCEL.Name = "buttonDCEXCEL";
			this.buttonDCEXCEL.Size = new System.Drawing.Size(104, 24);
			this.buttonDCEXCEL.TabIndex = 25;
			this.buttonDCEXCEL.Text = "导出为EXCEL(&E)";
			this.buttonDCEXCEL.Click += new System.EventHandler(this.buttonDCEXCEL_Click);
			// 
			// labelFS
			// 
			this.labelFS.BackColor = System.Drawing.SystemColors.Control;
			this.labelFS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.labelFS.Location = new System.Drawing.Point(16, 450);
			this.labelFS.Name = "labelFS";
			this.labelFS.Size = new System.Drawing.Size(136, 24);
			this.labelFS.TabIndex = 20;
			this.labelFS.Text = "份数：";
			this.labelFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxFPLX
			// 
			this.comboBoxFPLX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFPLX.Items.AddRange(new object[] {
															  "所有",
															  "货物运输业增值税专用发票",
															  "货物运输业增值税专用发票(代开)",
															  "公路、内河货物运输业统一发票",
															  "公路、内河货物运输业统一发票(代开)",
															  "机动车销售统一发票"});
			this.comboBoxFPLX.Location = new System.Drawing.Point(288, 40);
			this.comboBoxFPLX.Name = "comboBoxFPLX";
			this.comboBoxFPLX.Size = new System.Drawing.Size(256, 20);
			this.comboBoxFPLX.TabIndex = 60;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(224, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 61;
			this.label2.Text = "发票种类";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dataColumn6
			// 
			this.dataColumn6.ColumnName = "FPZLDM";
			// 
			// dataColumnFPZLMC
			// 
			this.dataColumnFPZLMC.ColumnName = "FPZLMC";
			// 
			// FormDyqd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(934, 525);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBoxFPLX);
			this.Controls.Add(this.buttonDCEXCEL);
			this.Controls.Add(this.labelSETot);
			this.Controls.Add(this.labelJETot);
			this.Controls.Add(this.labelFS);
			this.Controls.Add(this.comboBoxRZJG);
			this.Controls.Add(this.labelRZJG);
			this.Controls.Add(this.labelFSPC);
			this.Controls.Add(this.labelFSRQ);
			this.Controls.Add(this.dateTimePickerFSRQZ);
			this.Controls.Add(this.dateTimePickerFSRQC);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.panelFoot);
			this.Controls.Add(this.panelHead);
			this.Controls.Add(this.buttonpreview);
			this.Controls.Add(this.comboBoxfspc);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.dataGridQd);
			this.Controls.Add(this.buttonCx);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDyqd";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "认证结果清单打印";
			this.Load += new System.EventHandler(this.FormDyqd_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridQd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetDyqd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableDKL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableFSPCList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.printingSystem)).EndInit();
			this.panelHead.ResumeLayout(false);
			this.panelFoot.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        private void InitDataGridTextBoxColumn()
        {
            // Each style is bound by MappingName to a DKL column; the order in the AddRange below
            // is the on-screen and printed column order.
            dataGridTextBoxColumn10 = new DataGridTextBoxColumn();
            dataGridTextBoxColumn1 = new DataGridTextBoxColumn();
            dataGridTextBoxColumn2 = new DataGridTextBoxColumn();
            dataGridTextBoxColumn3 = new DataGridTextBoxColumn();
            dataGridTextBoxColumn6 = new DataGridTextBoxColumn();
            dataGridTextBoxColumn4 = new DataGridFormattableTextBoxColumn(0);
            dataGridTextBoxColumn5 = new DataGridFormattableTextBoxColumn(1);
            dataGridTextBoxColumn9 = new DataGridTextBoxColumn();
            dataGridTextBoxColumn13 = new DataGridTextBoxColumn();
            dataGridTextBoxColumnFPZL = new DataGridTextBoxColumn();

            this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																									   this.dataGridTextBoxColumn10,
                                                                                                       this.dataGridTextBoxColumn1,
                                                                                                       this.dataGridTextBoxColumn2,
                                                                                                       this.dataGridTextBoxColumn3,
                                                                                             
                                                                                                       this.dataGridTextBoxColumn6,
                                                                                                       this.dataGridTextBoxColumn4,
                                                                                                       this.dataGridTextBoxColumn5,
                                                                                                       this.dataGridTextBoxColumn9,
                                                                                                       this.dataGridTextBoxColumn13,
                                                                                                       this.dataGridTextBoxColumnFPZL});
         
            // dataGridTextBoxColumnFPZL
            //
            dataGridTextBoxColumnFPZL.Alignment = HorizontalAlignment.Center;
            dataGridTextBoxColumnFPZL.Format = "";
            dataGridTextBoxColumnFPZL.FormatInfo = null;
            dataGridTextBoxColumnFPZL.HeaderText = "发票种类";
            dataGridTextBoxColumnFPZL.MappingName = "FPZLMC";
            dataGridTextBoxColumnFPZL.NullText = "";
            dataGridTextBoxColumnFPZL.ReadOnly = true;
            // The widths of all ten styles add up to 915 (30+70+75+80+120+80+80+80+80+220); print
            // and preview size the header and footer panels to this sum.
            dataGridTextBoxColumnFPZL.Width = 220;
            // 
            // dataGridTextBoxColumn10
            // 
            this.dataGridTextBoxColumn10.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn10.Format = "";
            this.dataGridTextBoxColumn10.FormatInfo = null;
            this.dataGridTextBoxColumn10.HeaderText = "序号";
            this.dataGridTextBoxColumn10.MappingName = "XH";
            this.dataGridTextBoxColumn10.ReadOnly = true;
            this.dataGridTextBoxColumn10.Width = 30;
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.HeaderText = "发票代码";
            this.dataGridTextBoxColumn1.MappingName = "FPDM";
            this.dataGridTextBoxColumn1.ReadOnly = true;
            this.dataGridTextBoxColumn1.Width = 70;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            this.dataGridTextBoxColumn2.HeaderText = "发票号码";
            this.dataGridTextBoxColumn2.MappingName = "FPHM";
            this.dataGridTextBoxColumn2.ReadOnly = true;
            this.dataGridTextBoxColumn2.Width = 75;
            // 
            // dataGridTextBoxColumn3
            // 
            this.dataGridTextBoxColumn3.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn3.Format = "yyyy-MM-dd";
            this.dataGridTextBoxColumn3.FormatInfo = null;
            this.dataGridTextBoxColumn3.HeaderText = "开票日期";
            this.dataGridTextBoxColumn3.MappingName = "KPRQ";
            this.dataGridTextBoxColumn3.ReadOnly = true;
            this.dataGridTextBoxColumn3.Width = 80;

            // 
            // dataGridTextBoxColumn6
            // 
            this.dataGridTextBoxColumn6.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn6.Format = "";
            this.dataGridTextBoxColumn6.FormatInfo = null;
            this.dataGridTextBoxColumn6.HeaderText = "销方税号";
            this.dataGridTextBoxColumn6.MappingName = "XFSBH";
            this.dataGridTextBoxColumn6.ReadOnly = true;
            this.dataGridTextBoxColumn6.Width = 120;
            // 
            // dataGridTextBoxColumn4
            // 
            this.dataGridTextBoxColumn4.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            // Custom numeric format: for example 1234.5 is shown as 1234.50, with no thousands
            // separator.
            this.dataGridTextBoxColumn4.Format = "##0.#0";
            this.dataGridTextBoxColumn4.FormatInfo = null;
            this.dataGridTextBoxColumn4.HeaderText = "金额";
            // Bound to the computed DisplayJE column rather than the stored JE column.
            this.dataGridTextBoxColumn4.MappingName = "DisplayJE";
            this.dataGridTextBoxColumn4.ReadOnly = true;
            this.dataGridTextBoxColumn4.Width = 80;
            // 
            // dataGridTextBoxColumn5
            // 
            this.dataGridTextBoxColumn5.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn5.Format = "##0.#0";
            this.dataGridTextBoxColumn5.FormatInfo = null;
            this.dataGridTextBoxColumn5.HeaderText = "税额";
            // Bound to DisplaySE, which shows FHSE for passing results ('1', '2', '5', '-2', '-3',
            // '-5') and SE for every other code.
            this.dataGridTextBoxColumn5.MappingName = "DisplaySE";
            this.dataGridTextBoxColumn5.ReadOnly = true;
            this.dataGridTextBoxColumn5.Width = 80;
            // 
            // dataGridTextBoxColumn9
            // 
            this.dataGridTextBoxColumn9.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn9.Format = "yyyy-MM-dd";
            this.dataGridTextBoxColumn9.FormatInfo = null;
            this.dataGridTextBoxColumn9.HeaderText = "认证日期";
            this.dataGridTextBoxColumn9.MappingName = "RZRQ";
            this.dataGridTextBoxColumn9.ReadOnly = true;
            this.dataGridTextBoxColumn9.Width = 80;
            // NullText is blank, so rows without a verification date show an empty cell instead of
            // the default null text.
            this.dataGridTextBoxColumn9.NullText = "";
            // 
            // dataGridTextBoxColumn13
            // 
            this.dataGridTextBoxColumn13.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn13.Format = "";
            this.dataGridTextBoxColumn13.FormatInfo = null;
            this.dataGridTextBoxColumn13.HeaderText = "认证结果";
            this.dataGridTextBoxColumn13.MappingName = "RZJGMC";
            this.dataGridTextBoxColumn13.ReadOnly = true;
            this.dataGridTextBoxColumn13.Width = 80;
            this.dataGridTextBoxColumn13.NullText = "";
        }
        #endregion
        private void FormDyqd_Load(object sender, System.EventArgs e)
        {

            // Page settings are applied only when LocalSetting.xml exists in the manager's config
            // directory; otherwise printingSystem keeps the settings made in InitializeComponent.
            string mConfigpath = hyManager.ConfigDirectory;

            mConfigpath = Path.Combine(mConfigpath, "LocalSetting.xml");
            Prisavex.Ralnevio.Data.LocalSetting mLocalSetting = new LocalSetting();

            if (File.Exists(mConfigpath))
            {
                LocalSetting.DeSerial(mConfigpath, out mLocalSetting);
                FormPrintSetUp mfrmPrintSetup = new FormPrintSetUp();
                mfrmPrintSetup.PagerSetUp(ref printingSystem, ref mLocalSetting);
            }

            // The batch table must be filled before the date pickers are set below, because each
            // picker change rebuilds the batch combo from this table.
            invoiceData.LoadDYQDFSPC(dataSetDyqd, dataTableFSPCList.TableName, hyManager.CurrentAccount.Dzbszhh);
            // Index 1 selects the passing-results group, so the first query is limited to passing
            // invoices unless the user changes it.
            comboBoxRZJG.SelectedIndex = 1;
            // Setting the pickers can fire their ValueChanged handlers, which already call
            // Initial_Fspc; the explicit call that follows covers the case where neither value
            // changes.
            InitDateTimePiceker();
            Initial_Fspc();
            dataGridQd.CaptionText = "纳税人名称：" + hyManager.CurrentAccount.NSRMC +
                "                                             纳税人识别号：" + hyManager.CurrentAccount.Nsrsbm;
        }

        private void buttonCx_Click(object sender, System.EventArgs e)
        {
            // MW is selected only for the duplicate check below and is not shown in any grid
            // column.
            string strSql = "SELECT FPZLDM, FPDM, FPHM, KPRQ, RZJG, FHJE, FHSE, JE, SE, XFSBH, RZRQ, FSPC, MW, RZZT " +
                "FROM DKL WHERE ";

            DataBase mDataBase = DataBaseFactory.CreateDataBase();//动态确定数据库类型

            DateTime dtimeBegin = dateTimePickerFSRQC.Value.Date;
            DateTime dtimeEnd = dateTimePickerFSRQZ.Value.Date;
            // Only the date parts are compared; a one-day range uses the single-date filter form,
            // and any other range uses the two-date form.
            if (dtimeBegin == dtimeEnd)
            {
                strSql = strSql + mDataBase.GetYYYYMMDDFilterString("RZRQ", dateTimePickerFSRQC.Value);
            }
            else
            {
                strSql = strSql + mDataBase.GetYYYYMMDDFilterString("RZRQ", dateTimePickerFSRQC.Value, dateTimePickerFSRQZ.Value);
            }


            // Combo index minus one indexes fpzldm; for example index 3 gives "01".
            if (comboBoxFPLX.SelectedIndex > 0)
            {
                strSql = strSql + " AND FPZLDM ='" + fpzldm[comboBoxFPLX.SelectedIndex - 1] + "'";

            }

            if (comboBoxRZJG.SelectedIndex == 0)
                strSql = strSql + "";
            // These three result groups match the RZJG codes in the RZJGMC expression. Group 1
            // matches the codes DisplaySE treats as passing, and codes not listed in any group are
            // returned only by index 0.
            if (comboBoxRZJG.SelectedIndex == 1)
                strSql = strSql + @" and RZJG in ('1', '2', '5', '-2', '-3', '-5')";
            if (comboBoxRZJG.SelectedIndex == 2)
                strSql = strSql + @" and RZJG in ('0', '3', '4')";
            if (comboBoxRZJG.SelectedIndex == 3)
                strSql = strSql + @" and RZJG IN ('-1', '-4', '-6', '-7')";

            // Index 0 is "所有"; any other index filters by that batch text with single quotes
            // doubled.
            if (comboBoxfspc.SelectedIndex > 0)
                strSql = strSql + " and FSPC='" + EscapeQuotes(comboBoxfspc.SelectedItem.ToString()) + "'";

            // The account filter is always appended, so every query is limited to the current
            // account.
            strSql = strSql + " and ZHH='" + EscapeQuotes(hyManager.CurrentAccount.Dzbszhh) + "'";

            // Turned off so the loaded rows do not get generated numbers; XH is written after
            // duplicates are removed.
            dataColumnXH.AutoIncrement = false;
            invoiceData.LoadDYQPResult(strSql, dataSetDyqd, dataTableDKL.TableName);

            //生成序号，去掉重复
            int xuhao = 0;
            //去掉重复
            System.Collections.ArrayList mw = new System.Collections.ArrayList();
            // The first row seen for an MW value is only recorded. When a later row with the same
            // MW appears, the whole group is resolved at once. For example, with three rows whose
            // RZJG values are '0', '1', '0', the row with '1' is kept and the other two are marked
            // deleted. The third row is then skipped by the deleted-state check.
            foreach (DataRow r in dataTableDKL.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;

                string nr = r["MW"] as string;
                //认证通过优先
                if (mw.IndexOf(nr) < 0)
                {
                    mw.Add(nr);
                }
                else
                {
                    // Select with only a filter returns current rows, so rows already marked
                    // deleted are not counted in the group again.
                    DataRow[] children = dataTableDKL.Select("MW='" + EscapeQuotes(nr) + "'");
                    // The kept row defaults to the first match. It moves only to the first row
                    // whose RZJG is a passing result. Every other row in the group is marked deleted.
                    int only = 0;
                    for (int pos = 0; pos < children.Length; pos++)
                    {
                        if (Array.IndexOf(new string[] { "1", "2", "5", "-2", "-3", "-5" }, children[pos]["RZJG"] as string) >= 0)
                        {
                            only = pos;
                            break;
                        }
                    }

                    for (int i = 0; i < children.Length; i++)
                    {
                        if (i != only)
                        {
                            children[i].Delete();
                        }
                    }
                }
            }

            // Numbers surviving rows 1, 2, 3 and so on in table order; column 0 is XH. After the
            // loop xuhao holds the count.
            foreach (DataRow r in dataTableDKL.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                //生成序号，去掉重复
                r[0] = ++xuhao;
            }
            // Removes the rows marked deleted, so later Rows.Count checks and the grid see only
            // the kept rows.
            dataTableDKL.AcceptChanges();

            labelFS.Text = "份数：" + xuhao.ToString() + " 张";
            FS = labelFS.Text;
            try
            {
                // Compute returns DBNull when no rows remain, the cast then throws, and the catch
                // resets both labels to their captions. For example, a sum of 1234567.5 is shown
                // as "1,234,567.50".
                labelJETot.Text = "金额：" + ((decimal)dataTableDKL.Compute("SUM(DisplayJE)", null)).ToString("#,##0.#0");
                labelSETot.Text = "税额：" + ((decimal)dataTableDKL.Compute("SUM(DisplaySE)", null)).ToString("#,##0.#0");
                JE = labelJETot.Text;
                SE = labelSETot.Text;
            }
            catch
            {
                labelJETot.Text = "金额：";
                labelSETot.Text = "税额：";
            }

            // The full picker values, time included, are stored for print, preview and the header
            // text.
            rzrqc = dateTimePickerFSRQC.Value;
            rzrqz = dateTimePickerFSRQZ.Value;
        }

        private static string EscapeQuotes(string value)
        {
            // Doubles each single quote so the value stays inside one SQL or DataTable string
            // literal; for example a'b becomes a''b. Null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
            // Rows.Count still includes rows marked deleted with the Delete key, since no
            // AcceptChanges follows that deletion.
            if (dataTableDKL.Rows.Count == 0)
            {
                MessageBox.Show(this, "没有可以打印的数据", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Restores the pickers to the dates of the last query despite each handler's clamping.
            // The end date is set first, then the start date, then the end date again. For
            // example, with the pickers at 15–20 and the stored range 1–10, setting the end to 10
            // is clamped up to 15, the start then becomes 1, and the second end assignment gives
            // 10.
            dateTimePickerFSRQZ.Value = rzrqz;
            dateTimePickerFSRQC.Value = rzrqc;
            dateTimePickerFSRQZ.Value = rzrqz;
            int width = 0;
            // Adds up the column style widths (915 with the styles set up above) so the header and
            // footer panels span the printed grid.
            for (int i = 0; i < this.dataGridTableStyle1.GridColumnStyles.Count; i++)
            {
                width = width + dataGridTableStyle1.GridColumnStyles[i].Width;
            }
            panelHead.Width = width;
            panelFoot.Width = width;

            DataGridLink link = new DataGridLink(printingSystem, dataGridQd, "认 证 结 果 清 单", JE, SE, FS);
            link.CenterPage = true;
            // The panels are hidden on the form and shown only while the link prints. They are
            // filled by SetFoot and SetHead just before printing, then hidden again.
            panelFoot.Visible = true;
            panelHead.Visible = true;
            SetFoot();
            SetHead();
            link.FootContainer = panelFoot;
            link.HeadContainer = panelHead;
            link.Print(JE, SE, FS);
            panelHead.Visible = false;
            panelFoot.Visible = false;
            // Lets pending window messages run so the form repaints after the panels are hidden.
            System.Windows.Forms.Application.DoEvents();

            // Select() skips rows marked deleted, so only the batches of rows still in the table
            // are collected. The array can hold the same batch more than once, one entry per row.
            DataRow[] current = dataTableDKL.Select();
            string[] fspcs = new string[current.Length];
            for (int j = 0; j < fspcs.Length; j++)
            {
                fspcs[j] = current[j]["FSPC"] as string;
            }
            invoiceData.UpdateDYQD(hyManager.CurrentAccount.Dzbszhh, fspcs);
        }

        private void buttonpreview_Click(object sender, System.EventArgs e)
        {
            if (dataTableDKL.Rows.Count == 0)
            {
                MessageBox.Show(this, "没有可以打印的数据", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Same restoring as in print, in the opposite order. The start date is set twice
            // because setting it past the current end date is clamped to the end date. For
            // example, with the pickers at 1–5 and the stored range 10–20, the start first becomes
            // 5, the end is set to 20, and the start is set again to 10.
            dateTimePickerFSRQC.Value = rzrqc;
            dateTimePickerFSRQZ.Value = rzrqz;
            dateTimePickerFSRQC.Value = rzrqc;

            int width = 0;
            for (int i = 0; i < this.dataGridTableStyle1.GridColumnStyles.Count; i++)
            {
                width = width + dataGridTableStyle1.GridColumnStyles[i].Width;
            }
            panelHead.Width = width;
            panelFoot.Width = width;
            DataGridLink link = new DataGridLink(printingSystem, dataGridQd, "认 证 结 果 清 单", JE, SE, FS);
            link.HeadContainer = panelHead;
            link.FootContainer = panelFoot;

            SetFoot();
            SetHead();
            panelFoot.Visible = true;
            panelHead.Visible = true;
            link.PrintPreview(this, JE, SE, FS);
            panelHead.Visible = false;
            panelFoot.Visible = false;
            System.Windows.Forms.Application.DoEvents();
        }

        private void SetFoot()
        {
            // The date is written with two-digit month and day, for example the 5th of March of a
            // year becomes "...年03月05日".
            labelDYRQ.Text = "打印日期:"
                + DateTime.Now.Year.ToString() + "年"
                + DateTime.Now.Month.ToString("00") + "月"
                + DateTime.Now.Day.ToString("00") + "日";

            if (dataTableDKL.Rows.Count > 0)
            {
                decimal je = 0;
                decimal se = 0;
                // Select() counts only rows not marked deleted, matching the loop below, which
                // skips deleted rows.
                labelHJZS.Text = "合计:  " + dataTableDKL.Select().Length.ToString() + "  份";
                for (int i = 0; i < dataTableDKL.Rows.Count; i++)
                {
                    if (dataTableDKL.Rows[i].RowState == DataRowState.Deleted) continue;
                    // These footer totals read the stored JE and FHSE columns, whereas the
                    // on-screen totals sum DisplayJE and DisplaySE. Cells that do not hold a
                    // decimal, such as DBNull, are left out.
                    if (dataTableDKL.Rows[i]["JE"] is decimal)
                        je = je + (decimal)dataTableDKL.Rows[i]["JE"];
                    if (dataTableDKL.Rows[i]["FHSE"] is decimal)
                        se = se + (decimal)dataTableDKL.Rows[i]["FHSE"];
                }
                labelJECount.Text = "金额：" + je.ToString("#,##0.#0");
                labelSECount.Text = "税额：" + se.ToString("#,##0.#0");
            }
        }

        /// <summary>
        /// 通知书抬头：企业名称，和正文中最近一次查询的认证日期段
        /// </summary>
        private void SetHead()
        {
            labelQYMC.Text = hyManager.CurrentAccount.NSRMC;
            // Every date range in the label matching the pattern "yyyy年MM月dd日至yyyy年MM月dd日" is
            // replaced. The new text uses the same pattern, so later calls find and replace it
            // again.
            labelHeadText1.Text = System.Text.RegularExpressions.Regex.Replace(labelHeadText1.Text,
                @"\d{4}年\d{2}月\d{2}日至\d{4}年\d{2}月\d{2}日",
                rzrqc.ToString("yyyy年MM月dd日") + "至" + rzrqz.ToString("yyyy年MM月dd日"));
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private Prisavex.Ralnevio.Manager.Manager hyManager
        {
            // The manager is fetched again on every access rather than kept in a field.
            get { return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance(); }
        }

        private void Initial_Fspc()
        {
            string strDateFilter = null;
            // The list is rebuilt from scratch each time; "所有" is always item 0, which the query
            // button treats as no batch filter.
            if (comboBoxfspc.Items.Count > 0) comboBoxfspc.Items.Clear();
            comboBoxfspc.Items.Add("所有");
            // The start and end dates are compared by calendar day, ignoring time. If the start
            // falls on a later day, the method returns with only "所有" in the list and no item
            // selected.
            if (dateTimePickerFSRQC.Value.Year > dateTimePickerFSRQZ.Value.Year)
            {
                return;
            }
            if (dateTimePickerFSRQC.Value.Year == dateTimePickerFSRQZ.Value.Year)
            {
                if (dateTimePickerFSRQC.Value.Month > dateTimePickerFSRQZ.Value.Month)
                {
                    return;
                }
                if (dateTimePickerFSRQC.Value.Month == dateTimePickerFSRQZ.Value.Month)
                {
                    if (dateTimePickerFSRQC.Value.Day > dateTimePickerFSRQZ.Value.Day)
                    {
                        return;
                    }
                }
            }

            // Batch values start with an eight-digit yyyyMMdd date, so comparing the first eight
            // characters as strings follows date order.
            if (dateTimePickerFSRQC.Value < dateTimePickerFSRQZ.Value)
            {
                strDateFilter = "('" + dateTimePickerFSRQC.Value.ToString("yyyyMMdd") + "'<=SUBSTRING(FSPC,1,8)) and (SUBSTRING(FSPC,1,8)<='" + dateTimePickerFSRQZ.Value.ToString("yyyyMMdd") + "')";
            }
            // A same-day range replaces the range filter with an equality test on the first eight
            // characters; this also covers a same-day start whose time is later than the end.
            if (dateTimePickerFSRQC.Value.Year == dateTimePickerFSRQZ.Value.Year)
            {
                if (dateTimePickerFSRQC.Value.Month == dateTimePickerFSRQZ.Value.Month)
                {
                    if (dateTimePickerFSRQC.Value.Day == dateTimePickerFSRQZ.Value.Day)
                    {
                        strDateFilter = "('" + dateTimePickerFSRQC.Value.ToString("yyyyMMdd") + "'=SUBSTRING(FSPC,1,8))";
                    }
                }
            }
            // Only batches that have at least one passing result are offered.
            strDateFilter = strDateFilter + "and RZJG in ('1', '2', '5', '-2', '-3', '-5')";



            // Newest batches come first; a batch found on several rows is added once thanks to the
            // Contains check.
            DataRow[] rws = dataTableFSPCList.Select(strDateFilter, "FSPC DESC");

            foreach (DataRow r in rws)
            {
                string value = r["FSPC"] as string;
                if (!comboBoxfspc.Items.Contains(value))
                    comboBoxfspc.Items.Add(value);
            }
            comboBoxfspc.SelectedIndex = 0;

        }

        private void ReadXML()
        {
            // Reads an XML file embedded in the assembly and shows one message box per child of
            // the root element, each with the text of that child's first child node.
            System.IO.StreamReader stmrdr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Prisavex.Ralnevio.App.XML.SWJG.xml"));
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(stmrdr.ReadToEnd());

            for (int i = 0; i < xmldoc.DocumentElement.ChildNodes.Count; i++)
            {
                System.Windows.Forms.MessageBox.Show(xmldoc.DocumentElement.ChildNodes.Item(i).ChildNodes.Item(0).InnerText);
            }
        }

        private void dateTimePickerFSRQC_ValueChanged(object sender, System.EventArgs e)
        {
            // Keeps the start date no later than the end date. The clamp assignment fires this
            // handler again, which then rebuilds the batch list.
            if (dateTimePickerFSRQC.Value > dateTimePickerFSRQZ.Value)
                dateTimePickerFSRQC.Value = dateTimePickerFSRQZ.Value;
            Initial_Fspc();
        }

        private void dateTimePickerFSRQZ_ValueChanged(object sender, System.EventArgs e)
        {
            if (dateTimePickerFSRQZ.Value < dateTimePickerFSRQC.Value)
                dateTimePickerFSRQZ.Value = dateTimePickerFSRQC.Value;
            // The end date may not pass the current time, so the range never reaches into the
            // future.
            if (dateTimePickerFSRQZ.Value > System.DateTime.Now)
                dateTimePickerFSRQZ.Value = System.DateTime.Now;
            Initial_Fspc();
        }

        private void InitDateTimePiceker()
        {
            // The start picker still holds the current date here. From the 3rd of a month on, the
            // range starts on the 1st of the current month and the end keeps its current value. On
            // the 1st or 2nd it covers the whole previous month: on the 2nd, AddMonths(-1) then
            // AddDays(-1) gives the 1st of last month, and AddDays(-2) gives the last day of last
            // month.
            if (dateTimePickerFSRQC.Value.Day != 1 && dateTimePickerFSRQC.Value.Day != 2)
            {
                this.dateTimePickerFSRQC.Value = DateTime.Now.AddDays(1 - DateTime.Now.Day);
            }
            else
            {
                // The start date is set before the end date so that the end handler's check (end
                // not earlier than start) passes.
                this.dateTimePickerFSRQC.Value = DateTime.Now.AddMonths(-1).AddDays(1 - DateTime.Now.Day);
                this.dateTimePickerFSRQZ.Value = DateTime.Now.AddDays(-DateTime.Now.Day);
            }
        }

        private void dataGridQd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // The binding manager for the DKL table tracks the row under the grid's current
                // position.
                System.Windows.Forms.BindingManagerBase myBindManager = this.dataGridQd.BindingContext[this.dataGridQd.DataSource, dataGridQd.DataMember];
                // Returns when the grid is empty or has no current row, so the cast below always
                // has a row to work on.
                if ((myBindManager.Count == 0) || (myBindManager.Position < 0)) return;
                // The confirmed row is only marked deleted and stays in Rows until the next
                // query's AcceptChanges. The on-screen total labels are not recomputed here.
                DataRowView r = (DataRowView)myBindManager.Current;
                if (MessageBox.Show(this, "确定要删除选中的行吗", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    r.Row.Delete();
            }
        }

        private void dataGridQd_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Hit testing keeps clicks on headers and empty space from selecting a row.
            DataGrid.HitTestInfo hti = dataGridQd.HitTest(e.X, e.Y);
            //hti.Type为cell的时候才可以选中整行
            if (hti.Type == DataGrid.HitTestType.Cell)
            {
                dataGridQd.Select(hti.Row);
                dataGridQd.SelectionBackColor = Color.Blue;
                dataGridQd.SelectionForeColor = Color.White;
            }

        }

        private void dataGridQd_CurrentCellChanged(object sender, System.EventArgs e)
        {
            //quick fix to allow selected row.

            dataGridQd.Select(dataGridQd.CurrentCell.RowNumber);
            dataGridQd.SelectionBackColor = Color.Blue;
            dataGridQd.SelectionForeColor = Color.White;
        }

        private void buttonDCEXCEL_Click(object sender, System.EventArgs e)
        {

            if (dataTableDKL.Rows.Count > 0)
            {
                ClassDCEXCEL dcexcel = new ClassDCEXCEL();
                // The form is disabled for the whole export so it cannot be used until the export
                // call returns.
                this.Enabled = false;
                dcexcel.DCEXCEL(dataTableDKL, dataGridQd, this);
                this.Enabled = true;
            }
            else
                MessageBox.Show(this, "无可导出数据", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
