/*
 * A Windows Forms control that lists three tables ("SDHZWDY", "RZBF", "WSDHZ") of one DatasetProxy
 * in three read-only DataGrids, filtered by a time-period combo box and an account-group combo
 * box. The constructor builds the column styles, binds the grids and combos, and loads data once
 * through RefreshData. Only after that does it attach the change handlers and the InvoiceData
 * refresh event, so setting the initial selections does not trigger extra reloads. RefreshData
 * works out a begin time from the period index and the server clock, has the shared InvoiceData
 * instance fill each table, and writes the row counts into the labels. Double-clicking a row
 * raises Print, RZBF or WSHZ with that row's NSRSBH string as the sender, and the first grid also
 * marks the row DONE, which its cell formatter uses to decide bold text.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Proxy;


namespace Prisavex.Ralnevio.Proxy
{
    /// <summary>
    /// UserControlToDoList1 的摘要说明。
    /// </summary>
    public class UserControlToDoList1 : UserControl
    {
        private Label label1;
        private ComboBox comboBoxSJD;
        private Label label2;
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridWDY;
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridRZBF;
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridWSHZ;
        private DatasetProxy datasetProxy1;
        private ComboBox comboBoxGroup;
        private Label labelSDHZWDY;
        private Label labelRZBF;
        private Label labelWSHZ;
        private DataGridTableStyle dataGridTableStyleWDY;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYXH;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYNSRNM;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYNSRSBH;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYNSRMC;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYFSSJ;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWDYFSFS;
        private DataGridTableStyle dataGridTableStyleRZBF;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFXH;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFNSRNM;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFNSRSBH;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFNSRMC;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFFSSJ;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZBFBFFS;
        private DataGridTableStyle dataGridTableStyleWSDHZ;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWSDHZXH;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWSDHZNSRNM;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWSDHZNSRSBH;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWSDHZNSRMC;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWSDHZFSSJ;
        private DataGridFormattableTextBoxColumn dataGridTextBoxColumnWSDHZFS;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The shared InvoiceData instance both fills this control's tables and raises
        /// ProxyToDoListRefreshed. It outlives the control, which is why Dispose unsubscribes from
        /// it.
        /// </summary>
        private InvoiceData invoiceData = InvoiceData.Instance;
        /// <summary>
        /// Resolved on every access rather than cached, so each use of ServerTime, ServerDate or
        /// CurrentGroup goes through GetManagerInstance again.
        /// </summary>
        private Manager.Manager manager { get { return Manager.Manager.GetManagerInstance(); } }

        public UserControlToDoList1()
        {
            // InitializeComponent must run first: it creates the three DataGridTableStyle objects
            // that InitializeDataGrid then fills, and reversing the two calls would dereference
            // null fields.
            InitializeComponent();
            InitializeDataGrid();

            // Period index 0 is selected before any SelectedIndexChanged handler exists, so this
            // assignment does not call RefreshData.
            comboBoxSJD.SelectedIndex = 0;
            // ValueMember and DisplayMember are set before DataSource, so the bound list
            // immediately uses "Key" as the value and "Value" as the text. SelectedValue then
            // matches the current group name against the Key values.
            comboBoxGroup.ValueMember = "Key";
            comboBoxGroup.DisplayMember = "Value";
            comboBoxGroup.DataSource = manager.DataSetManager.DataTableGroup.GroupDataSource;
            comboBoxGroup.SelectedValue = manager.CurrentGroup.GroupName;
            // Only the first grid's Resize is hooked. The handler resizes the name columns of all
            // three grids, which share the same left/right anchoring.
            dataGridWDY.Resize += new EventHandler(dataGridWDY_Resize);
            // Each grid's DataMember equals its table style's MappingName set in
            // InitializeDataGrid. Without that match the grid would ignore the custom columns and
            // show default ones.
            dataGridWDY.DataMember = "SDHZWDY";
            dataGridWDY.DataSource = datasetProxy1;
            dataGridRZBF.DataMember = "RZBF";
            dataGridRZBF.DataSource = datasetProxy1;
            dataGridWSHZ.DataMember = "WSDHZ";
            dataGridWSHZ.DataSource = datasetProxy1;
            // The first load happens here with the selections made above. The handlers attached on
            // the next lines handle later changes.
            RefreshData();
            comboBoxSJD.SelectedIndexChanged += new EventHandler(comboBoxSJD_SelectedIndexChanged);
            comboBoxGroup.SelectedValueChanged += new EventHandler(comboBoxGroup_SelectedValueChanged);
            invoiceData.ProxyToDoListRefreshed += new EventHandler(invoiceData_ProxyToDoListRefreshed);
        }
 

        /// <summary>
        /// Builds six column styles per grid, in the same order for all three: sequence, NSRNM,
        /// NSRSBH, NSRMC, time and count. It assigns the MappingNames that link each style to its
        /// table and column, replacing the empty names the designer code left.
        /// </summary>
        private void InitializeDataGrid()
        {
            //未打印户
            this.dataGridTableStyleWDY.MappingName = "SDHZWDY";
            this.dataGridTableStyleWDY.AlternatingBackColor = Color.LightCyan;
            this.dataGridTextBoxColumnWDYXH = new DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnWDYNSRNM = new DataGridFormattableTextBoxColumn(1);
            this.dataGridTextBoxColumnWDYNSRSBH = new DataGridFormattableTextBoxColumn(2);
            this.dataGridTextBoxColumnWDYNSRMC = new DataGridFormattableTextBoxColumn(3);
            this.dataGridTextBoxColumnWDYFSSJ = new DataGridFormattableTextBoxColumn(4);
            this.dataGridTextBoxColumnWDYFSFS = new DataGridFormattableTextBoxColumn(5);

            this.dataGridTableStyleWDY.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
            this.dataGridTextBoxColumnWDYXH,
            this.dataGridTextBoxColumnWDYNSRNM,
            this.dataGridTextBoxColumnWDYNSRSBH,
            this.dataGridTextBoxColumnWDYNSRMC,
            this.dataGridTextBoxColumnWDYFSSJ,
            this.dataGridTextBoxColumnWDYFSFS});
            // Only the first grid's columns get the cell-format handler, so bold highlighting
            // applies to the "SDHZWDY" grid alone. formatColumn_SetCellFormat also reads that grid
            // directly.
            foreach (DataGridFormattableTextBoxColumn columnStyle in dataGridTableStyleWDY.GridColumnStyles)
                columnStyle.SetCellFormat += new FormatCellEventHandler(formatColumn_SetCellFormat);

            // 
            // dataGridTextBoxColumnWDYXH
            // 
            this.dataGridTextBoxColumnWDYXH.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYXH.Format = "";
            this.dataGridTextBoxColumnWDYXH.FormatInfo = null;
            this.dataGridTextBoxColumnWDYXH.HeaderText = "序号";
            this.dataGridTextBoxColumnWDYXH.MappingName = "XH";
            this.dataGridTextBoxColumnWDYXH.Width = 65;
            // 
            // dataGridTextBoxColumnWDYNSRNM
            // 
            this.dataGridTextBoxColumnWDYNSRNM.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYNSRNM.Format = "";
            this.dataGridTextBoxColumnWDYNSRNM.FormatInfo = null;
            this.dataGridTextBoxColumnWDYNSRNM.HeaderText = "纳税人代码";
            this.dataGridTextBoxColumnWDYNSRNM.MappingName = "NSRNM";
            this.dataGridTextBoxColumnWDYNSRNM.Width = 120;
            // 
            // dataGridTextBoxColumnNSRSBH
            // 
            this.dataGridTextBoxColumnWDYNSRSBH.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYNSRSBH.Format = "";
            this.dataGridTextBoxColumnWDYNSRSBH.FormatInfo = null;
            this.dataGridTextBoxColumnWDYNSRSBH.HeaderText = "纳税人识别号";
            this.dataGridTextBoxColumnWDYNSRSBH.MappingName = "NSRSBH";
            this.dataGridTextBoxColumnWDYNSRSBH.Width = 120;
            // 
            // dataGridTextBoxColumnWDYNSRMC
            // 
            this.dataGridTextBoxColumnWDYNSRMC.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYNSRMC.Format = "";
            this.dataGridTextBoxColumnWDYNSRMC.FormatInfo = null;
            this.dataGridTextBoxColumnWDYNSRMC.HeaderText = "纳税人名称";
            // No width is set for the name column here. dataGridWDY_Resize gives it whatever width
            // is left over.
            this.dataGridTextBoxColumnWDYNSRMC.MappingName = "NSRMC";
            // 
            // dataGridTextBoxColumnFSSJ
            // 
            this.dataGridTextBoxColumnWDYFSSJ.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYFSSJ.Format = "";
            this.dataGridTextBoxColumnWDYFSSJ.FormatInfo = null;
            this.dataGridTextBoxColumnWDYFSSJ.HeaderText = "发送时间";
            this.dataGridTextBoxColumnWDYFSSJ.MappingName = "FS_SJ";
            this.dataGridTextBoxColumnWDYFSSJ.Width = 75;
            // 
            // dataGridTextBoxColumnFSFS
            // 
            this.dataGridTextBoxColumnWDYFSFS.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWDYFSFS.Format = "";
            this.dataGridTextBoxColumnWDYFSFS.FormatInfo = null;
            this.dataGridTextBoxColumnWDYFSFS.HeaderText = "份数";
            this.dataGridTextBoxColumnWDYFSFS.MappingName = "FS_FS";
            this.dataGridTextBoxColumnWDYFSFS.Width = 75;
            //认证不符
            this.dataGridTableStyleRZBF.MappingName = "RZBF";
            this.dataGridTableStyleRZBF.AlternatingBackColor = Color.LightCyan;
            this.dataGridTextBoxColumnRZBFXH = new DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnRZBFNSRNM = new DataGridFormattableTextBoxColumn(1);
            this.dataGridTextBoxColumnRZBFNSRSBH = new DataGridFormattableTextBoxColumn(2);
            this.dataGridTextBoxColumnRZBFNSRMC = new DataGridFormattableTextBoxColumn(3);
            this.dataGridTextBoxColumnRZBFFSSJ = new DataGridFormattableTextBoxColumn(4);
            this.dataGridTextBoxColumnRZBFBFFS = new DataGridFormattableTextBoxColumn(5);

            this.dataGridTableStyleRZBF.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
            this.dataGridTextBoxColumnRZBFXH,
            this.dataGridTextBoxColumnRZBFNSRNM,
            this.dataGridTextBoxColumnRZBFNSRSBH,
            this.dataGridTextBoxColumnRZBFNSRMC,
            this.dataGridTextBoxColumnRZBFFSSJ,
            this.dataGridTextBoxColumnRZBFBFFS});
            // 
            // dataGridTextBoxColumnRZBFXH
            // 
            this.dataGridTextBoxColumnRZBFXH.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFXH.Format = "";
            this.dataGridTextBoxColumnRZBFXH.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFXH.HeaderText = "序号";
            this.dataGridTextBoxColumnRZBFXH.MappingName = "XH";
            this.dataGridTextBoxColumnRZBFXH.Width = 65;
            // 
            // dataGridTextBoxColumnRZBFNSRNM
            // 
            this.dataGridTextBoxColumnRZBFNSRNM.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFNSRNM.Format = "";
            this.dataGridTextBoxColumnRZBFNSRNM.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFNSRNM.HeaderText = "纳税人代码";
            this.dataGridTextBoxColumnRZBFNSRNM.MappingName = "NSRNM";
            this.dataGridTextBoxColumnRZBFNSRNM.Width = 120;
            // 
            // dataGridTextBoxColumnRZBFNSRSBH
            // 
            this.dataGridTextBoxColumnRZBFNSRSBH.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFNSRSBH.Format = "";
            this.dataGridTextBoxColumnRZBFNSRSBH.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFNSRSBH.HeaderText = "纳税人识别号";
            this.dataGridTextBoxColumnRZBFNSRSBH.MappingName = "NSRSBH";
            this.dataGridTextBoxColumnRZBFNSRSBH.Width = 120;
            // 
            // dataGridTextBoxColumnRZBFNSRMC
            // 
            this.dataGridTextBoxColumnRZBFNSRMC.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFNSRMC.Format = "";
            this.dataGridTextBoxColumnRZBFNSRMC.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFNSRMC.HeaderText = "纳税人名称";
            this.dataGridTextBoxColumnRZBFNSRMC.MappingName = "NSRMC";
            // This 75 is only a starting value. dataGridWDY_Resize recomputes the name column
            // width whenever the first grid is resized.
            this.dataGridTextBoxColumnRZBFNSRMC.Width = 75;
            // 
            // dataGridTextBoxColumnRZBFFSSJ
            // 
            this.dataGridTextBoxColumnRZBFFSSJ.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFFSSJ.Format = "";
            this.dataGridTextBoxColumnRZBFFSSJ.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFFSSJ.HeaderText = "发送时间";
            // Unlike the other two tables, "RZBF" supplies its time and count through columns "SJ"
            // and "CT" rather than "FS_SJ" and "FS_FS". The table must contain those names for the
            // columns to show data.
            this.dataGridTextBoxColumnRZBFFSSJ.MappingName = "SJ";
            this.dataGridTextBoxColumnRZBFFSSJ.Width = 75;
            // 
            // dataGridTextBoxColumnRZBFBFFS
            // 
            this.dataGridTextBoxColumnRZBFBFFS.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZBFBFFS.Format = "";
            this.dataGridTextBoxColumnRZBFBFFS.FormatInfo = null;
            this.dataGridTextBoxColumnRZBFBFFS.HeaderText = "不符份数";
            this.dataGridTextBoxColumnRZBFBFFS.MappingName = "CT";
            this.dataGridTextBoxColumnRZBFBFFS.Width = 75;
            //未收到
            this.dataGridTableStyleWSDHZ.MappingName = "WSDHZ";
            this.dataGridTableStyleWSDHZ.AlternatingBackColor = Color.LightCyan;
            this.dataGridTextBoxColumnWSDHZXH = new DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnWSDHZNSRNM = new DataGridFormattableTextBoxColumn(1);
            this.dataGridTextBoxColumnWSDHZNSRSBH = new DataGridFormattableTextBoxColumn(2);
            this.dataGridTextBoxColumnWSDHZNSRMC = new DataGridFormattableTextBoxColumn(3);
            this.dataGridTextBoxColumnWSDHZFSSJ = new DataGridFormattableTextBoxColumn(4);
            this.dataGridTextBoxColumnWSDHZFS = new DataGridFormattableTextBoxColumn(5);

            this.dataGridTableStyleWSDHZ.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
            this.dataGridTextBoxColumnWSDHZXH,
            this.dataGridTextBoxColumnWSDHZNSRNM,
            this.dataGridTextBoxColumnWSDHZNSRSBH,
            this.dataGridTextBoxColumnWSDHZNSRMC,
            this.dataGridTextBoxColumnWSDHZFSSJ,
            this.dataGridTextBoxColumnWSDHZFS});
            // 
            // dataGridTextBoxColumnWSDHZXH
            // 
            this.dataGridTextBoxColumnWSDHZXH.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWSDHZXH.Format = "";
            this.dataGridTextBoxColumnWSDHZXH.FormatInfo = null;
            this.dataGridTextBoxColumnWSDHZXH.HeaderText = "序号";
            this.dataGridTextBoxColumnWSDHZXH.MappingName = "XH";
            this.dataGridTextBoxColumnWSDHZXH.Width = 65;
            // 
            // dataGridTextBoxColumnWSDHZNSRNM
            // 
            this.dataGridTextBoxColumnWSDHZNSRNM.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWSDHZNSRNM.Format = "";
            this.dataGridTextBoxColumnWSDHZNSRNM.FormatInfo = null;
            this.dataGridTextBoxColumnWSDHZNSRNM.HeaderText = "纳税人代码";
            this.dataGridTextBoxColumnWSDHZNSRNM.MappingName = "NSRNM";
            this.dataGridTextBoxColumnWSDHZNSRNM.Width = 120;
            // 
            // dataGridTextBoxColumnWSDHZNSRSBH
            // 
            this.dataGridTextBoxColumnWSDHZNSRSBH.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWSDHZNSRSBH.Format = "";
            this.dataGridTextBoxColumnWSDHZNSRSBH.FormatInfo = null;
            this.dataGridTextBoxColumnWSDHZNSRSBH.HeaderText = "纳税人识别号";
            this.dataGridTextBoxColumnWSDHZNSRSBH.MappingName = "NSRSBH";
            this.dataGridTextBoxColumnWSDHZNSRSBH.Width = 120;
            // 
            // dataGridTextBoxColumnWSDHZNSRMC
            // 
            this.dataGridTextBoxColumnWSDHZNSRMC.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWSDHZNSRMC.Format = "";
            this.dataGridTextBoxColumnWSDHZNSRMC.FormatInfo = null;
            this.dataGridTextBoxColumnWSDHZNSRMC.HeaderText = "纳税人名称";
            this.dataGridTextBoxColumnWSDHZNSRMC.MappingName = "NSRMC";
            this.dataGridTextBoxColumnWSDHZNSRMC.Width = 75;
            // 
            // dataGridTextBoxColumnWSDHZFSSJ
            // 
            this.dataGridTextBoxColumnWSDHZFSSJ.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWSDHZFSSJ.Format = "";
            this.dataGridTextBoxColumnWSDHZFSSJ.FormatInfo = null;
            this.dataGridTextBoxColumnWSDHZFSSJ.HeaderText = "发送时间";
            this.dataGridTextBoxColumnWSDHZFSSJ.MappingName = "FS_SJ";
            this.dataGridTextBoxColumnWSDHZFSSJ.Width = 75;
            // 
            // dataGridTextBoxColumnWSDHZFS
            // 
            this.dataGridTextBoxColumnWSDHZFS.Alignment = HorizontalAlignment.Center;
            this.dataGridTextBoxColumnWSDHZFS.Format = "";
            this.dataGridTextBoxColumnWSDHZFS.FormatInfo = null;
            this.dataGridTextBoxColumnWSDHZFS.HeaderText = "份数";
            this.dataGridTextBoxColumnWSDHZFS.MappingName = "FS_FS";
            this.dataGridTextBoxColumnWSDHZFS.Width = 75;
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing with a freshly created delegate works because delegate equality
                // compares target and method. Dropping this line would leave the long-lived
                // InvoiceData holding the control and calling RefreshData after disposal.
                invoiceData.ProxyToDoListRefreshed -= new EventHandler(invoiceData_ProxyToDoListRefreshed);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxSJD = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.labelSDHZWDY = new System.Windows.Forms.Label();
            this.dataGridWDY = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleWDY = new System.Windows.Forms.DataGridTableStyle();
            this.datasetProxy1 = new Prisavex.Ralnevio.Proxy.DatasetProxy();
            this.labelRZBF = new System.Windows.Forms.Label();
            this.dataGridRZBF = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleRZBF = new System.Windows.Forms.DataGridTableStyle();
            this.labelWSHZ = new System.Windows.Forms.Label();
            this.dataGridWSHZ = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleWSDHZ = new System.Windows.Forms.DataGridTableStyle();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridWDY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datasetProxy1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridRZBF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridWSHZ)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "时间段";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxSJD
            // 
            this.comboBoxSJD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSJD.Items.AddRange(new object[] {
            "当日",
            "半日",
            "三日",
            "当月"});
            this.comboBoxSJD.Location = new System.Drawing.Point(56, 8);
            this.comboBoxSJD.Name = "comboBoxSJD";
            this.comboBoxSJD.Size = new System.Drawing.Size(121, 20);
            this.comboBoxSJD.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(208, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "帐户组";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxGroup
            // 
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.Location = new System.Drawing.Point(264, 8);
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.Size = new System.Drawing.Size(121, 20);
            this.comboBoxGroup.TabIndex = 3;
            // 
            // labelSDHZWDY
            // 
            this.labelSDHZWDY.Location = new System.Drawing.Point(8, 40);
            this.labelSDHZWDY.Name = "labelSDHZWDY";
            this.labelSDHZWDY.Size = new System.Drawing.Size(232, 23);
            this.labelSDHZWDY.TabIndex = 4;
            this.labelSDHZWDY.Text = "收到回执未打印户";
            this.labelSDHZWDY.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // dataGridWDY
            // 
            this.dataGridWDY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridWDY.BackgroundColor = System.Drawing.Color.White;
            this.dataGridWDY.CaptionVisible = false;
            this.dataGridWDY.DataMember = "";
            this.dataGridWDY.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridWDY.Location = new System.Drawing.Point(8, 64);
            this.dataGridWDY.Name = "dataGridWDY";
            this.dataGridWDY.Position = -1;
            this.dataGridWDY.ReadOnly = true;
            this.dataGridWDY.SelectedRowIndex = -1;
            this.dataGridWDY.Size = new System.Drawing.Size(528, 136);
            this.dataGridWDY.TabIndex = 5;
            this.dataGridWDY.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyleWDY});
            this.dataGridWDY.DoubleClick += new System.EventHandler(this.dataGridWDY_DoubleClick);
            // 
            // dataGridTableStyleWDY
            // 
            this.dataGridTableStyleWDY.DataGrid = this.dataGridWDY;
            this.dataGridTableStyleWDY.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleWDY.MappingName = "";
            this.dataGridTableStyleWDY.RowHeadersVisible = false;
            // 
            // datasetProxy1
            // 
            this.datasetProxy1.DataSetName = "DatasetProxy";
            this.datasetProxy1.Locale = new System.Globalization.CultureInfo("en-US");
            // 
            // labelRZBF
            // 
            this.labelRZBF.Location = new System.Drawing.Point(8, 208);
            this.labelRZBF.Name = "labelRZBF";
            this.labelRZBF.Size = new System.Drawing.Size(232, 23);
            this.labelRZBF.TabIndex = 6;
            this.labelRZBF.Text = "认证不符户";
            this.labelRZBF.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // dataGridRZBF
            // 
            this.dataGridRZBF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridRZBF.BackgroundColor = System.Drawing.Color.White;
            this.dataGridRZBF.CaptionVisible = false;
            this.dataGridRZBF.DataMember = "";
            this.dataGridRZBF.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridRZBF.Location = new System.Drawing.Point(8, 232);
            this.dataGridRZBF.Name = "dataGridRZBF";
            this.dataGridRZBF.Position = -1;
            this.dataGridRZBF.ReadOnly = true;
            this.dataGridRZBF.SelectedRowIndex = -1;
            this.dataGridRZBF.Size = new System.Drawing.Size(528, 80);
            this.dataGridRZBF.TabIndex = 7;
            this.dataGridRZBF.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyleRZBF});
            this.dataGridRZBF.DoubleClick += new System.EventHandler(this.dataGridRZBF_DoubleClick);
            // 
            // dataGridTableStyleRZBF
            // 
            this.dataGridTableStyleRZBF.DataGrid = this.dataGridRZBF;
            this.dataGridTableStyleRZBF.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleRZBF.MappingName = "";
            this.dataGridTableStyleRZBF.RowHeadersVisible = false;
            // 
            // labelWSHZ
            // 
            this.labelWSHZ.Location = new System.Drawing.Point(8, 320);
            this.labelWSHZ.Name = "labelWSHZ";
            this.labelWSHZ.Size = new System.Drawing.Size(208, 23);
            this.labelWSHZ.TabIndex = 8;
            this.labelWSHZ.Text = "未收到回执户列表";
            this.labelWSHZ.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // dataGridWSHZ
            // 
            this.dataGridWSHZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridWSHZ.BackgroundColor = System.Drawing.Color.White;
            this.dataGridWSHZ.CaptionVisible = false;
            this.dataGridWSHZ.DataMember = "";
            this.dataGridWSHZ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridWSHZ.Location = new System.Drawing.Point(8, 344);
            this.dataGridWSHZ.Name = "dataGridWSHZ";
            this.dataGridWSHZ.Position = -1;
            this.dataGridWSHZ.ReadOnly = true;
            this.dataGridWSHZ.SelectedRowIndex = -1;
            this.dataGridWSHZ.Size = new System.Drawing.Size(528, 88);
            this.dataGridWSHZ.TabIndex = 9;
            this.dataGridWSHZ.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dataGridTableStyleWSDHZ});
            this.dataGridWSHZ.DoubleClick += new System.EventHandler(this.dataGridWSHZ_DoubleClick);
            // 
            // dataGridTableStyleWSDHZ
            // 
            this.dataGridTableStyleWSDHZ.DataGrid = this.dataGridWSHZ;
            this.dataGridTableStyleWSDHZ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleWSDHZ.MappingName = "";
            this.dataGridTableStyleWSDHZ.RowHeadersVisible = false;
            // 
            // UserControlToDoList1
            // 
            this.Controls.Add(this.dataGridWSHZ);
            this.Controls.Add(this.labelWSHZ);
            this.Controls.Add(this.dataGridRZBF);
            this.Controls.Add(this.labelRZBF);
            this.Controls.Add(this.dataGridWDY);
            this.Controls.Add(this.labelSDHZWDY);
            this.Controls.Add(this.comboBoxGroup);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxSJD);
            this.Controls.Add(this.label1);
            this.Name = "UserControlToDoList1";
            this.Size = new System.Drawing.Size(544, 440);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridWDY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datasetProxy1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridRZBF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridWSHZ)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public void RefreshData()
        {
            // Binding for all three grids is suspended while the tables are refilled, so the grids
            // do not track position or repaint on partly filled data. Each Suspend is paired with
            // a ResumeBinding below.
            dataGridWDY.BindingContext[dataGridWDY.DataSource, dataGridWDY.DataMember].SuspendBinding();
            dataGridWSHZ.BindingContext[dataGridWSHZ.DataSource, dataGridWSHZ.DataMember].SuspendBinding();
            dataGridRZBF.BindingContext[dataGridRZBF.DataSource, dataGridRZBF.DataMember].SuspendBinding();

            // Both bounds start at the current server time. endTime is never changed, so the range
            // always ends now. If no period index matches a case, beginTime stays equal to
            // endTime.
            DateTime beginTime = manager.ServerTime;
            DateTime endTime = manager.ServerTime;
            switch (comboBoxSJD.SelectedIndex)
            {
                //今天
                case 0:
                    // The day starts at 00:00:01 rather than midnight. At 15:30 on the server
                    // date, the range is 00:00:01 to 15:30 of that date.
                    beginTime = new DateTime(manager.ServerDate.Year, manager.ServerDate.Month, manager.ServerDate.Day, 0, 0, 1);
                    break;
                //当前半日
                case 1:
                    // The hour comes from ServerTime and the date from ServerDate. At 14:00 the
                    // range begins at 12:00:01 of the server date, and at 09:00 it begins at
                    // 00:00:01.
                    if (manager.ServerTime.Hour >= 12)
                        beginTime = new DateTime(manager.ServerDate.Year, manager.ServerDate.Month, manager.ServerDate.Day, 12, 0, 1);
                    else
                        beginTime = new DateTime(manager.ServerDate.Year, manager.ServerDate.Month, manager.ServerDate.Day, 0, 0, 1);
                    break;
                //三日
                case 2:
                    // AddDays(-2) counts today plus the two previous days and crosses month and
                    // year boundaries correctly. On the 1st of a month, it begins at 00:00:01 on
                    // the second-to-last day of the previous month.
                    beginTime = new DateTime(manager.ServerDate.AddDays(-2).Year, manager.ServerDate.AddDays(-2).Month, manager.ServerDate.AddDays(-2).Day, 0, 0, 1);
                    break;
                 //本月    
                case 3:
                    // Day 1 of the server's current month at 00:00:01 through now.
                    beginTime = new DateTime(manager.ServerDate.Year, manager.ServerDate.Month, 1, 0, 0, 1);
                    break;
            }

            //以下三个PROXY类型TABLE是统计电子发票中设定期限内尚未打印，收到认证不符信息，收到未收到回执信息的未打印确认户头。
            invoiceData.ProxySDHZWDY(datasetProxy1, "SDHZWDY", comboBoxGroup.SelectedValue as string, beginTime, endTime);
            // SelectedValue as string passes null instead of throwing when nothing is selected or
            // the selected value is not a string. All three fills receive the same group and time
            // range.
            invoiceData.ProxyRZBF(datasetProxy1, "RZBF", comboBoxGroup.SelectedValue as string, beginTime, endTime);
            invoiceData.ProxyWSDHZ(datasetProxy1, "WSDHZ", comboBoxGroup.SelectedValue as string, beginTime, endTime);

            dataGridWDY.BindingContext[dataGridWDY.DataSource, dataGridWDY.DataMember].ResumeBinding();
            dataGridWSHZ.BindingContext[dataGridWSHZ.DataSource, dataGridWSHZ.DataMember].ResumeBinding();
            dataGridRZBF.BindingContext[dataGridRZBF.DataSource, dataGridRZBF.DataMember].ResumeBinding();

            // Counts are read after binding resumes, so the labels show the row totals the refill
            // left in each table, for example "(3行)" for three rows.
            this.labelSDHZWDY.Text = "收到回执未打印户（" + datasetProxy1.Tables["SDHZWDY"].Rows.Count.ToString() + "行）";
            this.labelRZBF.Text = "认证不符户（" + datasetProxy1.Tables["RZBF"].Rows.Count.ToString() + "行）";
            this.labelWSHZ.Text = "未收到回执户列表（" + datasetProxy1.Tables["WSDHZ"].Rows.Count.ToString() + "行）";
        }

        /// <summary>
        /// Each grid's name column gets the width left after the other five columns, the vertical
        /// scroll bar and 4 pixels. With the default 528-pixel grid and a 17-pixel scroll bar that
        /// is 528 - 455 - 17 - 4 = 52, which the 75-pixel minimum raises to 75.
        /// </summary>
        private void dataGridWDY_Resize(object sender, EventArgs e)
        {
            int width;
            width = this.dataGridWDY.Width - dataGridTextBoxColumnWDYXH.Width - dataGridTextBoxColumnWDYNSRNM.Width - dataGridTextBoxColumnWDYNSRSBH.Width -
                dataGridTextBoxColumnWDYFSSJ.Width - dataGridTextBoxColumnWDYFSFS.Width - SystemInformation.VerticalScrollBarWidth - 4;
            // The 75-pixel floor keeps the name column visible on narrow grids, at the cost of a
            // horizontal overflow.
            if (width < 75) width = 75;
            dataGridTextBoxColumnWDYNSRMC.Width = width;

            width = this.dataGridRZBF.Width - dataGridTextBoxColumnRZBFXH.Width - dataGridTextBoxColumnRZBFNSRNM.Width - dataGridTextBoxColumnRZBFNSRSBH.Width -
                dataGridTextBoxColumnRZBFFSSJ.Width - dataGridTextBoxColumnRZBFBFFS.Width - SystemInformation.VerticalScrollBarWidth - 4;
            if (width < 75) width = 75;
            dataGridTextBoxColumnRZBFNSRMC.Width = width;

            width = this.dataGridRZBF.Width - dataGridTextBoxColumnWSDHZXH.Width - dataGridTextBoxColumnWSDHZNSRNM.Width - dataGridTextBoxColumnWSDHZNSRSBH.Width -
                dataGridTextBoxColumnWSDHZFSSJ.Width - dataGridTextBoxColumnWSDHZFS.Width - SystemInformation.VerticalScrollBarWidth - 4;
            if (width < 75) width = 75;
            dataGridTextBoxColumnWSDHZNSRMC.Width = width;
        }
        /// <summary>
        /// Changing the period reloads all three tables with the new begin time. This handler is
        /// attached only after the constructor's own first load.
        /// </summary>
        private void comboBoxSJD_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshData();
        }
        /// <summary>
        /// Changing the account group reloads all three tables for the newly selected group.
        /// </summary>
        private void comboBoxGroup_SelectedValueChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Reads the NSRSBH value of the grid's current row through its binding manager. The cast
        /// to DataRowView requires the grid to be bound to a DataTable, and "as string" yields null
        /// for DBNull. Callers must check that a current row exists first.
        /// </summary>
        private string GetNSRSBH(DataGrid dataGrid)
        {
            BindingManagerBase cm = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
            DataRow dataRow = ((DataRowView)cm.Current).Row;
            return dataRow["NSRSBH"] as string;
        }
        private void dataGridWDY_DoubleClick(object sender, EventArgs e)
        {
            // Returns early when the grid reports no rows or no valid position, so cm.Current is
            // never read on an empty list.
            if (dataGridWDY.Count == 0 || dataGridWDY.Position < 0)
                return;

            // The row is fetched inline rather than through GetNSRSBH because the same DataRow is
            // also needed to set DONE below.
            BindingManagerBase cm = dataGridWDY.BindingContext[dataGridWDY.DataSource, dataGridWDY.DataMember];
            DataRow dataRow = ((DataRowView)cm.Current).Row;
            string nsrsbh = dataRow["NSRSBH"] as string;
            // The NSRSBH string, not this control, is passed as the event sender, so subscribers
            // must cast sender to string.
            if (Print != null)
                Print(nsrsbh, e);
            // DONE is set after the Print handlers return, even when no handler is attached. From
            // then on formatColumn_SetCellFormat stops drawing that row in bold.
            dataRow["DONE"] = true;

        }
        private void dataGridRZBF_DoubleClick(object sender, EventArgs e)
        {
            // Same empty-grid guard as the first grid, here before GetNSRSBH reads the current
            // row.
            if (dataGridRZBF.Count == 0 || dataGridRZBF.Position < 0)
                return;
            string nsrsbh = GetNSRSBH(dataGridRZBF);
            if (RZBF != null)
                RZBF(nsrsbh, e);
        }
        private void dataGridWSHZ_DoubleClick(object sender, EventArgs e)
        {
            // Same guard for the third grid before its NSRSBH is read and WSHZ is raised.
            if (dataGridWSHZ.Count == 0 || dataGridWSHZ.Position < 0)
                return;
            string nsrsbh = GetNSRSBH(dataGridWSHZ);
            if (WSHZ != null)
                WSHZ(nsrsbh, e);
        }

        /// <summary>
        /// All three events carry the row's NSRSBH string as the sender and the grid's double-click
        /// EventArgs as e.
        /// </summary>
        public event EventHandler Print;
        public event EventHandler RZBF;
        public event EventHandler WSHZ;

        private void formatColumn_SetCellFormat(object sender, DataGridFormatCellEventArgs e)
        {
            //如果发送的发票尚未打印，则着重显示相关的发送信息。
            int nxh = (int)dataGridWDY[e.Row, 0];
            // Column 0 of the grid is XH. Its value is used to look the row up in the SDHZWDY
            // table, because the grid's row index need not match the table's row order. For
            // example, a grid row showing XH 3 selects "XH=3", and the first match's DONE decides
            // the font. The casts require XH to be an int and DONE a non-null bool, and Select
            // must return at least one row, otherwise the lookup throws.
            if (!(bool)datasetProxy1.SDHZWDY.Select("XH=" + nxh.ToString())[0]["DONE"])
                e.TextFont = new Font(this.Font, FontStyle.Bold);
        }

        private void invoiceData_ProxyToDoListRefreshed(object sender, EventArgs e)
        {
            // Whenever InvoiceData signals that its list data changed, all three tables are
            // refilled using the control's current period and group selections.
            RefreshData();
        }
    }
}
