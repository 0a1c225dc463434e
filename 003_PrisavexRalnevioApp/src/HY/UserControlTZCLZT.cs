/*
 * A Windows Forms user control that lists, for the current account, the status of records sent in
 * a chosen month and batch. The month combo holds the current server month and the two before it.
 * Changing the month clears the manager's TZCLZTDataValid flag and calls RefreshData, which
 * rebuilds the batch combo from InvoiceData and then runs RefreshCLZTList. That method reloads the
 * shared DataTableCLZT and works out each row's CLZT text, either from how long ago it was sent or
 * from its HZ_LX value. Resizing recomputes column widths, and a per-cell format event bolds rows
 * whose HZ_LX is "1".
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.App.HY
{
    public class UserControlTZCLZT : System.Windows.Forms.UserControl
    {
        #region 私有控件

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonRefresh;
        /// <summary>
        /// Bound in the constructor to dataSet with member "CLZT"; SetCellFormat reads display
        /// column 1 of this grid to find a row's batch.
        /// </summary>
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridCLZT;
        private System.Windows.Forms.ComboBox comboBoxFSYF;
        private System.Windows.Forms.ComboBox comboBoxFSPC;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyleCLZT;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumn59;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTFSRQ;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTFSPC;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTFSSJ;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTCLZT;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTZTCSSJ;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTFS;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTJE;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnCLZTSE;
        private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZXH;
        private System.Data.DataSet dataSet;
        private Prisavex.Ralnevio.Manager.HY.DataTableCLZT dataTableCLZT;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Label of the first batch entry; the fspc property turns it into an empty string before
        /// it reaches LoadCLZTData.
        /// </summary>
        private const string SYPC = "该月所有";
        /// <summary>
        /// One loader instance serves both the batch list in RefreshData and the row load in
        /// RefreshCLZTList.
        /// </summary>
        private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();

        #endregion

        #region 构造函数

        public UserControlTZCLZT()
        {
            // 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();

            // Must follow InitializeComponent, because it adds column styles to
            // dataGridTableStyleCLZT, which is created there.
            InitializeCLZTDataGrid();
            // Adds three entries: i=0 is the server's current month, i=1 the month before, and i=2
            // two months back. The "y" pattern is culture-dependent, and fsyf parses the same text
            // back with DateTime.Parse.
            for (int i=0; i<3; i++)
                this.comboBoxFSYF.Items.Add(
                    this.manager.ServerDate.AddMonths(-i).ToString("y"));
            // The selection is made before the handlers are attached further down, so constructing
            // the control triggers no data load. Data first appears when RefreshData is called
            // from outside.
            this.comboBoxFSYF.SelectedIndex = 0;

            // The data set and its table are created here rather than in the designer code.
            dataSet = new DataSet();
            dataTableCLZT = new Prisavex.Ralnevio.Manager.HY.DataTableCLZT();
            dataSet.Tables.Add(dataTableCLZT);
            // The designer leaves MappingName empty, so it must be set here after the table
            // exists, and before binding: Mono's grid adds a column for every other field to a
            // style named after binding.
            this.dataGridTableStyleCLZT.MappingName = "CLZT";
            // DataMember uses the same "CLZT" string as the table style's MappingName; a DataGrid
            // applies a table style only when the two match.
            this.dataGridCLZT.DataSource = dataSet;
            this.dataGridCLZT.DataMember = "CLZT";

            // Attached only after the initial selection, so later user choices reload data but
            // setup does not.
            comboBoxFSYF.SelectedIndexChanged +=
                new System.EventHandler(comboBoxFSYF_SelectedIndexChanged);
            comboBoxFSPC.SelectedIndexChanged +=
                new System.EventHandler(comboBoxFSPC_SelectedIndexChanged);
            this.SizeChanged += 
                new EventHandler(UserControlTZCLZT_SizeChanged);
        }

        #endregion

        #region 析构函数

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

        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxFSPC = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxFSYF = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.dataGridCLZT = new Prisavex.Ralnevio.App.TZDataGridBase();
            this.dataGridTableStyleCLZT = new System.Windows.Forms.DataGridTableStyle();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCLZT)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Azure;
            this.panel1.Controls.Add(this.comboBoxFSPC);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.comboBoxFSYF);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.buttonRefresh);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(504, 40);
            this.panel1.TabIndex = 0;
            // 
            // comboBoxFSPC
            // 
            this.comboBoxFSPC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFSPC.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.comboBoxFSPC.Location = new System.Drawing.Point(232, 11);
            this.comboBoxFSPC.Name = "comboBoxFSPC";
            this.comboBoxFSPC.Size = new System.Drawing.Size(104, 20);
            this.comboBoxFSPC.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label2.Location = new System.Drawing.Point(176, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 22);
            this.label2.TabIndex = 12;
            this.label2.Text = "发送批次";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxFSYF
            // 
            this.comboBoxFSYF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFSYF.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.comboBoxFSYF.Location = new System.Drawing.Point(64, 11);
            this.comboBoxFSYF.Name = "comboBoxFSYF";
            this.comboBoxFSYF.Size = new System.Drawing.Size(104, 20);
            this.comboBoxFSYF.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 22);
            this.label3.TabIndex = 10;
            this.label3.Text = "发送月份";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRefresh.ForeColor = System.Drawing.Color.Black;
            this.buttonRefresh.Location = new System.Drawing.Point(344, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.TabIndex = 14;
            this.buttonRefresh.Text = "刷新(&R)";
            // 
            // dataGridCLZT
            // 
            this.dataGridCLZT.BackColor = System.Drawing.Color.White;
            this.dataGridCLZT.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridCLZT.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridCLZT.CaptionFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.dataGridCLZT.CaptionVisible = false;
            this.dataGridCLZT.DataMember = "";
            this.dataGridCLZT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridCLZT.HeaderFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.dataGridCLZT.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridCLZT.Location = new System.Drawing.Point(0, 40);
            this.dataGridCLZT.Name = "dataGridCLZT";
            this.dataGridCLZT.ReadOnly = true;
            this.dataGridCLZT.RowHeaderWidth = 20;
            this.dataGridCLZT.SelectedRowIndex = -1;
            this.dataGridCLZT.Size = new System.Drawing.Size(504, 240);
            this.dataGridCLZT.TabIndex = 9;
            this.dataGridCLZT.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									 this.dataGridTableStyleCLZT});
            // 
            // dataGridTableStyleCLZT
            // 
            this.dataGridTableStyleCLZT.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.dataGridTableStyleCLZT.DataGrid = this.dataGridCLZT;
            this.dataGridTableStyleCLZT.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyleCLZT.MappingName = "";
            this.dataGridTableStyleCLZT.ReadOnly = true;
            this.dataGridTableStyleCLZT.RowHeadersVisible = false;
            // 
            // UserControlTZCLZT
            // 
            this.Controls.Add(this.dataGridCLZT);
            this.Controls.Add(this.panel1);
            this.Name = "UserControlTZCLZT";
            this.Size = new System.Drawing.Size(504, 280);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCLZT)).EndInit();
            this.ResumeLayout(false);

        }

        private void InitializeCLZTDataGrid()
        {
            this.dataGridTextBoxColumn59 = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
            this.dataGridTextBoxColumnCLZTFSPC= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
            this.dataGridTextBoxColumnCLZTFSSJ= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(2);
            this.dataGridTextBoxColumnCLZTCLZT= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(3);
            this.dataGridTextBoxColumnCLZTZTCSSJ= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(4);
            this.dataGridTextBoxColumnCLZTFS= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(5);
            this.dataGridTextBoxColumnCLZTJE= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(6);
            this.dataGridTextBoxColumnCLZTSE= new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(7);
            this.dataGridTextBoxColumnCLZTFSRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(8);
            this.dataGridTextBoxColumnRZXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(9);
            // Display order comes from this array, not from the constructor arguments: FS_RQ,
            // FSPC, RZXH, FS_SJ, FS_FS, FS_JEHJ, FS_SEHJ, CLZT. SetCellFormat depends on FSPC
            // sitting at display index 1.
            this.dataGridTableStyleCLZT.GridColumnStyles.AddRange(
                new System.Windows.Forms.DataGridColumnStyle[] {
					this.dataGridTextBoxColumnCLZTFSRQ,
                    this.dataGridTextBoxColumnCLZTFSPC,
                    this.dataGridTextBoxColumnRZXH,
					this.dataGridTextBoxColumnCLZTFSSJ,
					this.dataGridTextBoxColumnCLZTFS,
					this.dataGridTextBoxColumnCLZTJE,
					this.dataGridTextBoxColumnCLZTSE,
					this.dataGridTextBoxColumnCLZTCLZT});

            this.dataGridTextBoxColumnCLZTFSRQ.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            // Custom date pattern that leaves the month unpadded and pads the day to two digits.
            this.dataGridTextBoxColumnCLZTFSRQ.Format="yyyy年M月dd日";
            this.dataGridTextBoxColumnCLZTFSRQ.FormatInfo=null;
            this.dataGridTextBoxColumnCLZTFSRQ.HeaderText="发送日期";
            this.dataGridTextBoxColumnCLZTFSRQ.MappingName="FS_RQ";
            this.dataGridTextBoxColumnCLZTFSRQ.ReadOnly=true;
            this.dataGridTextBoxColumnCLZTFSRQ.Width=90;

            this.dataGridTextBoxColumn59.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumn59.Format="";
            this.dataGridTextBoxColumn59.FormatInfo=null;
            this.dataGridTextBoxColumn59.HeaderText="序号";
            this.dataGridTextBoxColumn59.MappingName="XH";
            this.dataGridTextBoxColumn59.ReadOnly=true;
            this.dataGridTextBoxColumn59.Width=30;

            this.dataGridTextBoxColumnCLZTFSPC.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCLZTFSPC.Format="";
            this.dataGridTextBoxColumnCLZTFSPC.FormatInfo=null;
            this.dataGridTextBoxColumnCLZTFSPC.HeaderText="发送批次";
            this.dataGridTextBoxColumnCLZTFSPC.MappingName="FSPC";
            this.dataGridTextBoxColumnCLZTFSPC.ReadOnly=true;
            this.dataGridTextBoxColumnCLZTFSPC.Width=75;

            this.dataGridTextBoxColumnCLZTFSSJ.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCLZTFSSJ.Format="";
            this.dataGridTextBoxColumnCLZTFSSJ.FormatInfo=null;
            this.dataGridTextBoxColumnCLZTFSSJ.HeaderText="发送时间";
            this.dataGridTextBoxColumnCLZTFSSJ.MappingName="FS_SJ";
            this.dataGridTextBoxColumnCLZTFSSJ.ReadOnly=true;
            this.dataGridTextBoxColumnCLZTFSSJ.Width=150;

            this.dataGridTextBoxColumnCLZTFS.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCLZTFS.HeaderText="份数";
            this.dataGridTextBoxColumnCLZTFS.MappingName = "FS_FS";
            this.dataGridTextBoxColumnCLZTFS.Width = 40;

            this.dataGridTextBoxColumnCLZTJE.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCLZTJE.HeaderText="金额";
            this.dataGridTextBoxColumnCLZTJE.MappingName="FS_JEHJ";
            this.dataGridTextBoxColumnCLZTJE.Width=100;

            this.dataGridTextBoxColumnCLZTSE.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCLZTSE.HeaderText="税额";
            this.dataGridTextBoxColumnCLZTSE.MappingName="FS_SEHJ";
            this.dataGridTextBoxColumnCLZTSE.Width=100;

            this.dataGridTextBoxColumnCLZTCLZT.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnCLZTCLZT.Format="";
            this.dataGridTextBoxColumnCLZTCLZT.FormatInfo=null;
            this.dataGridTextBoxColumnCLZTCLZT.HeaderText="处理状态";
            this.dataGridTextBoxColumnCLZTCLZT.MappingName="CLZT";
            this.dataGridTextBoxColumnCLZTCLZT.ReadOnly=true;
            this.dataGridTextBoxColumnCLZTCLZT.Width=300;

            this.dataGridTextBoxColumnRZXH.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZXH.Format = "";
            this.dataGridTextBoxColumnRZXH.FormatInfo=null;
            this.dataGridTextBoxColumnRZXH.HeaderText = "认证序号";
            this.dataGridTextBoxColumnRZXH.MappingName = "RZXH";
            // Shows a blank cell instead of the grid's default null text when RZXH has no value.
            this.dataGridTextBoxColumnRZXH.NullText = "";
            this.dataGridTextBoxColumnRZXH.Width = 100;

            this.dataGridTextBoxColumnCLZTZTCSSJ.Alignment=System.Windows.Forms.HorizontalAlignment.Center;
            // "F" is the standard full date and long time pattern.
            this.dataGridTextBoxColumnCLZTZTCSSJ.Format="F";
            this.dataGridTextBoxColumnCLZTZTCSSJ.FormatInfo=null;
            this.dataGridTextBoxColumnCLZTZTCSSJ.HeaderText="状态产生时间";
            this.dataGridTextBoxColumnCLZTZTCSSJ.MappingName="ZTCSSJ";
            this.dataGridTextBoxColumnCLZTZTCSSJ.ReadOnly=true;
            this.dataGridTextBoxColumnCLZTZTCSSJ.Width=225;

            // Each column style in the table style is cast to DataGridFormattableTextBoxColumn, so
            // adding a style of another type would throw InvalidCastException here. Each style
            // then routes its cell-format event to UserControlTZCLZT_SetCellFormat.
            for(int i=0;i<this.dataGridTableStyleCLZT.GridColumnStyles.Count;i++)
                ((Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn)
                    this.dataGridTableStyleCLZT.GridColumnStyles[i]).SetCellFormat+=
                    new Prisavex.Ralnevio.WinControls.FormatCellEventHandler(UserControlTZCLZT_SetCellFormat);
        }
        #endregion

        #region 属性

        /// <summary>
        /// Calls GetManagerInstance on every access instead of caching the instance in a field.
        /// </summary>
        private Prisavex.Ralnevio.Manager.Manager manager
        {
            get
            {
                return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
            }
        }

        private DateTime fsyf
        {
            get
            {
                // Parses the text produced with the "y" pattern in the constructor. An empty combo
                // text would make DateTime.Parse throw FormatException.
                return DateTime.Parse(this.comboBoxFSYF.Text);
            }
        }


        private string fspc
        {
            get
            {
                // When the all-batches label is selected, LoadCLZTData receives an empty string in
                // place of a batch value.
                if(comboBoxFSPC.Text==SYPC)
                    return string.Empty;
                else
                    return comboBoxFSPC.Text;
            }
        }

        #endregion

        #region 公共方法
 
        public void RefreshData()
        {
            // The method does work only when the manager's flag is false and sets it back to true
            // at the end. Repeated calls are therefore cheap until something clears the flag, such
            // as a month change here.
            if(!manager.TZCLZTDataValid)
            {
                // The handler is detached while the batch list is rebuilt, so Items.Clear and
                // SelectedIndex=0 do not each start a reload. The explicit call below then reloads
                // exactly once.
                comboBoxFSPC.SelectedIndexChanged -=
                    new System.EventHandler(comboBoxFSPC_SelectedIndexChanged);
                comboBoxFSPC.Items.Clear();
                comboBoxFSPC.Items.Add(SYPC);
                // Batches are looked up for the account's Dzbszhh and the parsed month. The
                // foreach casts each element to String, so a non-string element would throw.
                ArrayList ar=invoiceData.GetRZSFFSPCByMonth(
                    manager.CurrentAccount.Dzbszhh,
                    fsyf);
                foreach(String fspc in ar)
                    comboBoxFSPC.Items.Add(fspc);
                comboBoxFSPC.SelectedIndex=0;
                comboBoxFSPC.SelectedIndexChanged+=
                    new System.EventHandler(comboBoxFSPC_SelectedIndexChanged);
                // Runs the table reload directly, because the handler was detached when the
                // selection was set.
                comboBoxFSPC_SelectedIndexChanged(null,null);

                // Set only after the load, so if the load throws the flag stays false and the next
                // call tries again.
                manager.TZCLZTDataValid=true;
            }
        }

        #endregion

        #region 私有方法

        private void RefreshCLZTList()
        {
            // Cleared first so LoadCLZTData, which fills dataSet, does not add to rows left from
            // the previous month or batch.
            dataTableCLZT.Clear();
            invoiceData.LoadCLZTData(
                this.manager.CurrentAccount.Dzbszhh,
                dataSet,
                this.fsyf,
                this.fspc);

            foreach (DataRow dr in dataTableCLZT.Rows)
            {
                dr["ZTCSSJ"] = manager.ServerTime;

                // Direct cast; a DBNull in FS_SJ would throw InvalidCastException.
                DateTime fssj = (DateTime)dr["FS_SJ"];
                string hzhm = dr["HZHM"] as string;
                string clzt = string.Empty;
                // When HZHM is null or empty, the status depends on elapsed time, with the longest
                // threshold checked first. For example, a row sent 7 minutes ago fails the 30 and
                // 10 minute tests and passes the 5 minute one, so it gets the third text. A row
                // sent 5 minutes ago or less falls to the last branch.
                if (hzhm == null || hzhm == string.Empty)
                {
                    if (fssj.AddMinutes(30) < manager.ServerTime)
                        clzt = "税务机关处理中，请耐心等待…";
                    else if (fssj.AddMinutes(10) < manager.ServerTime)
                        clzt = "税务机关处理中…";
                    else if (fssj.AddMinutes(5) < manager.ServerTime)
                        clzt = "已发送到税务机关";
                    else
                        clzt = "已发送到网站";
                }
                else
                {
                    // When HZHM is present, the status is the fixed prefix followed by the name
                    // GetHZLXMC returns for the row's HZ_LX.
                    clzt = "已收到" + 
                        manager.DataSetManager.DataTableRZFS.GetHZLXMC(dr["HZ_LX"] as string);
                }

                dr["CLZT"] = clzt;
            }
        }

        private void comboBoxFSPC_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A batch change reloads only the rows; the batch list stays as it is.
            RefreshCLZTList();
        }

        private void comboBoxFSYF_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clears the flag so RefreshData rebuilds the batch list for the newly chosen month
            // instead of returning early.
            manager.TZCLZTDataValid = false;
            RefreshData();
        }

        private void UserControlTZCLZT_SizeChanged(object sender, System.EventArgs e)
        {
            // Fixed widths are reassigned on each resize, and the CLZT column takes whatever
            // remains.
            this.dataGridTextBoxColumnCLZTFSRQ.Width=90;
            this.dataGridTextBoxColumnCLZTFS.Width=40;
            this.dataGridTextBoxColumnCLZTJE.Width=100;
            this.dataGridTextBoxColumnCLZTSE.Width=100;
            this.dataGridTextBoxColumnCLZTFSPC.Width=85;
            this.dataGridTextBoxColumnCLZTFSSJ.Width=100;
            this.dataGridTextBoxColumnCLZTZTCSSJ.Width=140;
            // RZXH keeps the 100 set at setup. For a grid 800 wide: 800 − 90 − 85 − 100 − 100 −
            // 100 − 40 − 100 = 185, so CLZT becomes 185. A grid 700 wide leaves 85, which the
            // floor below raises to 180.
            int newWidth =
                this.dataGridCLZT.Width -
                this.dataGridTextBoxColumnCLZTFSRQ.Width -
                this.dataGridTextBoxColumnCLZTFSPC.Width -
                this.dataGridTextBoxColumnCLZTFSSJ.Width -
                this.dataGridTextBoxColumnCLZTJE.Width -
                this.dataGridTextBoxColumnCLZTSE.Width -
                this.dataGridTextBoxColumnCLZTFS.Width -
                this.dataGridTextBoxColumnRZXH.Width;
            if (newWidth < 180)
                newWidth = 180;
            this.dataGridTextBoxColumnCLZTCLZT.Width = newWidth;
        }

        #endregion

        #region 公共方法

        public void EditFP()
        {
            // The rows shown here are read-only. Both edit and delete only show an information box
            // with the product name as its caption.
            MessageBox.Show(this, "不能修改该数据！", System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void DeleteFP()
        {
            MessageBox.Show(this, "不能删除该数据！", System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion

        private void UserControlTZCLZT_SetCellFormat(object sender, Prisavex.Ralnevio.WinControls.DataGridFormatCellEventArgs e)
        {
            // Called for each cell painted. It skips work when the grid has no rows or the row
            // index is negative.
            if (dataGridCLZT.Count == 0 || e.Row < 0)
                return;
            // Reads the batch from display column 1 (FSPC). Single quotes are doubled because
            // DataTable.Select filter syntax escapes a quote that way.
            string fspc = dataGridCLZT[e.Row, 1] as string;
            string sel = "FSPC='" + (fspc ?? string.Empty).Replace("'", "''") + "'";
            DataRow[] drs = dataTableCLZT.Select(sel);
            // If no table row has that batch value, the cell keeps its default font.
            if (drs.Length == 0)
                return;
            // Only the first row with that batch value is checked, so every grid row sharing the
            // batch is formatted from it.
            DataRow dr= drs[0];
            string hzlx = dr["HZ_LX"] as string;
            if (hzlx == "1")
                e.TextFont = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, System.Drawing.FontStyle.Bold);
        }
    }
}
