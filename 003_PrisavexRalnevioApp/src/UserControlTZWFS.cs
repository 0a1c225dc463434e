/*
 * Shows the current account's unsent invoices in a read-only TZDataGridBase. The grid is bound to
 * the manager's DKL table through a filtered, sorted DataViewManager, and a status bar shows the
 * current row, row count, and amount and tax totals. RefreshData reloads only while the manager
 * marks this page's data as invalid, then sets the flag again. Double-click opens FormFpxg on the
 * grid's binding manager, and the Delete key or DeleteFP removes a row from storage and from the
 * table. Both clear the manager's TZCXDataValid flag and refresh the status bar.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.WinControls;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// 台帐“尚未发送”页：当前帐户认证状态为 '00' 的发票，可修改、删除。
	/// 数据在管理者的 DataTableDKL 中（InvoiceData.GetDKLSet 加载当前帐户的底账）。
	/// </summary>
	public class UserControlTZWFS : System.Windows.Forms.UserControl
	{
		private TZDataGridBase dataGridWFS;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyleWFS;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnSMPC;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnXH;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnLRSJ;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnFPDM;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnFPHM;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnXFSBH;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnKPRQ;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnJE;
		private DataGridFormattableTextBoxColumn dataGridTextBoxColumnSE;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnMW;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnSY;
		private DataGridNoActiveCellColumn dataGridTextBoxColumnFPZL;
		private System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		private System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
		private System.Windows.Forms.StatusBar statusBar;
		private System.ComponentModel.Container components = null;
		private InvoiceData invoiceData = new InvoiceData();

		public UserControlTZWFS()
		{
			InitializeComponent();
			InitializeWFSDataGrid();
			this.dataGridWFS.DoubleClick += new EventHandler(dataGridWFS_DoubleClick);
			this.dataGridWFS.OnDeleteRow += new EventHandler(dataGridWFS_OnDeleteRow);
			this.dataGridWFS.OnSelectRowChanged += new EventHandler(dataGridWFS_OnSelectRowChanged);
		}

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

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.dataGridWFS = new TZDataGridBase();
			this.dataGridTableStyleWFS = new System.Windows.Forms.DataGridTableStyle();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.dataGridWFS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridWFS
			// 
			this.dataGridWFS.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridWFS.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridWFS.CaptionVisible = false;
			this.dataGridWFS.DataMember = "";
			this.dataGridWFS.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridWFS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.dataGridWFS.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridWFS.Location = new System.Drawing.Point(0, 0);
			this.dataGridWFS.Name = "dataGridWFS";
			this.dataGridWFS.ReadOnly = true;
			this.dataGridWFS.RowHeaderWidth = 20;
			this.dataGridWFS.Size = new System.Drawing.Size(360, 208);
			this.dataGridWFS.TabIndex = 0;
			this.dataGridWFS.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									this.dataGridTableStyleWFS});
			// 
			// dataGridTableStyleWFS
			// 
			this.dataGridTableStyleWFS.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.dataGridTableStyleWFS.DataGrid = this.dataGridWFS;
			this.dataGridTableStyleWFS.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyleWFS.MappingName = "DKL";
			this.dataGridTableStyleWFS.ReadOnly = true;
			this.dataGridTableStyleWFS.RowHeadersVisible = false;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 208);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanelPosition,
																						 this.statusBarPanelFPFS,
																						 this.statusBarPanelJEHJ,
																						 this.statusBarPanelSEHJ});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(360, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 1;
			this.statusBar.Resize += new System.EventHandler(this.statusBar_Resize);
			// 
			// UserControlTZWFS
			// 
			this.Controls.Add(this.dataGridWFS);
			this.Controls.Add(this.statusBar);
			this.Name = "UserControlTZWFS";
			this.Size = new System.Drawing.Size(360, 230);
			((System.ComponentModel.ISupportInitialize)(this.dataGridWFS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void InitializeWFSDataGrid()
		{
			this.dataGridTextBoxColumnSMPC = NewColumn("扫描批次", "SMPC", 80, "");
			this.dataGridTextBoxColumnXH = NewColumn("序号", "FLD1", 50, "");
			this.dataGridTextBoxColumnLRSJ = NewColumn("录入日期", "LRSJ", 75, "yyyy-MM-dd");
			this.dataGridTextBoxColumnFPDM = NewColumn("发票代码", "FPDM", 75, "");
			this.dataGridTextBoxColumnFPHM = NewColumn("发票号码", "FPHM", 75, "");
			this.dataGridTextBoxColumnXFSBH = NewColumn("销方识别号", "XFSBH", 110, "");
			this.dataGridTextBoxColumnKPRQ = NewColumn("开票日期", "KPRQ", 92, "yyyy年M月dd日");
			this.dataGridTextBoxColumnJE = new DataGridFormattableTextBoxColumn(7);
			this.dataGridTextBoxColumnSE = new DataGridFormattableTextBoxColumn(8);
			// JE and SE are built as DataGridFormattableTextBoxColumn and then given the same
			// settings as the other columns.
			SetColumn(this.dataGridTextBoxColumnJE, "金额", "JE", 75, "##0.#0");
			SetColumn(this.dataGridTextBoxColumnSE, "税额", "SE", 75, "##0.#0");
			this.dataGridTextBoxColumnMW = NewColumn("密文", "MW", 100, "");
			this.dataGridTextBoxColumnSY = NewColumn("索引码", "SY", 100, "");
			this.dataGridTextBoxColumnFPZL = NewColumn("发票种类", "FPZLMC", 160, "");
			// The order here is the display order of the columns.
			this.dataGridTableStyleWFS.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
				this.dataGridTextBoxColumnSMPC,
				this.dataGridTextBoxColumnXH,
				this.dataGridTextBoxColumnLRSJ,
				this.dataGridTextBoxColumnFPDM,
				this.dataGridTextBoxColumnFPHM,
				this.dataGridTextBoxColumnXFSBH,
				this.dataGridTextBoxColumnKPRQ,
				this.dataGridTextBoxColumnJE,
				this.dataGridTextBoxColumnSE,
				this.dataGridTextBoxColumnMW,
				this.dataGridTextBoxColumnSY,
				this.dataGridTextBoxColumnFPZL});
		}

		private static DataGridNoActiveCellColumn NewColumn(string headerText, string mappingName, int width, string format)
		{
			DataGridNoActiveCellColumn column = new DataGridNoActiveCellColumn();
			SetColumn(column, headerText, mappingName, width, format);
			return column;
		}

		/// <summary>
		/// Every column is centred, read-only, and shows an empty string for null values.
		/// </summary>
		private static void SetColumn(DataGridTextBoxColumn column, string headerText, string mappingName, int width, string format)
		{
			column.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			column.Format = format;
			column.FormatInfo = null;
			column.HeaderText = headerText;
			column.MappingName = mappingName;
			column.NullText = "";
			column.ReadOnly = true;
			column.Width = width;
		}

		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get { return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance(); }
		}

		/// <summary>
		/// 当前帐户的未发送发票
		/// </summary>
		private string filterString
		{
			// Single quotes in the account number are doubled for the filter syntax, so O'K
			// becomes 'O''K'. The same string serves as the view's RowFilter and in the status bar
			// sums, so the totals match the visible rows.
			get { return "ZHH='" + manager.CurrentAccount.Dzbszhh.Replace("'", "''") + "' AND RZZT='00'"; }
		}

		/// <summary>
		/// 数据无效时重新加载当前帐户的底账，并只显示未发送的发票
		/// </summary>
		public void RefreshData()
		{
			if (!manager.TZWFSDataValid)
			{
				// Empties DataTableDKL before GetDKLSet loads the current account.
				manager.DataSetManager.DataTableDKL.Clear();
				invoiceData.GetDKLSet(manager.CurrentAccount.Dzbszhh);
				// A new DataViewManager on each reload gives the grid a fresh view of DKL,
				// filtered to this account's unsent rows and ordered by SMPC, then LRSJ.
				DataViewManager dataViewManager = new DataViewManager(manager.DataSetManager);
				dataViewManager.DataViewSettings["DKL"].RowFilter = filterString;
				dataViewManager.DataViewSettings["DKL"].Sort = "SMPC, LRSJ";
				this.dataGridWFS.SetDataBinding(dataViewManager, "DKL");
				// RefreshSelect highlights the current row and raises OnSelectRowChanged, which
				// updates the position panel.
				this.dataGridWFS.RefreshSelect();
				RefreshStatusBar();
				// Set last, so later calls do nothing until the flag is cleared.
				manager.TZWFSDataValid = true;
			}
		}

		private void dataGridWFS_DoubleClick(object sender, EventArgs e)
		{
			DataGrid.HitTestInfo hitTestInfo = this.dataGridWFS.HitTest(this.dataGridWFS.PointToClient(Cursor.Position));
			// Double-clicks on headers, borders or empty space are ignored.
			if (hitTestInfo.Type != DataGrid.HitTestType.Cell)
				return;
			EditFP();
		}

		private void dataGridWFS_OnDeleteRow(object sender, EventArgs e)
		{
			DeleteFP();
		}

		private void dataGridWFS_OnSelectRowChanged(object sender, EventArgs e)
		{
			this.Position = this.dataGridWFS.Position;
		}

		/// <summary>
		/// 在发票修改窗口中修改选定的发票
		/// </summary>
		public void EditFP()
		{
			// Position is -1 when there is no data, so both checks guard against an empty grid.
			if (this.dataGridWFS.Count == 0 || this.dataGridWFS.Position < 0)
			{
				MessageBox.Show(this, "未选定行！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			Prisavex.Ralnevio.App.HY.FormFpxg formFpxg = new Prisavex.Ralnevio.App.HY.FormFpxg();
			formFpxg.TableName = "DKL";
			formFpxg.AllowNavigate = false;
			// The form works on the grid's own binding manager, so its current row is the selected
			// invoice.
			formFpxg.BM = this.dataGridWFS.BindingContext[this.dataGridWFS.DataSource, this.dataGridWFS.DataMember];
			formFpxg.ShowDialog(this);
			// TZCXDataValid is cleared once the dialog closes, whatever the dialog did.
			manager.TZCXDataValid = false;
			this.dataGridWFS.RefreshSelect();
			RefreshStatusBar();
		}

		/// <summary>
		/// 确认后删除选定的发票
		/// </summary>
		public void DeleteFP()
		{
			if (this.dataGridWFS.Count == 0 || this.dataGridWFS.Position < 0)
			{
				MessageBox.Show(this, "未选定行！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Taken from the grid's current row before asking for confirmation.
			DataRowView drv = (DataRowView)this.dataGridWFS.BindingContext[this.dataGridWFS.DataSource, this.dataGridWFS.DataMember].Current;
			if (MessageBox.Show(this, "是否删除该发票！", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				int position = this.dataGridWFS.Position;
				// ZHH, FPDM and FPHM identify the stored record; the as string casts give null for
				// a DBNull value.
				invoiceData.DeleteDKLRow(drv["ZHH"] as string, drv["FPDM"] as string, drv["FPHM"] as string);
				drv.Row.Delete();
				// AcceptChanges right after Delete removes the row from the table outright, so no
				// pending deletion is left and the row drops out of the view.
				drv.Row.AcceptChanges();
				// Reuses the old index, which the grid clamps. For example, deleting the last of 5
				// rows at index 4 lands on index 3.
				this.dataGridWFS.Position = position;
				RefreshStatusBar();
				manager.TZCXDataValid = false;
			}
		}

		private void RefreshStatusBar()
		{
			this.Position = this.dataGridWFS.Position;
			this.FPFS = this.dataGridWFS.Count;
			object o = manager.DataSetManager.DataTableDKL.Compute("SUM(JE)", filterString);
			// A SUM over no matching rows gives DBNull, which is shown as 0.
			this.JEHJ = o == DBNull.Value ? 0 : (decimal)o;
			o = manager.DataSetManager.DataTableDKL.Compute("SUM(SE)", filterString);
			this.SEHJ = o == DBNull.Value ? 0 : (decimal)o;
		}

		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			// A zero width is skipped, so the panels keep their sizes.
			if (statusBar.Width == 0)
				return;
			this.statusBarPanelPosition.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelFPFS.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelJEHJ.Width = (int)(this.statusBar.Width * 0.25);
			// The last panel gets the remainder so the widths add up. For example, a width of 361
			// gives 90, 90, 90 and 91.
			this.statusBarPanelSEHJ.Width = this.statusBar.Width - this.statusBarPanelPosition.Width - this.statusBarPanelFPFS.Width - this.statusBarPanelJEHJ.Width;
		}

		private int Position
		{
			set
			{
				if (value == -1)
					statusBarPanelPosition.Text = "当前行：";
				else
					statusBarPanelPosition.Text = "当前行：第" + (value + 1).ToString() + "行";
			}
		}

		private int FPFS
		{
			set { statusBarPanelFPFS.Text = "行数：" + value.ToString(); }
		}

		private decimal JEHJ
		{
			set
			{
				// A zero total shows the label alone. Otherwise the "n" format adds group
				// separators.
				if (value == 0)
					statusBarPanelJEHJ.Text = "金额合计：";
				else
					statusBarPanelJEHJ.Text = "金额合计：" + value.ToString("n");
			}
		}

		private decimal SEHJ
		{
			set
			{
				if (value == 0)
					statusBarPanelSEHJ.Text = "税额合计：";
				else
					statusBarPanelSEHJ.Text = "税额合计：" + value.ToString("n");
			}
		}
	}
}
