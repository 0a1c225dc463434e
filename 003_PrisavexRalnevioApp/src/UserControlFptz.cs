/*
 * Hosts seven invoice-ledger tabs, each filled by its own child control, and passes refresh, edit,
 * delete and query requests to the child at the selected tab position. Changing the selected tab
 * runs the handler that calls RefreshData, so a tab switch reloads the page it shows. A switch can
 * come from the user, from the ShiftPage methods, or from the static SmToTaiZhang send and finish
 * events. The position constants and every switch statement rely on the page order set in
 * InitializeComponent. A hidden status bar holds four panels whose texts are set through
 * write-only properties, with totals summed from the manager's DataTableDKL.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Validation;
using Prisavex.Ralnevio;
namespace Prisavex.Ralnevio.App
{
    /// <summary>
    /// UserControlFptz 发票统计。
    /// </summary>
    public class UserControlFptz : System.Windows.Forms.UserControl
    {
        private Crownwood.Magic.Controls.TabPage WFS;
        private Crownwood.Magic.Controls.TabPage TZCX;
        /// <summary>
        /// Positions in TabPages, matching the AddRange order in InitializeComponent. The pages'
        /// own TabIndex values only set focus order and differ from these.
        /// </summary>
        private  const int wfsTabIndex =0;
        private   const int wshzTabIndex =1;
        private   const int rzwtgTabIndex=2;
        private   const int rztgTabIndex=3;
        private   const int qtTabIndex=4;
        private   const int clztTabIndex=5;
        private   const int tzcxTabIndex=6;
        private Crownwood.Magic.Controls.TabControl tabControlFptz;
        private FormFpxg formFpxg=new FormFpxg();
        private  Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData;

		/// <summary>
		/// Fetched from GetManagerInstance on every access rather than cached, so account and the
		/// filters read whatever the manager holds at that moment.
		/// </summary>
		private  Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}
        private Crownwood.Magic.Controls.TabPage WSHZ;
        private Crownwood.Magic.Controls.TabPage CLZT;
		private  Prisavex.Ralnevio.Manager.Account account
		{
			get
			{
				return this.manager.CurrentAccount;
			}
		}
		public event System.EventHandler theCountChanged;
		public event System.EventHandler MendandDel;
		/// <summary>
		/// DataTable filter for the current account's rows with RZZT '00'; wshzFilterString differs
		/// only in status '01'. Both are rebuilt on each read, so a change of account is picked up.
		/// </summary>
		private string wfsFilterString
		{
			get
			{
				return "ZHH='" + account.Dzbszhh + "' AND RZZT='00'";
			}
		}

	

		private string wshzFilterString
		{
			get
			{
				return "ZHH='" + account.Dzbszhh + "' AND RZZT='01'";
			}
		}

	

		private  System.Windows.Forms.DataGrid currentDataGrid
		{
			get
			{
				switch(tabControlFptz.SelectedIndex)
				{
					case wfsTabIndex:
					case wshzTabIndex:
					case tzcxTabIndex:
					case rzwtgTabIndex:
						case rztgTabIndex:
		case qtTabIndex:
					default:
						return null;
				}
			}
		}
		/// <summary>
		/// Write-only; -1 shows the label alone, and any other value is shown 1-based, so row index
		/// 4 reads 第5行.
		/// </summary>
		private int Position
		{
			set
			{
				if(value == -1)
					this.statusBarPanelPosition.Text = "当前行：";
				else
					this.statusBarPanelPosition.Text = "当前行：第" + (value+1).ToString()+ "行";
			}
		}

	
		private int FPFS
		{
			set
			{
				if(value == -1)
					this.statusBarPanelFPFS.Text = "行数：";
				else
					this.statusBarPanelFPFS.Text = "行数："+ value.ToString();
			}
		}

		/// <summary>
		/// A total of exactly zero also shows only the label. The "n" format adds group separators
		/// and, under common cultures, two decimals: 1234.5 shows as 1,234.50.
		/// </summary>
		private decimal JEHJ
		{
			set
			{
				if(value == 0)
					this.statusBarPanelJEHJ.Text = "金额合计：";
				else
					this.statusBarPanelJEHJ.Text = "金额合计："+ value.ToString("n");
			}
		}

		private decimal SEHJ
		{
			set
			{
				if(value == 0)
					this.statusBarPanelSEHJ.Text = "税额合计：";
				else
					this.statusBarPanelSEHJ.Text = "税额合计："+ value.ToString("n");
			}
		}

		private System.Windows.Forms.StatusBarPanel statusBarPanelPosition;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFPFS;
		private System.Windows.Forms.StatusBarPanel statusBarPanelJEHJ;
        private System.Windows.Forms.StatusBarPanel statusBarPanelSEHJ;
        private System.Windows.Forms.StatusBar statusBar;
        private Crownwood.Magic.Controls.TabPage tabPageRZWTG;
        private UserControlTZRZWTG userControlTZRZWTG1;
        private Crownwood.Magic.Controls.TabPage tabPageRZTG;
        private UserControlTZRZTG userControlTZRZTG1;
        private UserControlTZQTFP userControlTZQTFP1;
        private Crownwood.Magic.Controls.TabPage tabPageQTFP;
        private UserControlTZCLZT userControlTZCLZT1;
        private UserControlTZWFS userControlTZWFS1;
        private UserControlTZCX userControlTZCX1;
        private UserControlTZWSHZ userControlTZWSHZ1;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The constructor subscribes to static events, which keep a reference to this instance
		/// until Dispose removes the handlers.
		/// </summary>
		public UserControlFptz()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
			
			
			SmToTaiZhang.AfterSend += new SmToTaiZhang.Send(SmToTaiZhang_AfterSend);
			SmToTaiZhang.OnFinishedChange += new SmToTaiZhang.SM(SmToTaiZhang_OnFinishedChange);
            invoiceData=new InvoiceData();
		}


	


		/// <summary>
		/// A grid with no data source shows 行数：0, while a bound but empty list passes -1 and shows
		/// the label alone. The count comes from the binding manager for the grid's source and
		/// member, so it matches the rows the grid lists.
		/// </summary>
		private void WriteInvoiceCount(System.Windows.Forms.DataGrid dataGrid)
		{
			if(dataGrid.DataSource == null)
				this.FPFS = 0;
			else
			{
				BindingManagerBase bmb = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
				if(bmb != null && bmb.Count > 0)
					this.FPFS = bmb.Count;
				else
					this.FPFS = -1;
			}
		}



		/// <summary>
		/// Compute yields DBNull when no row matches the filter. It is replaced by a boxed decimal
		/// zero because unboxing a boxed int as decimal would throw. The sum is written to the
		/// status bar before it is returned; matching rows with SE 10 and 2.5 give 12.5.
		/// </summary>
		private decimal SE_Count(string filterstring)
		{
			object obj = this.manager.DataSetManager.DataTableDKL.Compute("SUM(SE)", filterstring) ;
			if(obj == System.DBNull.Value)
				obj = System.Convert.ToDecimal(0);
			this.SEHJ = (decimal)obj;
			return (decimal)obj;
		}



		/// <summary>
		/// Same steps as SE_Count, summing JE and writing JEHJ.
		/// </summary>
		private decimal JE_Count(string filterstring)
		{
			object obj = this.manager.DataSetManager.DataTableDKL.Compute("SUM(JE)", filterstring) ;
			if(obj == System.DBNull.Value)
				obj = System.Convert.ToDecimal(0);
			this.JEHJ = (decimal)obj;
			return (decimal)obj;
		}

	

		/// <summary>
		/// With no grid, passing -1 clears the position text to its bare label.
		/// </summary>
		private void WriteCurrentRow()
		{
			if(this.currentDataGrid != null)
				this.Position = this.currentDataGrid.CurrentRowIndex;
			else
				this.Position = -1;
		}


		private void FormatGridCells(object sender, DataGridFormatCellEventArgs e)
		{
		}




		private void dataGridWFS_OnNavigateRow(object sender, EventArgs e)
		{
			this.WriteCurrentRow();
		}


		private void dataGridWSHZ_OnNavigateRow(object sender, EventArgs e)
		{
			this.WriteCurrentRow();
		}


		private void dataGridTZCX_OnSelectRowChanged(object sender, EventArgs e)
		{
			this.WriteCurrentRow();
		}

		private void dataGridRZWTG_OnSelectRowChanged(object sender, EventArgs e)
		{
			this.WriteCurrentRow();
		}

		/// <summary>
		/// Zero width is skipped. Three panels each get a quarter, truncated, and the fourth takes
		/// the remainder, so the panels fill the bar exactly: width 801 gives 200, 200, 200 and
		/// 201.
		/// </summary>
		private void statusBar_Resize(object sender, System.EventArgs e)
		{
			if(this.statusBar.Width == 0)
				return;

			this.statusBarPanelPosition.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelFPFS.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelJEHJ.Width = (int)(this.statusBar.Width * 0.25);
			this.statusBarPanelSEHJ.Width = this.statusBar.Width - this.statusBarPanelPosition.Width - this.statusBarPanelFPFS.Width - this.statusBarPanelJEHJ.Width;
		}










		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removal needs only an equal delegate (same target and method), so a new instance
				// unhooks the one added in the constructor. Without this, the static events would
				// keep the disposed control reachable and still switch its tabs.
				SmToTaiZhang.AfterSend -= new SmToTaiZhang.Send(SmToTaiZhang_AfterSend);
				SmToTaiZhang.OnFinishedChange -= new SmToTaiZhang.SM(SmToTaiZhang_OnFinishedChange);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControlFptz = new Crownwood.Magic.Controls.TabControl();
			this.WFS = new Crownwood.Magic.Controls.TabPage();
			this.userControlTZWFS1 = new Prisavex.Ralnevio.App.UserControlTZWFS();
			this.WSHZ = new Crownwood.Magic.Controls.TabPage();
			this.userControlTZWSHZ1 = new Prisavex.Ralnevio.App.HY.UserControlTZWSHZ();
			this.tabPageRZWTG = new Crownwood.Magic.Controls.TabPage();
			this.userControlTZRZWTG1 = new Prisavex.Ralnevio.App.HY.UserControlTZRZWTG();
			this.tabPageRZTG = new Crownwood.Magic.Controls.TabPage();
			this.userControlTZRZTG1 = new Prisavex.Ralnevio.App.UserControlTZRZTG();
			this.tabPageQTFP = new Crownwood.Magic.Controls.TabPage();
			this.userControlTZQTFP1 = new Prisavex.Ralnevio.App.HY.UserControlTZQTFP();
			this.CLZT = new Crownwood.Magic.Controls.TabPage();
			this.userControlTZCLZT1 = new Prisavex.Ralnevio.App.HY.UserControlTZCLZT();
			this.TZCX = new Crownwood.Magic.Controls.TabPage();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
			this.userControlTZCX1 = new Prisavex.Ralnevio.App.HY.UserControlTZCX();
			this.tabControlFptz.SuspendLayout();
			this.WFS.SuspendLayout();
			this.WSHZ.SuspendLayout();
			this.tabPageRZWTG.SuspendLayout();
			this.tabPageRZTG.SuspendLayout();
			this.tabPageQTFP.SuspendLayout();
			this.CLZT.SuspendLayout();
			this.TZCX.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControlFptz
			// 
			this.tabControlFptz.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255)));
			this.tabControlFptz.ButtonActiveColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.tabControlFptz.Controls.Add(this.WFS);
			this.tabControlFptz.Controls.Add(this.WSHZ);
			this.tabControlFptz.Controls.Add(this.tabPageRZWTG);
			this.tabControlFptz.Controls.Add(this.tabPageRZTG);
			this.tabControlFptz.Controls.Add(this.tabPageQTFP);
			this.tabControlFptz.Controls.Add(this.CLZT);
			this.tabControlFptz.Controls.Add(this.TZCX);
			this.tabControlFptz.ControlTopOffset = 2;
			this.tabControlFptz.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlFptz.DockPadding.Top = 3;
			this.tabControlFptz.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.tabControlFptz.Location = new System.Drawing.Point(0, 0);
			this.tabControlFptz.Name = "tabControlFptz";
			this.tabControlFptz.PositionTop = true;
			this.tabControlFptz.SelectedIndex = 0;
			this.tabControlFptz.SelectedTab = this.WFS;
			this.tabControlFptz.Size = new System.Drawing.Size(792, 458);
			this.tabControlFptz.TabIndex = 1;
			this.tabControlFptz.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
																							 this.WFS,
																							 this.WSHZ,
																							 this.tabPageRZWTG,
																							 this.tabPageRZTG,
																							 this.tabPageQTFP,
																							 this.CLZT,
																							 this.TZCX});
			this.tabControlFptz.SelectionChanged += new System.EventHandler(this.tabControlFptz_SelectedIndexChanged);
			// 
			// WFS
			// 
			this.WFS.BackColor = System.Drawing.Color.White;
			this.WFS.Controls.Add(this.userControlTZWFS1);
			this.WFS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.WFS.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.WFS.Location = new System.Drawing.Point(0, 31);
			this.WFS.Name = "WFS";
			this.WFS.Size = new System.Drawing.Size(792, 427);
			this.WFS.TabIndex = 0;
			this.WFS.Title = "尚未发送";
			// 
			// userControlTZWFS1
			// 
			this.userControlTZWFS1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZWFS1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZWFS1.Name = "userControlTZWFS1";
			this.userControlTZWFS1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZWFS1.TabIndex = 0;
			// 
			// WSHZ
			// 
			this.WSHZ.BackColor = System.Drawing.Color.White;
			this.WSHZ.Controls.Add(this.userControlTZWSHZ1);
			this.WSHZ.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.WSHZ.Location = new System.Drawing.Point(0, 31);
			this.WSHZ.Name = "WSHZ";
			this.WSHZ.Selected = false;
			this.WSHZ.Size = new System.Drawing.Size(792, 427);
			this.WSHZ.TabIndex = 1;
			this.WSHZ.Title = "未收到回执";
			// 
			// userControlTZWSHZ1
			// 
			this.userControlTZWSHZ1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZWSHZ1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZWSHZ1.Name = "userControlTZWSHZ1";
			this.userControlTZWSHZ1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZWSHZ1.TabIndex = 0;
			// 
			// tabPageRZWTG
			// 
			this.tabPageRZWTG.BackColor = System.Drawing.Color.White;
			this.tabPageRZWTG.Controls.Add(this.userControlTZRZWTG1);
			this.tabPageRZWTG.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.tabPageRZWTG.Location = new System.Drawing.Point(0, 31);
			this.tabPageRZWTG.Name = "tabPageRZWTG";
			this.tabPageRZWTG.Selected = false;
			this.tabPageRZWTG.Size = new System.Drawing.Size(792, 427);
			this.tabPageRZWTG.TabIndex = 5;
			this.tabPageRZWTG.Title = "认证未通过";
			// 
			// userControlTZRZWTG1
			// 
			this.userControlTZRZWTG1.BackColor = System.Drawing.Color.White;
			this.userControlTZRZWTG1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZRZWTG1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZRZWTG1.Name = "userControlTZRZWTG1";
			this.userControlTZRZWTG1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZRZWTG1.TabIndex = 0;
			// 
			// tabPageRZTG
			// 
			this.tabPageRZTG.BackColor = System.Drawing.Color.White;
			this.tabPageRZTG.Controls.Add(this.userControlTZRZTG1);
			this.tabPageRZTG.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.tabPageRZTG.Location = new System.Drawing.Point(0, 31);
			this.tabPageRZTG.Name = "tabPageRZTG";
			this.tabPageRZTG.Selected = false;
			this.tabPageRZTG.Size = new System.Drawing.Size(792, 427);
			this.tabPageRZTG.TabIndex = 6;
			this.tabPageRZTG.Title = "认证通过";
			// 
			// userControlTZRZTG1
			// 
			this.userControlTZRZTG1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlTZRZTG1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZRZTG1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZRZTG1.Name = "userControlTZRZTG1";
			this.userControlTZRZTG1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZRZTG1.TabIndex = 0;
			// 
			// tabPageQTFP
			// 
			this.tabPageQTFP.BackColor = System.Drawing.Color.White;
			this.tabPageQTFP.Controls.Add(this.userControlTZQTFP1);
			this.tabPageQTFP.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.tabPageQTFP.Location = new System.Drawing.Point(0, 31);
			this.tabPageQTFP.Name = "tabPageQTFP";
			this.tabPageQTFP.Selected = false;
			this.tabPageQTFP.Size = new System.Drawing.Size(792, 427);
			this.tabPageQTFP.TabIndex = 3;
			this.tabPageQTFP.Title = "其它发票";
			// 
			// userControlTZQTFP1
			// 
			this.userControlTZQTFP1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZQTFP1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZQTFP1.Name = "userControlTZQTFP1";
			this.userControlTZQTFP1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZQTFP1.TabIndex = 0;
			// 
			// CLZT
			// 
			this.CLZT.BackColor = System.Drawing.Color.White;
			this.CLZT.Controls.Add(this.userControlTZCLZT1);
			this.CLZT.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.CLZT.Location = new System.Drawing.Point(0, 31);
			this.CLZT.Name = "CLZT";
			this.CLZT.Selected = false;
			this.CLZT.Size = new System.Drawing.Size(792, 427);
			this.CLZT.TabIndex = 4;
			this.CLZT.Title = "处理状态";
			// 
			// userControlTZCLZT1
			// 
			this.userControlTZCLZT1.BackColor = System.Drawing.SystemColors.Control;
			this.userControlTZCLZT1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZCLZT1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZCLZT1.Name = "userControlTZCLZT1";
			this.userControlTZCLZT1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZCLZT1.TabIndex = 0;
			// 
			// TZCX
			// 
			this.TZCX.BackColor = System.Drawing.Color.White;
			this.TZCX.Controls.Add(this.userControlTZCX1);
			this.TZCX.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(134)));
			this.TZCX.Location = new System.Drawing.Point(0, 31);
			this.TZCX.Name = "TZCX";
			this.TZCX.Selected = false;
			this.TZCX.Size = new System.Drawing.Size(792, 427);
			this.TZCX.TabIndex = 2;
			this.TZCX.Title = "台帐查询";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 458);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanelPosition,
																						  this.statusBarPanelFPFS,
																						  this.statusBarPanelJEHJ,
																						  this.statusBarPanelSEHJ});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(792, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 2;
			this.statusBar.Visible = false;
			this.statusBar.Resize += new System.EventHandler(this.statusBar_Resize);
			// 
			// userControlTZCX1
			// 
			this.userControlTZCX1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlTZCX1.Location = new System.Drawing.Point(0, 0);
			this.userControlTZCX1.Name = "userControlTZCX1";
			this.userControlTZCX1.Size = new System.Drawing.Size(792, 427);
			this.userControlTZCX1.TabIndex = 0;
			// 
			// UserControlFptz
			// 
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.tabControlFptz);
			this.Controls.Add(this.statusBar);
			this.Name = "UserControlFptz";
			this.Size = new System.Drawing.Size(792, 480);
			this.tabControlFptz.ResumeLayout(false);
			this.WFS.ResumeLayout(false);
			this.WSHZ.ResumeLayout(false);
			this.tabPageRZWTG.ResumeLayout(false);
			this.tabPageRZTG.ResumeLayout(false);
			this.tabPageQTFP.ResumeLayout(false);
			this.CLZT.ResumeLayout(false);
			this.TZCX.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFPFS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelJEHJ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSEHJ)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Wired to SelectionChanged, so each tab change reloads the page that becomes visible.
		/// </summary>
		private void tabControlFptz_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshData();
		}

		/// <summary>
		/// Return to position 0, the 尚未发送 page.
		/// </summary>
		private void SmToTaiZhang_OnFinishedChange()
		{
			this.tabControlFptz.SelectedIndex =0;
		}
		#region 以下代码供外部调用，用于切换Table
		/// <summary>
		/// Index literals here match the position constants above; ShiftPage2RZJG selects position
		/// 3, the 认证通过 page.
		/// </summary>
		public void ShiftPage2WFS()
		{
			this.tabControlFptz.SelectedIndex = 0;
		}
		public void ShiftPage2WSHZ()
		{
			this.tabControlFptz.SelectedIndex = 1;
		}
		public void ShiftPage2RZJG()
		{
			this.tabControlFptz.SelectedIndex = 3;
		}
		public void ShiftPage2RZWTG()
		{
			this.tabControlFptz.SelectedIndex = 2;
		}
		/// <summary>
		/// The QTFP view is switched before the tab change, so a refresh triggered by the selection
		/// change loads the CLYC view rather than the previous one.
		/// </summary>
		public void ShifPage2CLYC()
		{
			this.userControlTZQTFP1.SwitchViewCLYC();
			this.tabControlFptz.SelectedIndex = 4;
		}
		#endregion

		/// <summary>
		/// After a send, the 未收到回执 page at position 1 is shown.
		/// </summary>
		private void SmToTaiZhang_AfterSend()
		{
			this.tabControlFptz.SelectedIndex = 1;
		}
		public bool CanDelete
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// True only while the query page at position 6 is selected.
		/// </summary>
		public bool AllowQuery
		{
			get{return this.tabControlFptz.SelectedIndex == tzcxTabIndex;}
		}

		public bool CanMend
		{
			get
			{
				return true;
			}
		}

		#region 成员函数1： Mend_Invoice
		/// <summary>
		/// Calls EditFP on the child at the selected position; an index outside 0 to 6 does
		/// nothing. Delete_Invoice uses the same mapping for DeleteFP.
		/// </summary>
		public void Mend_Invoice()
		{
			switch(tabControlFptz.SelectedIndex)//切换页面-修改
			{
				case 0:
					userControlTZWFS1.EditFP();
					break;
				case 1:
					userControlTZWSHZ1.EditFP();
					break;
				case 2:
					userControlTZRZWTG1.EditFP();
					break;
				case 3:
					userControlTZRZTG1.EditFP();
					break;
				case 4:
					userControlTZQTFP1.EditFP();
					break;
				case 5:
					userControlTZCLZT1.EditFP();
					break;
				case 6:
					userControlTZCX1.EditFP();
					break;

			}


		}
		#endregion 
		#region 成员函数2：Delete_Invoice

		public void  Delete_Invoice()
		{
			switch(tabControlFptz.SelectedIndex)//切换页面-删除
			{
				case 0:
					userControlTZWFS1.DeleteFP();
					break;
				case 1:
					userControlTZWSHZ1.DeleteFP();
					break;
				case 2:
					userControlTZRZWTG1.DeleteFP();
					break;
				case 3:
					userControlTZRZTG1.DeleteFP();
					break;
				case 4:
					userControlTZQTFP1.DeleteFP();
					break;
				case 5:
					userControlTZCLZT1.DeleteFP();
					break;
				case 6:
					userControlTZCX1.DeleteFP();
					break;

			}
		}
		#endregion

		#region 成员函数3：QueryFP
		/// <summary>
		/// The query page is selected first, so the shown page, AllowQuery and the control being
		/// queried agree.
		/// </summary>
		public void  QueryFP()
		{
			this.tabControlFptz.SelectedIndex=6;
			userControlTZCX1.QueryFP();
		}
		#endregion
		#region 成员函数4：EditRZWTGFPs
		/// <summary>
		/// 修改认证未通过的发票
		/// </summary>
		/// <param name="sy"></param>
		public void EditRZWTGFP(string sy)
		{
			// Goes straight to the RZWTG child without changing the selected tab.
			this.userControlTZRZWTG1.EditFP(sy);
		}
		#endregion



	#region 成员函数：刷新页面(分控件)
	/// <summary>
	/// Each case must stay in step with the page order. An index outside 0 to 6, such as -1 with no
	/// tab selected, refreshes nothing.
	/// </summary>
	public void RefreshData()
	{
		switch(tabControlFptz.SelectedIndex)
		{
			case 0:
				this.userControlTZWFS1.RefreshData();
				break;
			case 1:
				this.userControlTZWSHZ1.RefreshData();
				break;
			case 2:
				this.userControlTZRZWTG1.RefreshData();
				break;
			case 3:
				this.userControlTZRZTG1.RefreshData();
				break;
			case 4:
				this.userControlTZQTFP1.RefreshData();
				break;
			case 5:
				this.userControlTZCLZT1.RefreshData();
				break;
			case 6:
				this.userControlTZCX1.RefreshData();
				break;

		}

	}
	#endregion
	#region 成员函数：获取当前控件
	/// <summary>
	/// Returns null when the selected index maps to no page.
	/// </summary>
	public UserControl GetCurrentControl()
	{
		UserControl newControl=null;
		switch(tabControlFptz.SelectedIndex)
		{
			case 0:
				newControl= this.userControlTZWFS1;
				break;
			case 1:
				newControl= this.userControlTZWSHZ1;
				break;
			case 2:
				newControl= this.userControlTZRZWTG1;
				break;
			case 3:
				newControl= this.userControlTZRZTG1;
				break;
			case 4:
				newControl= this.userControlTZQTFP1;
				break;
			case 5:
				newControl= this.userControlTZCLZT1;
				break;
			case 6:
				newControl= this.userControlTZCX1;
				break;


		}
		return newControl;
	}
	#endregion

    }
}
