/*
 * A WinForms user control that shows invoice rows for which no receipt has come back, in a
 * read-only grid with a four-panel status bar showing the current row, row count, amount total and
 * tax total. The constructor builds the designer parts, then the column styles, then binds the
 * grid to a DataSet whose one table is filled by Manager.InvoiceData. RefreshData reloads only
 * while the shared manager's TZWSHZDataValid flag is false, and sets it true afterwards, so code
 * elsewhere must clear that flag to force a reload. DeleteFP refuses rows sent within 31 days of
 * the server date. After the user confirms, it deletes the row through InvoiceData and from the
 * table, then recomputes the status bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// 用户控件
	/// </summary>
	public class UserControlTZWSHZ : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnSMPC;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnXH;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumn13;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnFPDM;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumn15;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumn16;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumn17;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnWSHZSY;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumn18;
		private Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn dataGridTextBoxColumn19;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumn22;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnRZXH;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnWSHZFSPC;
		private Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn dataGridTextBoxColumnCZY;
		private System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		private System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
		private System.Windows.Forms.StatusBar statusBar;
		private TZDataGridBase dataGridWSHZ;				// 显示未收到回执数据

		/// <summary>
		/// One instance per control, used both to fill dataSet and to delete rows in DeleteFP.
		/// </summary>
		private Manager.InvoiceData invoiceData =  new Manager.InvoiceData();
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent; its only table is
		/// dataTableDKL, which RefreshData fills and RefreshStatusBar sums.
		/// </summary>
		private System.Data.DataSet dataSet;
		private Manager.DataTableDKL dataTableDKL;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyleWSHZ;
		
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region 数据访问
		/// <summary>
		/// Looked up on every access instead of being cached, so each call sees the shared
		/// instance's current account, server date, version type and validity flag.
		/// </summary>
		private Manager.Manager manager
		{
			get
			{
				return Manager.Manager.GetManagerInstance ();
			}
		}

		/// <summary>
		/// 刷新数据
		/// </summary>
		public void RefreshData ()
		{
			// The flag is shared through the manager, so while it stays true repeated calls cost
			// nothing and leave the grid as it is.
			if (!manager.TZWSHZDataValid)
			{
				// The load has to come before RefreshSelect and RefreshStatusBar, because both
				// read what the table now holds.
				invoiceData.LoadWSHZData (manager.CurrentAccount.Dzbszhh, dataSet);
				dataGridWSHZ.RefreshSelect ();
				RefreshStatusBar ();
				
				// Set only after the load and redraw finish, so if LoadWSHZData throws the flag
				// stays false and the next call tries again.
				manager.TZWSHZDataValid	= true;
			}
		}
		#endregion

		#region 初始化和清理

		/// <summary>
		/// 底视图构造函数
		/// </summary>
		public UserControlTZWSHZ()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
			// Has to run after InitializeComponent, because it adds columns to
			// dataGridTableStyleWSHZ, which that method creates. It also reads
			// manager.VersionType, so the manager must be reachable when the control is
			// constructed.
			InitializeWSHZDataGrid();	// 初始化底视图
			// 创建Dataset
			dataSet =  new DataSet();
			dataTableDKL =  new Manager.DataTableDKL();
			// The "DKL" DataMember and MappingName below must equal this table's name; otherwise
			// the grid cannot bind to it or apply the column styles.
			dataSet.Tables.Add(this.dataTableDKL);
			// 建立dataSet与底视图的绑定
			dataGridWSHZ.DataSource = dataSet;
			dataGridWSHZ.DataMember = "DKL";
			//设置tablestyle的名称与dataset的名称一致
			dataGridTableStyleWSHZ.MappingName = "DKL";
			// A delete request from the grid goes through the same checks as DeleteFP. A selection
			// change updates only the position panel.
			dataGridWSHZ.OnDeleteRow += new EventHandler (dataGridWSHZ_OnDeleteRow);
			dataGridWSHZ.OnSelectRowChanged += new EventHandler (dataGridWSHZ_OnSelectRowChanged);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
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
		#endregion

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridWSHZ = new TZDataGridBase();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
			this.dataGridTableStyleWSHZ = new System.Windows.Forms.DataGridTableStyle();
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
			this.dataGridWSHZ.CaptionFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dataGridWSHZ.CaptionVisible = false;
			this.dataGridWSHZ.DataMember = "";
			this.dataGridWSHZ.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridWSHZ.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.dataGridWSHZ.HeaderFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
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
			// dataGridTableStyleWSHZ
			// 
			this.dataGridTableStyleWSHZ.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyleWSHZ.DataGrid = this.dataGridWSHZ;
			this.dataGridTableStyleWSHZ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyleWSHZ.MappingName = "TableWSHZ";
			this.dataGridTableStyleWSHZ.RowHeadersVisible = false;
			this.dataGridTableStyleWSHZ.RowHeaderWidth = 20;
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
		#endregion

		#region 跳转表和回调函数成员
		/// <summary>
		/// 初始化底层网格表的行和列属性
		/// </summary>
		private void InitializeWSHZDataGrid ()
		{
			// The column objects are created here, outside the designer method, so the set of
			// columns can depend on the version type.
			this.dataGridTextBoxColumnXH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnRZXH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnWSHZFSPC = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnSMPC = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn13 = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnFPDM = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn15 = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn16 = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn17 = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnWSHZSY = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumn18 = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn (17);
			this.dataGridTextBoxColumn19 = new Prisavex.Ralnevio.WinControls.DataGridFormattableTextBoxColumn (18);
			this.dataGridTextBoxColumn22 = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.dataGridTextBoxColumnCZY = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			
			// The two branches differ only in the operator column CZY, which comes right after the
			// entry date: 14 columns here, 13 in the else branch. The order of each array is the
			// order of columns on screen.
			if (manager.VersionType==Manager.VersionType.家供电)
			{
				//应该根据所用的Dkl版本显示不同的Style列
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
																														 this.dataGridTextBoxColumnWSHZSY});
			}
			else
			{
				// Same order as above without the operator column; a new column has to be added to
				// both arrays.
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
																														 this.dataGridTextBoxColumnWSHZSY});
			}
			// 
			// dataGridTextBoxColumnSMPC
			// 
			this.dataGridTextBoxColumnSMPC.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			// Properties are set after AddRange on the same objects that were added, so these
			// settings still apply to the displayed columns.
			this.dataGridTextBoxColumnSMPC.Format = "";
			this.dataGridTextBoxColumnSMPC.FormatInfo = null;
			this.dataGridTextBoxColumnSMPC.HeaderText = "扫描批次";
			this.dataGridTextBoxColumnSMPC.MappingName = "SMPC";
			this.dataGridTextBoxColumnSMPC.NullText = "";
			this.dataGridTextBoxColumnSMPC.Width = 80;
			// 
			// dataGridTextBoxColumnXH
			// 
			this.dataGridTextBoxColumnXH.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnXH.NullText = "";
			// The sequence-number column reads field "FLD1", not a field named after its header.
			this.dataGridTextBoxColumnXH.MappingName = "FLD1";
			this.dataGridTextBoxColumnXH.HeaderText = "序号";
			this.dataGridTextBoxColumnXH.Width = 65;
			// 
			// dataGridTextBoxColumn13
			// 
			this.dataGridTextBoxColumn13.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			// Shows the entry date as four-digit year, zero-padded month and zero-padded day,
			// joined by hyphens.
			this.dataGridTextBoxColumn13.Format = "yyyy-MM-dd";
			this.dataGridTextBoxColumn13.FormatInfo = null;
			this.dataGridTextBoxColumn13.HeaderText = "录入日期";
			this.dataGridTextBoxColumn13.MappingName = "LRSJ";
			this.dataGridTextBoxColumn13.NullText = "";
			this.dataGridTextBoxColumn13.Width = 75;
			// 
			// dataGridTextBoxColumnCZY
			// 
			this.dataGridTextBoxColumnCZY.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnCZY.HeaderText = "操作员";
			this.dataGridTextBoxColumnCZY.MappingName = "CZYXM";
			this.dataGridTextBoxColumnCZY.Width = 75;
			this.dataGridTextBoxColumnCZY.NullText = "";
			// 
			// dataGridTextBoxColumnFPDM
			// 
			this.dataGridTextBoxColumnFPDM.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnFPDM.Format = "";
			this.dataGridTextBoxColumnFPDM.FormatInfo = null;
			this.dataGridTextBoxColumnFPDM.HeaderText = "发票代码";
			this.dataGridTextBoxColumnFPDM.MappingName = "FPDM";
			this.dataGridTextBoxColumnFPDM.NullText = "";
			this.dataGridTextBoxColumnFPDM.Width = 75;
			// 
			// dataGridTextBoxColumn15
			// 
			this.dataGridTextBoxColumn15.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn15.Format = "";
			this.dataGridTextBoxColumn15.FormatInfo = null;
			this.dataGridTextBoxColumn15.HeaderText = "发票号码";
			this.dataGridTextBoxColumn15.MappingName = "FPHM";
			this.dataGridTextBoxColumn15.NullText = "";
			this.dataGridTextBoxColumn15.Width = 75;
			// 
			// dataGridTextBoxColumn16
			// 
			this.dataGridTextBoxColumn16.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn16.Format = "";
			this.dataGridTextBoxColumn16.FormatInfo = null;
			this.dataGridTextBoxColumn16.HeaderText = "销方识别号";
			this.dataGridTextBoxColumn16.MappingName = "XFSBH";
			this.dataGridTextBoxColumn16.NullText = "";
			this.dataGridTextBoxColumn16.Width = 80;
			// 
			// dataGridTextBoxColumn17
			// 
			this.dataGridTextBoxColumn17.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			// Unlike the entry-date column, this pattern leaves the month unpadded but pads the
			// day.
			this.dataGridTextBoxColumn17.Format = "yyyy年M月dd日";
			this.dataGridTextBoxColumn17.FormatInfo = null;
			this.dataGridTextBoxColumn17.HeaderText = "开票日期";
			this.dataGridTextBoxColumn17.MappingName = "KPRQ";
			this.dataGridTextBoxColumn17.NullText = "";
			this.dataGridTextBoxColumn17.Width = 92;
			// 
			// dataGridTextBoxColumn18
			// 
			this.dataGridTextBoxColumn18.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumn18.Format = "##0.#0";
			this.dataGridTextBoxColumn18.FormatInfo = null;
			this.dataGridTextBoxColumn18.HeaderText = "金额";
			// RefreshStatusBar sums the JE and SE fields by name, so renaming these mapping names
			// means changing its SUM expressions as well.
			this.dataGridTextBoxColumn18.MappingName = "JE";
			this.dataGridTextBoxColumn18.NullText = "";
			this.dataGridTextBoxColumn18.Width = 75;
			// 
			// dataGridTextBoxColumn19
			// 
			this.dataGridTextBoxColumn19.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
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
			this.dataGridTextBoxColumnRZXH.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnRZXH.HeaderText = "认证序号";
			this.dataGridTextBoxColumnRZXH.MappingName = "RZXH";
			this.dataGridTextBoxColumnRZXH.Width = 90;
			this.dataGridTextBoxColumnRZXH.NullText = "";
			// 
			//发送批次
			//
			this.dataGridTextBoxColumnWSHZFSPC.HeaderText="发送批次";
			this.dataGridTextBoxColumnWSHZFSPC.Alignment=HorizontalAlignment.Right;
			this.dataGridTextBoxColumnWSHZFSPC.Width=90;
			this.dataGridTextBoxColumnWSHZFSPC.MappingName="FSPC";
			// 
			// dataGridTextBoxColumnWSHZSY
			// 
			this.dataGridTextBoxColumnWSHZSY.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.dataGridTextBoxColumnWSHZSY.HeaderText = "索引码";
			this.dataGridTextBoxColumnWSHZSY.MappingName = "SY";
			this.dataGridTextBoxColumnWSHZSY.Width = 100;
		}

		/// <summary>
		/// 用户修改发票事件
		/// </summary>
		public void EditFP ()
		{
			// Editing is always refused for every row in this view; the method makes no data
			// access.
			MessageBox.Show (this, "不能修改尚未收到回执的发票！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// 用户删除发票事件
		/// </summary>
		public void DeleteFP ()
		{
			// An empty grid or a Position of -1 means there is no current row to act on.
			if (dataGridWSHZ.Count == 0 || dataGridWSHZ.Position < 0)
			{
				MessageBox.Show (this, "未选定行！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// Uses the same data source and member as the grid, so Current is the row the grid
			// shows as selected.
			BindingManagerBase bindingManager = dataGridWSHZ.BindingContext [dataGridWSHZ.DataSource, dataGridWSHZ.DataMember];
			DataRowView dataRowView = (DataRowView)bindingManager.Current;
			// An "as string" cast gives null when the field holds DBNull. The direct DateTime cast
			// on FSSJ below throws InvalidCastException in that case.
			string zhh = dataRowView ["ZHH"] as string;
			string fpdm = dataRowView ["FPDM"] as string;
			string fphm = dataRowView ["FPHM"] as string;
			DateTime fssj = (DateTime)dataRowView ["FSSJ"];
			// A row sent 10 days before the server date gives fssj+31 that is 21 days later than
			// that date, so deletion is blocked. A row sent 40 days before passes. At exactly 31
			// days the two are equal, so it also passes.
			if (fssj.AddDays (31) > manager.ServerDate)
			{
				MessageBox.Show (this, "不能删除发送日期在31天以内的未收到回执发票！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			if (MessageBox.Show (this, "是否删除该发票！", Application.ProductName, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Deleting a row moves the binding position, so the index is restored afterwards
				// and the selection stays at the same place in the list.
				int old = dataGridWSHZ.Position;
				// The row is removed from the stored data first. If this call throws, the
				// in-memory row is left untouched and stays visible.
				invoiceData.DeleteDKLRow (zhh, fpdm, fphm);
				// The row is marked Deleted. DataTable.Compute counts only current rows, so the
				// totals in RefreshStatusBar leave it out.
				dataRowView.Row.Delete();
				dataGridWSHZ.Position = old;
				
				RefreshStatusBar ();
			}
		}

		private void dataGridWSHZ_OnDeleteRow(object sender, EventArgs e)
		{
			DeleteFP ();
		}

		private void dataGridWSHZ_OnSelectRowChanged(object sender, EventArgs e)
		{
			// A selection change alters neither the row count nor the totals, so only the position
			// panel is updated.
			this.Position = dataGridWSHZ.Position;
		}

#region 状态栏处理
		/// <summary>
		/// 刷新状态栏的行数、金额合计和税额合计
		/// </summary>
		private void RefreshStatusBar ()
		{
			this.Position = dataGridWSHZ.Position;
			this.FPFS = dataGridWSHZ.Count;
			// SUM returns DBNull when there are no rows to add up, and this is mapped to 0. The
			// unboxing cast needs the SE and JE columns to be decimal.
			object obj = this.dataTableDKL.Compute ("SUM(SE)", string.Empty);
			if (obj == DBNull.Value)
				this.SEHJ = 0;
			else
				this.SEHJ = (decimal)obj;
			obj = this.dataTableDKL.Compute ("SUM(JE)", string.Empty);
			if (obj == DBNull.Value)
				this.JEHJ = 0;
			else
				this.JEHJ = (decimal)obj;
		}

		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			// A width of 0 arises when the control has no visible size; returning keeps the
			// existing panel widths instead of setting them all to zero.
			if (this.statusBar.Width == 0)
				return;
			// The first three panels each take a quarter of the width, rounded down, and the last
			// takes the remainder, so the widths always add up to the full bar. For 367 pixels:
			// 91, 91, 91 and 94.
			this.statusBarPanelPosition.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelFPFS.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelJEHJ.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelSEHJ.Width = this.statusBar.Width - this.statusBarPanelPosition.Width - this.statusBarPanelFPFS.Width - this.statusBarPanelJEHJ.Width;
		}

		/// <summary>
		/// 状态栏中当前行的指示
		/// </summary>
		int Position
		{
			set
			{
				// -1 means no current row and shows only the label. Otherwise the zero-based index
				// is shown as one-based, so position 0 displays as row 1.
				if (value == -1)
					this.statusBarPanelPosition.Text = "当前行：";
				else
					this.statusBarPanelPosition.Text = "当前行：第" + (value + 1).ToString () + "行";
			}
		}

		/// <summary>
		/// 状态栏中行数的指示
		/// </summary>
		int FPFS
		{
			set
			{
				// Same convention as Position: -1 leaves only the label, and any other value is
				// shown as given.
				if (value == -1)
					this.statusBarPanelFPFS.Text = "行数：";
				else
					this.statusBarPanelFPFS.Text = "行数：" + value.ToString ();
			}
		}

		/// <summary>
		/// 状态栏中金额合计的指示
		/// </summary>
		decimal JEHJ
		{
			set
			{
				// A zero total shows only the label, so a real zero sum and an empty table look
				// the same. "n" adds group separators and decimals according to the current
				// culture.
				if (value == 0)
					this.statusBarPanelJEHJ.Text = "金额合计：";
				else
					this.statusBarPanelJEHJ.Text = "金额合计：" + value.ToString ("n");
			}
		}

		/// <summary>
		/// 状态栏中税额合计的指示
		/// </summary>
		decimal SEHJ
		{
			set
			{
				// Behaves like JEHJ: zero leaves the label bare, and other values use the
				// culture's "n" number format.
				if (value == 0)
					this.statusBarPanelSEHJ.Text = "税额合计：";
				else
					this.statusBarPanelSEHJ.Text = "税额合计：" + value.ToString ("n");
			}
		}
#endregion
		#endregion
	}
}
