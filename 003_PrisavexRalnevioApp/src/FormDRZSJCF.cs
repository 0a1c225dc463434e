/*
 * Shows a modal dialog for picking one send batch, listing that batch's invoice rows in a
 * read-only grid with a count and totals, and confirming that it should be sent again. On Load,
 * batch keys come from invoiceData and are sorted into the combo box in descending order. Each
 * selection loads the batch's rows into the DKL table of the current account's DataSetToSend,
 * which the grid is bound to. The form closes with DialogResult.OK only after the user confirms
 * Send, and the caller then reads FSPC; Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.WinControls;


namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// FormDRZSJCF 的摘要说明。
	/// </summary>
	public class FormDRZSJCF : System.Windows.Forms.Form
	{
		#region 私有变量
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Besides the standard grid members, the code below relies on Position, SelectedRowIndex
		/// and RefreshSelect from this grid type.
		/// </summary>
		private TZDataGridBase dataGrid1;
		private System.Windows.Forms.ComboBox comboBoxFSPC;
        private System.Windows.Forms.TextBox textBoxRZXH;
		private System.Windows.Forms.Button buttonSend;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelDFFS;
		/// <summary>
		/// These column style fields stay null until the constructor has run InitializeDataGrid,
		/// which creates and configures them.
		/// </summary>
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPDM;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnFPHM;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnKPRQ;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnJE;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnSE;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnXFSBH;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumn7;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnRZZT;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnLRSJ;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnSMPC;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnMW;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnSY;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Each form instance has its own InvoiceData, which both reads the batch list and loads
		/// the rows for the selected batch.
		/// </summary>
		private Manager.HY.InvoiceData invoiceData = new Manager.HY.InvoiceData();
		#endregion

		#region 构造函数~初始化代码
		/// <summary>
		/// The order matters: InitializeComponent creates dataGridTableStyle1 and dataGrid1,
		/// InitializeDataGrid then fills the style with columns, and only after that is the grid
		/// bound to data.
		/// </summary>
		public FormDRZSJCF()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// Calling this before InitializeComponent would fail with a NullReferenceException,
			// because dataGridTableStyle1 would not exist yet.
			InitializeDataGrid();

			// DataMember and the table style's MappingName must both name the "DKL" table, or the
			// grid ignores the column styles below; the style is named first, or Mono's grid adds a
			// column for every other field.
			this.dataGridTableStyle1.MappingName = "DKL";
			// The grid binds to the DataSetToSend instance of whichever account is current when
			// the form is built, and the Load and selection handlers fill that same DKL table
			// through account.
			this.dataGrid1.DataSource = account.DataSetToSend;
			this.dataGrid1.DataMember = "DKL";
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false, the call comes from the finalizer, so only the base class
			// cleans up.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region 数据表格的初始化

        private void InitializeDataGrid()
		{

			this.dataGridTextBoxColumn7 = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXGFSBH );
			this.dataGridTextBoxColumnXFSBH = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXXFSBH );
			this.dataGridTextBoxColumnFPDM = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXFPDM );
			this.dataGridTextBoxColumnFPHM = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXFPHM );
			this.dataGridTextBoxColumnJE = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXJE );
            this.dataGridTextBoxColumnSE = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXSE );
            this.dataGridTextBoxColumnKPRQ = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXKPRQ );
            this.dataGridTextBoxColumnMW = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXMW );
            this.dataGridTextBoxColumnRZZT = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXRZZTMC );
			this.dataGridTextBoxColumnLRSJ = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXLRSJ );
            this.dataGridTextBoxColumnSMPC = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXSMPC );
            this.dataGridTextBoxColumnSY = new DataGridFormattableTextBoxColumn( (int)Prisavex.Ralnevio.Manager.DJLX.LXSY );


            // Only the column styles in this array are shown, and the array order sets the
            // left-to-right order, so FPDM comes first and LRSJ last.
            this.dataGridTableStyle1.GridColumnStyles.AddRange(
				new System.Windows.Forms.DataGridColumnStyle[]{
                                                              this.dataGridTextBoxColumnFPDM,
                                                              this.dataGridTextBoxColumnFPHM,
                                                              this.dataGridTextBoxColumnXFSBH,
                                                              this.dataGridTextBoxColumnKPRQ,
                                                              this.dataGridTextBoxColumnJE, 
                                                              this.dataGridTextBoxColumnSE, 
                                                              this.dataGridTextBoxColumnMW,
                                                              this.dataGridTextBoxColumnSY,
                                                              this.dataGridTextBoxColumnSMPC,
                                                              this.dataGridTextBoxColumnLRSJ} );
			// 
			// dataGridTextBoxColumn7
			// 
			this.dataGridTextBoxColumn7.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn7.Format = "";
			this.dataGridTextBoxColumn7.FormatInfo = null;
			this.dataGridTextBoxColumn7.HeaderText = "购方识别号";
			this.dataGridTextBoxColumn7.MappingName = "GFSBH";
			this.dataGridTextBoxColumn7.ReadOnly = true;
			this.dataGridTextBoxColumn7.Width = 75;
			// 
			// dataGridTextBoxColumnXFSBH
			// 
			this.dataGridTextBoxColumnXFSBH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnXFSBH.Format = "";
			this.dataGridTextBoxColumnXFSBH.FormatInfo = null;
			this.dataGridTextBoxColumnXFSBH.HeaderText = "销方识别号";
			this.dataGridTextBoxColumnXFSBH.MappingName = "XFSBH";
			this.dataGridTextBoxColumnXFSBH.ReadOnly = true;
			this.dataGridTextBoxColumnXFSBH.Width = 75;
			// 
			// dataGridTextBoxColumnFPDM
			// 
			this.dataGridTextBoxColumnFPDM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPDM.Format = "";
			this.dataGridTextBoxColumnFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnFPDM.ReadOnly = true;
			this.dataGridTextBoxColumnFPDM.Width = 75;
			// 
			// dataGridTextBoxColumnFPHM
			// 
			this.dataGridTextBoxColumnFPHM.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnFPHM.Format = "";
			this.dataGridTextBoxColumnFPHM.FormatInfo = null;
			this.dataGridTextBoxColumnFPHM.HeaderText = "发票号码";
			this.dataGridTextBoxColumnFPHM.MappingName = "FPHM";
			this.dataGridTextBoxColumnFPHM.ReadOnly = true;
			this.dataGridTextBoxColumnFPHM.Width = 75;
			// 
			// dataGridTextBoxColumnJE
			// 
			this.dataGridTextBoxColumnJE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnJE.Format = "";
			this.dataGridTextBoxColumnJE.FormatInfo = null;
			this.dataGridTextBoxColumnJE.HeaderText = "金额";
			this.dataGridTextBoxColumnJE.MappingName = "JE";
			this.dataGridTextBoxColumnJE.ReadOnly = true;
			this.dataGridTextBoxColumnJE.Width = 75;
			// 
			// dataGridTextBoxColumnSE
			// 
        	this.dataGridTextBoxColumnSE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnSE.Format = "";
			this.dataGridTextBoxColumnSE.FormatInfo = null;
			this.dataGridTextBoxColumnSE.HeaderText = "税额";
			this.dataGridTextBoxColumnSE.MappingName = "SE";
			this.dataGridTextBoxColumnSE.ReadOnly = true;
			this.dataGridTextBoxColumnSE.Width = 75;
			// 
			// dataGridTextBoxColumnKPRQ
			// 
			this.dataGridTextBoxColumnKPRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			// With this pattern, date values appear as a four-digit year, two-digit month and
			// two-digit day separated by dashes; FormatInfo is null, so the current culture
			// applies.
			this.dataGridTextBoxColumnKPRQ.Format = "yyyy-MM-dd";
			this.dataGridTextBoxColumnKPRQ.FormatInfo = null;
			this.dataGridTextBoxColumnKPRQ.HeaderText = "开票日期";
			this.dataGridTextBoxColumnKPRQ.MappingName = "KPRQ";
			this.dataGridTextBoxColumnKPRQ.ReadOnly = true;
			this.dataGridTextBoxColumnKPRQ.Width = 75;

            // 
            // dataGridTextBoxColumnMW
            // 
            this.dataGridTextBoxColumnMW.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnMW.Format = "";
            this.dataGridTextBoxColumnMW.FormatInfo = null;
            this.dataGridTextBoxColumnMW.HeaderText = "密文";
            this.dataGridTextBoxColumnMW.MappingName = "MW";
            this.dataGridTextBoxColumnMW.ReadOnly = true;
            this.dataGridTextBoxColumnMW.Width = 75;
            // 
            // dataGridTextBoxColumnRZZT
            // 
            this.dataGridTextBoxColumnRZZT.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnRZZT.Format = "";
            this.dataGridTextBoxColumnRZZT.FormatInfo = null;
            this.dataGridTextBoxColumnRZZT.HeaderText = "认证状态";
            this.dataGridTextBoxColumnRZZT.MappingName = "RZZTMC";
            this.dataGridTextBoxColumnRZZT.ReadOnly = true;
            this.dataGridTextBoxColumnRZZT.Width = 75;
            // 
            // dataGridTextBoxColumnLRSJ
            // 
            this.dataGridTextBoxColumnLRSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnLRSJ.Format = "yyyy-MM-dd";
            this.dataGridTextBoxColumnLRSJ.FormatInfo = null;
            this.dataGridTextBoxColumnLRSJ.HeaderText = "录入时间";
            this.dataGridTextBoxColumnLRSJ.MappingName = "LRSJ";
            this.dataGridTextBoxColumnLRSJ.ReadOnly = true;
            this.dataGridTextBoxColumnLRSJ.Width = 75;
            // 
            // dataGridTextBoxColumnSMPC
            // 
            this.dataGridTextBoxColumnSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.dataGridTextBoxColumnSMPC.Format = "";
            this.dataGridTextBoxColumnSMPC.FormatInfo = null;
            this.dataGridTextBoxColumnSMPC.HeaderText = "扫描批次";
            this.dataGridTextBoxColumnSMPC.MappingName = "SMPC";
            this.dataGridTextBoxColumnSMPC.ReadOnly = true;
            // At 80 pixels this column is slightly wider than the standard 75.
            this.dataGridTextBoxColumnSMPC.Width = 80;
            // 
            // dataGridTextBoxColumnSY
            // 
            this.dataGridTextBoxColumnSY.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
            // No Format or FormatInfo is set, so this column keeps the column type's defaults; at
            // 120 pixels it is the widest column.
            this.dataGridTextBoxColumnSY.HeaderText = "索引码";
            this.dataGridTextBoxColumnSY.MappingName = "SY";
            this.dataGridTextBoxColumnSY.ReadOnly = true;
            this.dataGridTextBoxColumnSY.Width = 120;
        }

		#endregion

		#endregion

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxFSPC = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxRZXH = new System.Windows.Forms.TextBox();
            this.dataGrid1 = new TZDataGridBase();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.labelDFFS = new System.Windows.Forms.Label();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "发送批次";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxFSPC
            // 
            this.comboBoxFSPC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFSPC.Location = new System.Drawing.Point(64, 8);
            this.comboBoxFSPC.Name = "comboBoxFSPC";
            this.comboBoxFSPC.Size = new System.Drawing.Size(104, 20);
            this.comboBoxFSPC.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(184, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "认证序号";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxRZXH
            // 
            this.textBoxRZXH.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textBoxRZXH.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxRZXH.Location = new System.Drawing.Point(240, 11);
            this.textBoxRZXH.Name = "textBoxRZXH";
            this.textBoxRZXH.ReadOnly = true;
            this.textBoxRZXH.Size = new System.Drawing.Size(128, 14);
            this.textBoxRZXH.TabIndex = 3;
            this.textBoxRZXH.Text = "";
            // 
            // dataGrid1
            // 
            this.dataGrid1.BackgroundColor = System.Drawing.Color.White;
            this.dataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Position = -1;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.SelectedRowIndex = -1;
            this.dataGrid1.Size = new System.Drawing.Size(570, 295);
            this.dataGrid1.TabIndex = 4;
            this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
                                                                                                  this.dataGridTableStyle1});
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.dataGridTableStyle1.DataGrid = this.dataGrid1;
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "";
            this.dataGridTableStyle1.RowHeadersVisible = false;
            // 
            // labelDFFS
            // 
            this.labelDFFS.BackColor = System.Drawing.SystemColors.Control;
            this.labelDFFS.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelDFFS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelDFFS.Location = new System.Drawing.Point(0, 295);
            this.labelDFFS.Name = "labelDFFS";
            this.labelDFFS.Size = new System.Drawing.Size(570, 23);
            this.labelDFFS.TabIndex = 5;
            this.labelDFFS.Text = "待发份数";
            this.labelDFFS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonSend
            // 
            this.buttonSend.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSend.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonSend.Location = new System.Drawing.Point(392, 384);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.TabIndex = 6;
            this.buttonSend.Text = "发送(&S)";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.BackColor = System.Drawing.SystemColors.Control;
            this.buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonEdit.Location = new System.Drawing.Point(296, 384);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.TabIndex = 7;
            this.buttonEdit.Text = "修改(&E)";
            this.buttonEdit.Visible = false;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(488, 384);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "取消(&C)";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.dataGrid1);
            this.panel1.Controls.Add(this.labelDFFS);
            this.panel1.Location = new System.Drawing.Point(12, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(572, 320);
            this.panel1.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Black;
            this.label4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label4.Location = new System.Drawing.Point(0, 294);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(570, 1);
            this.label4.TabIndex = 6;
            this.label4.Text = "label4";
            // 
            // FormDRZSJCF
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(594, 418);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.textBoxRZXH);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxFSPC);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDRZSJCF";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "已发送待认证数据重发";
            this.Load += new System.EventHandler(this.FormDRZSJCF_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		#region 公共属性
		/// <summary>
		/// Each access goes back to the shared Manager instance, so there is no cached copy to get
		/// out of date.
		/// </summary>
		private Manager.Manager manager
		{
			get{return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();}
		}

		/// <summary>
		/// The current account is read again on every use, so each handler sees whichever account
		/// is current at that moment.
		/// </summary>
		private Manager.Account account
		{
			get{return manager.CurrentAccount;}
		}
		#endregion

        /// <summary>
        /// Maps each batch key shown in the combo box to the text shown in textBoxRZXH. It is
        /// filled in Load, and the selection handler must not run before that.
        /// </summary>
        private System.Collections.Hashtable fspcHashtable;

        #region 加载时的初始化
        private void FormDRZSJCF_Load(object sender, System.EventArgs e)
		{		
			//读取该纳税人待认证数据的发送批次并加载到发送批次下拉框中
			ArrayList arraylist= new ArrayList();
			comboBoxFSPC.Items.Clear();
			//读取待认证[锁定、已解密、已读取]后重发的发送批次列表
            fspcHashtable = invoiceData.GetDRZSJCFFSPCList(account.Dzbszhh,double.Parse(((Prisavex.Ralnevio.Data.Net.FJCSCXXY)manager.FJCSHashtable[account.SWJGDM]).CFJG.Trim()));
			foreach (System.Collections.DictionaryEntry item in fspcHashtable)
				arraylist.Add(item.Key);
			// The keys are sorted ascending and then added from last to first, so the largest key
			// is listed first. For example, keys B2, B1 and B3 sort to B1, B2, B3 and appear as
			// B3, B2, B1, with B3 selected.
			arraylist.Sort();
			for (int i = arraylist.Count; i >0; i--)
				this.comboBoxFSPC.Items.Add(arraylist[i-1]);
			if(comboBoxFSPC.Items.Count>0)
				comboBoxFSPC.SelectedIndex = 0;
			// The handler is attached only after SelectedIndex has been set, so that assignment
			// does not fire it before the list is complete.
			comboBoxFSPC.SelectedIndexChanged += new EventHandler(comboBoxFSPC_SelectedIndexChanged);
			// Calling the handler once directly fills the grid and label for the first batch. With
			// no batches, it takes the empty branch, which clears the table and disables Send.
			comboBoxFSPC_SelectedIndexChanged(sender, e);
		}

		public string FSPC
		{
			// Returns the combo box text, which is the key of the selected batch, or empty when no
			// batches were found; the caller reads it after ShowDialog returns OK.
			get{return comboBoxFSPC.Text;}
		}

		private void comboBoxFSPC_SelectedIndexChanged(object sender, EventArgs e)
		{
			string fspc = comboBoxFSPC.Text;

			decimal JEsum = 0;
			decimal SEsum = 0;

			// The text is empty only when the list has no items, because the DropDownList style
			// prevents typing.
			if (fspc == null || fspc == string.Empty)
			{
				// Clearing the shared table stops rows from an earlier batch from staying on
				// screen.
				account.DataSetToSend.DataTableDKL.Clear();
				this.buttonSend.Enabled = false;
				buttonEdit.Enabled = false;
				this.textBoxRZXH.Text = string.Empty;
			}
			else
			{
				this.buttonSend.Enabled = true;
				buttonEdit.Enabled = true;
				// If no entry matches, or the stored value is not a string, as gives null and the
				// text box ends up empty.
				this.textBoxRZXH.Text = fspcHashtable[fspc] as string;
				//以发送批次显示发票
				invoiceData.LoadDRZSJCFDKL(account.Dzbszhh,account.DataSetToSend,fspc);
				// The grid is refreshed after the table is reloaded, so Position reflects the new
				// rows before the Edit check below.
				dataGrid1.RefreshSelect();

				//监控金额和税额
				object JE = account.DataSetToSend.DataTableDKL.Compute("SUM(JE)", "");
				object SE = account.DataSetToSend.DataTableDKL.Compute("SUM(SE)", "");
				JEsum = JE == System.DBNull.Value ? 0 : (decimal)JE;
				SEsum = SE == System.DBNull.Value ? 0 : (decimal)SE;
				// These two lines override the earlier true settings: Edit needs a current row
				// (Position is -1 when the grid is empty), and Send needs at least one row.
				buttonEdit.Enabled = dataGrid1.Position >= 0;
				buttonSend.Enabled = account.DataSetToSend.DataTableDKL.Rows.Count > 0;
			}

			// Both branches reach this line. After the empty branch the count is 0, and the totals
			// use the "n" format, with group separators and two decimals, such as 1,234.50.
			this.labelDFFS.Text = "待发份数：" + account.DataSetToSend.DataTableDKL.Rows.Count.ToString()
				+ "             金额合计：" + JEsum.ToString("n")
				+ "             税额合计：" + SEsum.ToString("n");		
		}

        #endregion

        private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			// Indexing BindingContext with the grid's own DataSource and DataMember pair returns
			// the same manager the grid uses, so Current is the row selected in the grid.
			System.Windows.Forms.BindingManagerBase bm = this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];

			DataRow dr = ((DataRowView)bm.Current).Row;

			FormFpxg dialog = new FormFpxg();
			// The dialog receives the binding manager rather than a single row, so it works with
			// the manager's current position.
			dialog.BM = bm;
			dialog.ShowDialog(this);
		}

		/// <summary>
		/// Only Yes sets DialogResult.OK, which closes the modal form. No leaves the form open for
		/// another batch, and buttonCancel closes it with DialogResult.Cancel.
		/// </summary>
		private void buttonSend_Click(object sender, System.EventArgs e)
		{
			//按[是]发送      按[否]放弃
			if(System.Windows.Forms.MessageBox.Show(this,"本批数据已发过，确实要重发吗？按[是]发送，按[否]放弃。",System.Windows.Forms.Application.ProductName,MessageBoxButtons.YesNo, MessageBoxIcon.Question)	== DialogResult.Yes)
				this.DialogResult = DialogResult.OK;
		}

    }
}
