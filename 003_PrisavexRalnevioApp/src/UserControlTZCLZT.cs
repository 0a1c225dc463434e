/*
 * A Windows Forms user control that shows a read-only grid of rows for one month, picked in
 * comboBoxFSYF, and one batch, picked in comboBoxFSPC. The constructor builds the column styles,
 * fills the month list and binds the grid to a DataSet that holds a DataTableCLZT. RefreshData
 * rebuilds the batch list through InvoiceData.GetRZSFFSPCByMonth when manager.TZCLZTDataValid is
 * false. It then calls RefreshCLZTList, which reloads the rows and writes a status text into each
 * one. Changing the month clears that flag and rebuilds both lists, while changing the batch only
 * reloads rows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.WinControls;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// Summary description for UserControlTZCLZT.
	/// </summary>
	public class UserControlTZCLZT : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonRefresh;
		private TZDataGridBase dataGridCLZT;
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
		private DataTableCLZT dataTableCLZT;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlTZCLZT()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, because it adds column styles to
			// dataGridTableStyleCLZT, which that call creates.
			InitializeCLZTDataGrid();
			// Adds three entries: index 0 is the server's current month and 1 and 2 are the two
			// months before it. All use the "y" year-month pattern, which the fsyf property later
			// parses back with DateTime.Parse.
			for(int i=0; i<3;i++)
				this.comboBoxFSYF.Items.Add(manager.ServerDate.AddMonths(-i).ToString("y"));
			// This is set before the SelectedIndexChanged handlers are attached further down, so
			// construction does not trigger a data load.
			this.comboBoxFSYF.SelectedIndex=0;

			this.dataSet = new System.Data.DataSet();
			this.dataTableCLZT=new DataTableCLZT();
			this.dataSet.Tables.Add(dataTableCLZT);

			// The grid binds through DataMember "CLZT", so the table added above must carry that
			// name.
			this.dataGridCLZT.DataSource=this.dataSet;
			this.dataGridCLZT.DataMember = "CLZT";

			// The designer left MappingName empty, and the style only applies once it matches the
			// bound DataMember "CLZT".
			this.dataGridTableStyleCLZT.MappingName="CLZT";

			this.comboBoxFSYF.SelectedIndexChanged  +=new System.EventHandler(this.comboBoxFSYF_SelectedIndexChanged);
			this.comboBoxFSPC.SelectedIndexChanged += new System.EventHandler(this.comboBoxFSPC_SelectedIndexChanged);
			this.SizeChanged+=new EventHandler(this.UserControlTZCLZT_SizeChanged);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.comboBoxFSPC = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxFSYF = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.dataGridCLZT = new TZDataGridBase();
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
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
		#endregion

		/// <summary>
		/// Builds the column objects and hooks cell formatting on the styles it adds. The order of
		/// the array passed to AddRange is the left-to-right display order. The CLZT column goes
		/// last so that the SizeChanged handler can give it the leftover width.
		/// </summary>
		private void InitializeCLZTDataGrid()
		{
			this.dataGridTextBoxColumn59 = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(0);
			this.dataGridTextBoxColumnCLZTFSPC  = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(1);
			this.dataGridTextBoxColumnCLZTFSSJ  = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(2);
			this.dataGridTextBoxColumnCLZTCLZT  = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(3);
			this.dataGridTextBoxColumnCLZTZTCSSJ  = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(4);
			this.dataGridTextBoxColumnCLZTFS = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(5);
			this.dataGridTextBoxColumnCLZTJE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(6);
			this.dataGridTextBoxColumnCLZTSE = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(7);
			this.dataGridTextBoxColumnCLZTFSRQ = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(8);
			this.dataGridTextBoxColumnRZXH = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn(9);
			this.dataGridTableStyleCLZT.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[8]{
																													  this.dataGridTextBoxColumnCLZTFSRQ,
																													  this.dataGridTextBoxColumnCLZTFSPC,
																													  this.dataGridTextBoxColumnRZXH,
																													  this.dataGridTextBoxColumnCLZTFSSJ,
																													  this.dataGridTextBoxColumnCLZTFS,
																													  this.dataGridTextBoxColumnCLZTJE,
																													  this.dataGridTextBoxColumnCLZTSE,
																													  this.dataGridTextBoxColumnCLZTCLZT});
		
			// 
			// dataGridTextBoxColumnCLZTFSRQ
			// 
			this.dataGridTextBoxColumnCLZTFSRQ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTFSRQ.Format = "yyyy年M月dd日";
			this.dataGridTextBoxColumnCLZTFSRQ.FormatInfo = null;
			this.dataGridTextBoxColumnCLZTFSRQ.HeaderText = "发送日期";
			this.dataGridTextBoxColumnCLZTFSRQ.MappingName = "FS_RQ";
			this.dataGridTextBoxColumnCLZTFSRQ.ReadOnly = true;
			this.dataGridTextBoxColumnCLZTFSRQ.Width = 90;
			// 
			// dataGridTextBoxColumn59
			// 
			this.dataGridTextBoxColumn59.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumn59.Format = "";
			this.dataGridTextBoxColumn59.FormatInfo = null;
			this.dataGridTextBoxColumn59.HeaderText = "序号";
			this.dataGridTextBoxColumn59.MappingName = "XH";
			this.dataGridTextBoxColumn59.ReadOnly = true;
			this.dataGridTextBoxColumn59.Width = 30;
			// 
			// dataGridTextBoxColumnCLZTFSPC
			// 
			this.dataGridTextBoxColumnCLZTFSPC.Alignment =System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTFSPC.Format = "";
			this.dataGridTextBoxColumnCLZTFSPC.FormatInfo = null;
			this.dataGridTextBoxColumnCLZTFSPC.HeaderText = "发送批次";
			this.dataGridTextBoxColumnCLZTFSPC.MappingName = "FSPC";
			this.dataGridTextBoxColumnCLZTFSPC.ReadOnly = true;
			this.dataGridTextBoxColumnCLZTFSPC.Width = 75;
			// 
			// dataGridTextBoxColumnCLZTFSSJ
			// 
			this.dataGridTextBoxColumnCLZTFSSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTFSSJ.Format = "";
			this.dataGridTextBoxColumnCLZTFSSJ.FormatInfo = null;
			this.dataGridTextBoxColumnCLZTFSSJ.HeaderText = "发送时间";
			this.dataGridTextBoxColumnCLZTFSSJ.MappingName = "FS_SJ";
			this.dataGridTextBoxColumnCLZTFSSJ.ReadOnly = true;
			this.dataGridTextBoxColumnCLZTFSSJ.Width = 150;
			// 
			// dataGridTextBoxColumnCLZTFS
			// 
			this.dataGridTextBoxColumnCLZTFS.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTFS.HeaderText = "份数";
			this.dataGridTextBoxColumnCLZTFS.MappingName = "FS_FS";
			this.dataGridTextBoxColumnCLZTFS.Width = 40;
			// 
			// dataGridTextBoxColumnCLZTJE
			// 
			this.dataGridTextBoxColumnCLZTJE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTJE.HeaderText = "金额";
			this.dataGridTextBoxColumnCLZTJE.MappingName = "FS_JEHJ";
			this.dataGridTextBoxColumnCLZTJE.Width = 100;
			// 
			// dataGridTextBoxColumnCLZTSE
			// 
			this.dataGridTextBoxColumnCLZTSE.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTSE.HeaderText = "税额";
			this.dataGridTextBoxColumnCLZTSE.MappingName = "FS_SEHJ";
			this.dataGridTextBoxColumnCLZTSE.Width = 100;
			// 
			// dataGridTextBoxColumnCLZTCLZT
			// 
			this.dataGridTextBoxColumnCLZTCLZT.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTCLZT.Format = "";
			this.dataGridTextBoxColumnCLZTCLZT.FormatInfo = null;
			this.dataGridTextBoxColumnCLZTCLZT.HeaderText = "处理状态";
			this.dataGridTextBoxColumnCLZTCLZT.MappingName = "CLZT";
			this.dataGridTextBoxColumnCLZTCLZT.ReadOnly = true;
			this.dataGridTextBoxColumnCLZTCLZT.Width = 300;
			// 
			// dataGridTextBoxColumnRZXH
			// 
			this.dataGridTextBoxColumnRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnRZXH.Format="";
			this.dataGridTextBoxColumnRZXH.FormatInfo=null;
			this.dataGridTextBoxColumnRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnRZXH.MappingName = "RZXH";
			// An empty NullText makes a null RZXH show as a blank cell instead of the grid's
			// default null text.
			this.dataGridTextBoxColumnRZXH.NullText = "";
			this.dataGridTextBoxColumnRZXH.Width = 100;
			// 
			// dataGridTextBoxColumnCLZTZTCSSJ
			// 
			this.dataGridTextBoxColumnCLZTZTCSSJ.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.dataGridTextBoxColumnCLZTZTCSSJ.Format = "F";
			this.dataGridTextBoxColumnCLZTZTCSSJ.FormatInfo = null;
			this.dataGridTextBoxColumnCLZTZTCSSJ.HeaderText = "状态产生时间";
			this.dataGridTextBoxColumnCLZTZTCSSJ.MappingName = "ZTCSSJ";
			this.dataGridTextBoxColumnCLZTZTCSSJ.ReadOnly = true;
			this.dataGridTextBoxColumnCLZTZTCSSJ.Width = 225;
			
			// Hooks SetCellFormat on every style in the collection. The cast requires each one to
			// be a DataGridFormattableTextBoxColumn.
			for(int i=0; i<this.dataGridTableStyleCLZT.GridColumnStyles.Count; i++)
				((DataGridFormattableTextBoxColumn)dataGridTableStyleCLZT.GridColumnStyles[i]).	
					SetCellFormat+=new Prisavex.Ralnevio.WinControls.FormatCellEventHandler(this.UserControlTZCLZT_SetCellFormat);
		}

		/// <summary>
		/// Fetched through GetManagerInstance on every access rather than cached in a field.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager manager
		{	get{	return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance(); } }

		/// <summary>
		/// Depends on the combo text written with the "y" pattern parsing back under the same
		/// culture.
		/// </summary>
		private DateTime fsyf
		{	get{	return DateTime.Parse(this.comboBoxFSYF.Text);	} }
		/// <summary>
		/// The SYPC entry maps to string.Empty. Any other entry is passed through as the batch
		/// text.
		/// </summary>
		private string fspc
		{	get{	return this.comboBoxFSPC.Text != SYPC ? this.comboBoxFSPC.Text	:	string.Empty; } }

		/// <summary>
		/// One InvoiceData instance is shared by RefreshData and RefreshCLZTList.
		/// </summary>
		private InvoiceData invoiceData = new InvoiceData();
		/// <summary>
		/// Does nothing while manager.TZCLZTDataValid is true. Because it sets the flag at the end,
		/// repeated calls stay no-ops until something clears it, such as a month change.
		/// </summary>
		public void RefreshData()
		{
			if(!manager.TZCLZTDataValid)
			{
				// The handler is detached so that Items.Clear and SelectedIndex=0 do not each
				// reload the grid while the list is rebuilt. It is reattached below, and the load
				// is run once explicitly.
				this.comboBoxFSPC.SelectedIndexChanged -= new EventHandler(this.comboBoxFSPC_SelectedIndexChanged);
				this.comboBoxFSPC.Items.Clear();
				// SYPC goes in first, so index 0 always selects the whole month.
				this.comboBoxFSPC.Items.Add(SYPC);
				// Every element of the returned list must be a string, or the foreach cast throws.
				ArrayList list = invoiceData.GetRZSFFSPCByMonth(manager.CurrentAccount.Dzbszhh, fsyf);
				foreach(string fspc in list)
					this.comboBoxFSPC.Items.Add(fspc);
				comboBoxFSPC.SelectedIndex=0;
				this.comboBoxFSPC.SelectedIndexChanged += new EventHandler(this.comboBoxFSPC_SelectedIndexChanged);
				// The null arguments are fine here, because the handler ignores both.
				this.comboBoxFSPC_SelectedIndexChanged(null,null);
				manager.TZCLZTDataValid=true;
			}
		}
		private const string SYPC="该月所有";

		/// <summary>
		/// Empties the table first, then has LoadCLZTData fill the shared dataSet. The loop that
		/// follows relies on the loaded rows landing in dataTableCLZT.
		/// </summary>
		private void RefreshCLZTList()
		{
			dataTableCLZT.Clear();

			invoiceData.LoadCLZTData( manager.CurrentAccount.Dzbszhh, dataSet, this.fsyf, this.fspc);
			foreach(DataRow dr in dataTableCLZT.Rows)
			{
				// Every row gets the same ZTCSSJ value, the server time at the moment of the
				// refresh.
				dr["ZTCSSJ"]=manager.ServerTime;
				// Unboxing expects FS_SJ to hold a DateTime. A DBNull value would make this cast
				// throw InvalidCastException.
				DateTime fssj = (DateTime)dr["FS_SJ"];
				string hzhm = dr["HZHM"] as string;
				string strShow = string.Empty;
				// With no HZHM, the largest threshold is tested first. A row sent 40 minutes ago
				// gets the first text, 12 minutes the second, 7 minutes the third and 3 minutes
				// the last. Exactly 5 minutes also gives the last, because the comparison is
				// strict. The final else pairs with this outer HZHM test and uses the name that
				// GetHZLXMC returns for HZ_LX.
				if(hzhm==null || hzhm ==string.Empty)
					if(fssj.AddMinutes(30) < manager.ServerTime) strShow="税务机关处理中，请耐心等待…";
					else if(fssj.AddMinutes(10) < manager.ServerTime) strShow="税务机关处理中…";
					else if(fssj.AddMinutes(5) < manager.ServerTime) strShow="已发送到税务机关";
					else strShow="已发送到网站";
				else
					strShow="已收到" + manager.DataSetManager.DataTableRZFS.GetHZLXMC(dr["HZ_LX"] as string);
				dr["CLZT"]=strShow;
			}
		}

		/// <summary>
		/// Reloads only the rows. The batch list is kept.
		/// </summary>
		private void comboBoxFSPC_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.RefreshCLZTList();
		}

		/// <summary>
		/// Clearing the flag is what lets RefreshData rebuild the batch list for the new month
		/// instead of returning early.
		/// </summary>
		private void comboBoxFSYF_SelectedIndexChanged(object sender, EventArgs e)
		{
			manager.TZCLZTDataValid=false;
			this.RefreshData();
		}

		/// <summary>
		/// Resets the fixed column widths and gives the CLZT column whatever width the grid has
		/// left. For example, a width of 800 minus 90+85+100+100+100+40+100 leaves 185, so CLZT
		/// gets 185. A width of 700 would leave 85, which is raised to 180.
		/// </summary>
		private void UserControlTZCLZT_SizeChanged(object sender, EventArgs e)
		{
			dataGridTextBoxColumnCLZTFSRQ.Width=90;
			dataGridTextBoxColumnCLZTFS.Width=40;
			dataGridTextBoxColumnCLZTJE.Width=100;
			dataGridTextBoxColumnCLZTSE.Width=100;
			dataGridTextBoxColumnCLZTFSPC.Width=85;
			dataGridTextBoxColumnCLZTFSSJ.Width=100;
			dataGridTextBoxColumnCLZTZTCSSJ.Width=140;

			int xx = this.dataGridCLZT.Width
				-dataGridTextBoxColumnCLZTFSRQ.Width
				-dataGridTextBoxColumnCLZTFSPC.Width
				-dataGridTextBoxColumnCLZTFSSJ.Width
				-dataGridTextBoxColumnCLZTJE.Width
				-dataGridTextBoxColumnCLZTSE.Width
				-dataGridTextBoxColumnCLZTFS.Width
				-dataGridTextBoxColumnRZXH.Width;
			if(xx<180) xx=180;
			dataGridTextBoxColumnCLZTCLZT.Width=xx;
		}

		/// <summary>
		/// Only shows a message; the row is not changed.
		/// </summary>
		public void EditFP()
		{
			MessageBox.Show(this, "不能修改该数据！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return;
		}
		/// <summary>
		/// Only shows a message; no row is removed.
		/// </summary>
		public void DeleteFP()
		{
			MessageBox.Show(this, "不能删除该数据！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return;
		}

		/// <summary>
		/// Makes a cell bold when its batch's row has HZ_LX equal to "1". It reads column 1, which
		/// is FSPC in the display order built above. Single quotes are doubled for the
		/// DataTable.Select filter, so a'b becomes FSPC='a''b'. Only the first matching row
		/// decides, so every row sharing a batch value is formatted the same.
		/// </summary>
		private void UserControlTZCLZT_SetCellFormat(object sender, DataGridFormatCellEventArgs e)
		{
			// Skips formatting when the grid's Count is zero or the row index is negative, before
			// any cell is read.
			if(this.dataGridCLZT.Count==0 || e.Row<0)
				return;

			string fspc=this.dataGridCLZT[e.Row,1] as string;
			string filterFSPC = "FSPC='" + (fspc ?? string.Empty).Replace("'", "''") + "'";
			DataRow[] drs=this.dataTableCLZT.Select(filterFSPC);
			if(drs.Length==0)
				return;

			DataRow dr=drs[0];
			string hzlx=dr["HZ_LX"] as string;
			if(hzlx=="1")
				e.TextFont = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold);
		}

	}
}
