/*
 * Hosts a seven-tab invoice ledger view in which each tab holds its own child control, and
 * commands from outside (edit, delete, refresh, query, page jumps) go to the child on the selected
 * tab through the index constants below. The constructor subscribes to two static SmToTaiZhang
 * events so the view jumps to the matching tab after invoices are sent or a change finishes, and
 * Dispose removes those subscriptions. A status bar, created hidden, has four panels for current
 * row, row count, amount total and tax total. The totals come from
 * manager.DataSetManager.DataTableDKL, filtered by the current account.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Prisavex.Ralnevio.WinControls;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// Summary description for UserControlHYFptz.
	/// </summary>
	public class UserControlHYFptz : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// These values are positions in the order the pages are passed to TabPages.AddRange, not
        /// the pages' designer TabIndex values (TZCX has TabIndex 2 but sits at position 6); every
        /// switch on SelectedIndex depends on this order.
        /// </summary>
        private const int wfsTabIndex = 0;
        private const int wshzTabIndex = 1;
        private const int rzwtgTabIndex = 2;
        private const int rztgTabIndex = 3;
        private const int qtTabIndex = 4;
        private const int clztTabIndex = 5;
        private const int tzcxTabIndex = 6;

		public event System.EventHandler theCountChanged;
        public event EventHandler MendandDel;

		private Crownwood.Magic.Controls.TabPage WFS;
        private Crownwood.Magic.Controls.TabPage TZCX;
		private Crownwood.Magic.Controls.TabControl tabControlFptz;
        private Crownwood.Magic.Controls.TabPage WSHZ;
        private Crownwood.Magic.Controls.TabPage CLZT;

		private StatusBarPanel statusBarPanelPosition;
		private StatusBarPanel statusBarPanelFPFS;
		private StatusBarPanel statusBarPanelJEHJ;
		private StatusBarPanel statusBarPanelSEHJ;
        private StatusBar statusBar;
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
        private Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData;

        private DataGrid currentDataGrid
        {
            get
            {
                switch (tabControlFptz.SelectedIndex)
                {
                    default:
                        return null;
                }
            }
        }

        #region 录入发票的窗口
        private FormFpxg formFpxg = new FormFpxg();
        #endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlHYFptz()
		{
            
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

            // Both events are static, so the subscriptions outlive any single instance until
            // Dispose removes them.
            SmToTaiZhang.AfterSend += new SmToTaiZhang.Send(SmToTaiZhang_AfterSend);
            SmToTaiZhang.OnFinishedChange += new SmToTaiZhang.SM(SmToTaiZhang_OnFinishedChange);
            invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();
		}
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate with the same target and method compares equal to the one added,
				// so this removes the subscription; without it the static event would keep this
				// control reachable and keep calling its handlers.
				SmToTaiZhang.AfterSend -= new SmToTaiZhang.Send(SmToTaiZhang_AfterSend);
				SmToTaiZhang.OnFinishedChange -= new SmToTaiZhang.SM(SmToTaiZhang_OnFinishedChange);
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControlFptz = new Crownwood.Magic.Controls.TabControl();
            this.WFS = new Crownwood.Magic.Controls.TabPage();
            this.userControlTZWFS1 = new UserControlTZWFS();
            this.WSHZ = new Crownwood.Magic.Controls.TabPage();
            this.userControlTZWSHZ1 = new UserControlTZWSHZ();
            this.tabPageRZWTG = new Crownwood.Magic.Controls.TabPage();
            this.userControlTZRZWTG1 = new UserControlTZRZWTG();
            this.tabPageRZTG = new Crownwood.Magic.Controls.TabPage();
            this.userControlTZRZTG1 = new UserControlTZRZTG();
            this.tabPageQTFP = new Crownwood.Magic.Controls.TabPage();
            this.userControlTZQTFP1 = new UserControlTZQTFP();
            this.CLZT = new Crownwood.Magic.Controls.TabPage();
            this.userControlTZCLZT1 = new UserControlTZCLZT();
            this.TZCX = new Crownwood.Magic.Controls.TabPage();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelPosition = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelFPFS = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelJEHJ = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSEHJ = new System.Windows.Forms.StatusBarPanel();
            this.userControlTZCX1 = new UserControlTZCX();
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
            this.tabControlFptz.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.tabControlFptz.ButtonActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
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
            this.tabControlFptz.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.WFS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.WSHZ.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.tabPageRZWTG.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.tabPageRZTG.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.tabPageQTFP.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.CLZT.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.TZCX.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            // UserControlHYFptz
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
        /// Any tab switch reloads only the child control of the newly selected page; the other
        /// pages keep whatever they last loaded.
        /// </summary>
        private void tabControlFptz_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            RefreshData();
        }

        private void SmToTaiZhang_OnFinishedChange()
        {
            // After a change finishes, the view returns to the 尚未发送 page at position 0.
            this.tabControlFptz.SelectedIndex = wfsTabIndex;
        }

        public void ShiftPage2WFS()
        {
            tabControlFptz.SelectedIndex = wfsTabIndex;
        }

        public void ShiftPage2WSHZ()
        {
            tabControlFptz.SelectedIndex = wshzTabIndex;
        }

        public void ShiftPage2RZJG()
        {
            // RZJG maps to position 3, the 认证通过 page, not to the 认证未通过 page at position 2.
            tabControlFptz.SelectedIndex = rztgTabIndex;
        }

        public void ShiftPage2RZWTG()
        {
            tabControlFptz.SelectedIndex = rzwtgTabIndex;
        }

        /// <summary>
        /// 切换到处理意见搜索 界面。
        /// </summary>
        public void ShifPage2CLYC()
        {
            // The other-invoices child is switched to its CLYC view before its tab is selected, so
            // the page is already in that view when it shows.
            this.userControlTZQTFP1.SwitchViewCLYC();
            this.tabControlFptz.SelectedIndex = qtTabIndex;
        }

        private void SmToTaiZhang_AfterSend()
        {
            // After sending, the view moves to position 1, the page for invoices that have no
            // receipt yet.
            this.tabControlFptz.SelectedIndex = wshzTabIndex;
        }

        public bool CanDelete { get { return true; } }

        /// <summary>
        /// Querying is allowed only while the 台帐查询 page at position 6 is selected; deleting and
        /// mending are always reported as allowed.
        /// </summary>
        public bool AllowQuery { get { return tabControlFptz.SelectedIndex == tzcxTabIndex; } }

        public bool CanMend { get { return true; } }
        //修改发票
        public void Mend_Invoice()
        {
            // Forwards the edit to the child on the selected page; an index outside 0 to 6, such
            // as -1 with no page selected, does nothing.
            switch (tabControlFptz.SelectedIndex)
            {
                case wfsTabIndex://尚未发送
                    userControlTZWFS1.EditFP();
                    break;
                case wshzTabIndex://已发送 未收到回执
                    userControlTZWSHZ1.EditFP();
                    break;
                case rzwtgTabIndex:
                    userControlTZRZWTG1.EditFP();
                    break;
                case rztgTabIndex:
                    userControlTZRZTG1.EditFP();
                    break;
                case qtTabIndex:
                    userControlTZQTFP1.EditFP();
                    break;
                case clztTabIndex:
                    userControlTZCLZT1.EditFP();
                   
                    break;
                case tzcxTabIndex:
                    userControlTZCX1.EditFP();
                    
                    break;
            }
        }

        public void Delete_Invoice()
        {
            // Uses the same dispatch as Mend_Invoice, so the invoice that gets deleted is chosen
            // by the child on the visible page.
            switch (tabControlFptz.SelectedIndex)
            {
                case wfsTabIndex://尚未发送
                    userControlTZWFS1.DeleteFP();
                    break;
                case wshzTabIndex://已发送 未收到回执
                    userControlTZWSHZ1.DeleteFP();
                    break;
                case rzwtgTabIndex:
                    userControlTZRZWTG1.DeleteFP();
                    break;
                case rztgTabIndex:
                    userControlTZRZTG1.DeleteFP();
                    break;
                case qtTabIndex:
                    userControlTZQTFP1.DeleteFP();
                    break;
                case clztTabIndex:
                    userControlTZCLZT1.DeleteFP();
                    break;
                case tzcxTabIndex:
                    userControlTZCX1.DeleteFP();
                    break;
            }
        }

        public void QueryFP()
        {
            // The query page is selected first and its child runs the query after that, so the
            // results land on the page now in view.
            this.tabControlFptz.SelectedIndex = tzcxTabIndex;
            this.userControlTZCX1.QueryFP();
        }

        public void EditRZWTGFP(string sy)
        {
            // Goes straight to the 认证未通过 child whatever page is selected, passing sy through
            // unchanged.
            userControlTZRZWTG1.EditFP(sy);
        }

        #region 变量和属性
        private string wfsFilterString
        {
            get
            {
                // The account number is placed verbatim between single quotes in a DataTable
                // filter expression; RZZT '00' selects unsent rows and '01' (below) selects sent
                // rows awaiting receipt.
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

        private Prisavex.Ralnevio.Manager.Manager manager
        {
            get
            {
                // The singleton is fetched on every access, so account always reflects
                // CurrentAccount at the moment a filter string is built.
                return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
            }
        }

        private Prisavex.Ralnevio.Manager.Account account
        {
            get
            {
                return manager.CurrentAccount;
            }
        }

        #endregion

        #region 事件处理
        private void dataGridWFS_OnNavigateRow(object sender, EventArgs e)
        {
            WriteCurrentRow();
        }

        private void dataGridWSHZ_OnNavigateRow(object sender, EventArgs e)
        {
            WriteCurrentRow();
        }

        private void dataGridTZCX_OnSelectRowChanged(object sender, EventArgs e)
        {
            WriteCurrentRow();
        }

        private void dataGridRZWTG_OnSelectRowChanged(object sender, EventArgs e)
        {
            WriteCurrentRow();
        }

        #endregion
        #region 变量和方法
        private decimal SE_Count(string filterstring)
        {
            // DataTable.Compute returns DBNull when no row matches the filter, so that case
            // becomes 0m; the cast below expects SUM to yield a decimal.
            object o = manager.DataSetManager.DataTableDKL.Compute("SUM(SE)", filterstring);
            if (o == System.DBNull.Value)
                o = 0m;
            // As a side effect the sum is written to the tax panel, and a zero sum shows the label
            // with no number.
            this.SEHJ = (decimal)o;
            return (decimal)o;
        }

        private decimal JE_Count(string filterstring)
        {
            object o = manager.DataSetManager.DataTableDKL.Compute("SUM(JE)", filterstring);
            if (o == System.DBNull.Value)
                o = 0m;
            this.JEHJ = (decimal)o;
            return (decimal)o;
        }

        private void WriteCurrentRow()
        {
            // Without a grid the position is written as -1, which leaves the position panel as the
            // bare label.
            if (currentDataGrid != null)
                Position = currentDataGrid.CurrentRowIndex;
            else
                Position = -1;
        }

        private void WriteInvoiceCount(DataGrid dataGrid)
        {
            // No data source gives "行数：0", while a bound source with zero rows (or no binding
            // manager) gives -1 and so the bare "行数：" label; a source with 12 rows shows "行数：12".
            if (dataGrid.DataSource == null)
                FPFS = 0;
            else
            {
                BindingManagerBase manager = dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember];
                if ((manager != null) && (manager.Count > 0))
                    FPFS = manager.Count;
                else
                    FPFS = -1;
            }
        }
        #endregion

        private void FormatGridCells(object sender, DataGridFormatCellEventArgs e)
        {
        }

        #region 界面数据绑定
        private void statusBar_Resize(object sender, EventArgs e)
        {
            if (statusBar.Width == 0)
                return;
            // The first three panels each get a truncated quarter, and the last takes the
            // remainder so the panels fill the bar exactly; for width 801 that is 200, 200, 200
            // and 201. A zero width, as when minimised, returns early and keeps the old widths.
            this.statusBarPanelPosition.Width = (int)(this.statusBar.Width * 0.25);
            this.statusBarPanelFPFS.Width = (int)(this.statusBar.Width * 0.25);
            this.statusBarPanelJEHJ.Width = (int)(this.statusBar.Width * 0.25);
            this.statusBarPanelSEHJ.Width = this.statusBar.Width - this.statusBarPanelPosition.Width - 
                this.statusBarPanelFPFS.Width - this.statusBarPanelJEHJ.Width;
        }

        private int Position
        {
            set
            {
                // The value is a zero-based grid row index shown one-based, so 0 becomes
                // "当前行：第1行"; -1 means no current row.
                if (value == -1)
                    statusBarPanelPosition.Text = "当前行：";
                else
                    statusBarPanelPosition.Text = "当前行：第" + (value + 1).ToString() + "行";
            }
        }

        private int FPFS
        {
            set
            {
                // -1 is the marker for an empty or unbound grid and shows no count, while 0 is
                // printed as a number.
                if (value == -1)
                    statusBarPanelFPFS.Text = "行数：";
                else
                    statusBarPanelFPFS.Text = "行数：" + Convert.ToString(value);
            }
        }

        private decimal JEHJ
        {
            set
            {
                // A zero total shows only the label; otherwise the "n" format adds group
                // separators and the culture's default decimals, so 1234.5 appears as 1,234.50
                // under en-US.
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
                // Shares the rule of JEHJ: zero shows the bare label and other values use the "n"
                // format.
                if (value == 0)
                    statusBarPanelSEHJ.Text = "税额合计：";
                else
                    statusBarPanelSEHJ.Text = "税额合计：" + value.ToString("n");
            }
        }

        #endregion

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Only the child on the selected page reloads; the same position-to-child mapping is
            // used by Mend_Invoice, Delete_Invoice and GetCurrentControl.
            switch (tabControlFptz.SelectedIndex)
            {
                case wfsTabIndex:
                    userControlTZWFS1.RefreshData();
                    break;
                case wshzTabIndex:
                    userControlTZWSHZ1.RefreshData();
                    break;
                case rzwtgTabIndex:
                    userControlTZRZWTG1.RefreshData();
                    break;
                case rztgTabIndex:
                    userControlTZRZTG1.RefreshData();
                    break;
                case qtTabIndex:
                    userControlTZQTFP1.RefreshData();
                    break;
                case clztTabIndex:
                    userControlTZCLZT1.RefreshData();
                    break;
                case tzcxTabIndex:
                    userControlTZCX1.RefreshData();
                    break;
            }
        }

        /// <summary>
        /// 返回当前的页 user控件
        /// </summary>
        /// <returns></returns>
        public UserControl GetCurrentControl()
        {
            // Stays null when SelectedIndex matches no position from 0 to 6, so callers must
            // handle a null result.
            UserControl uc = null;
            switch (tabControlFptz.SelectedIndex)
            {
                case wfsTabIndex:
                    uc = userControlTZWFS1;
                    break;
                case wshzTabIndex:
                    uc = userControlTZWSHZ1;
                    break;
                case rzwtgTabIndex:
                    uc = userControlTZRZWTG1;
                    break;
                case rztgTabIndex:
                    uc = userControlTZRZTG1;
                    break;
                case qtTabIndex:
                    uc = userControlTZQTFP1;
                    break;
                case clztTabIndex:
                    uc = userControlTZCLZT1;
                    break;
                case tzcxTabIndex:
                    uc = userControlTZCX1;
                    break;
            }
            return uc;
        }
	}
}
