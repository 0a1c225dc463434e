/*
 * Main window: builds the menu and toolbar, places one of two account views chosen by the
 * Manager's version type, and forwards most commands to that view through a dynamic reference. The
 * current account and group live in the Manager singleton, which the handlers read on each call.
 * Jobs on an account first pass CurrentAccountUnlocked, and the ones that talk to the tax server
 * then pass Login before sending or receiving. In proxy mode the view moves into a tab control
 * beside two to-do lists whose rows jump back to an account. A restore closes the window with
 * StartMode set to Restart.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.DBBackup;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Proxy;
using Prisavex.Ralnevio.UIControl;
using Prisavex.Ralnevio.UserManager;

namespace Prisavex.Ralnevio.MainFrame
{
    /// <summary>
    /// 主窗口：承载标准版的 UserControlPrisavex 或 HY 版的 UserControlHyrz，菜单和工具栏调用它的功能
    /// </summary>
    public class FormMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.MenuItem menuItemEdit;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonQuery;
        private System.Windows.Forms.TabControl tabControlProxy;
        /// <summary>
        /// Maps each toolbar button to its handler, looked up by toolBar_ButtonClick; the separator
        /// is never added, so a click on it finds no entry and does nothing.
        /// </summary>
        private readonly Hashtable toolBarActions = new Hashtable();

        /// <summary>
        /// UserControlPrisavex or UserControlHyrz: both offer the same public actions.
        /// </summary>
        private readonly dynamic view;

        /// <summary>
        /// 退出的原因，Main 据此决定是否重新打开主窗口
        /// </summary>
        public RalnevioStartMode StartMode = RalnevioStartMode.Close;

        public FormMain()
        {
            // Must run first: UpdateUI at the end of the constructor enables the menu items and
            // buttons created here.
            InitializeComponent();
            Control control;
            if (manager.VersionType == VersionType.HY_MAC_INVOICE)
                control = new UserControlHyrz();
            else
                control = new UserControlPrisavex();
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
            // Docking is laid out from the back of the z-order to the front, so the Fill control
            // is brought to the front to take only the space left by the toolbar and status bar.
            control.BringToFront();
            // Calls on view are bound at run time, so both user controls need members with the
            // names used in this class; a missing one throws only when that call is reached.
            view = control;
            view.LoadAccounts();
            // In proxy mode the view control is moved into the first tab page.
            if (manager.RunAsProxy)
                AddToDoLists(control);
            view.OnSaoMiaoLuRu += new EventHandler(this.view_OnSaoMiaoLuRu);
            view.OnFaSongShuJu += new EventHandler(this.view_OnFaSongShuJu);
            view.OnShouQuHuiZhi += new EventHandler(this.view_OnShouQuHuiZhi);
            view.OnQinDanDaYin += new EventHandler(this.view_OnQinDanDaYin);
            view.OnUIUpdate += new EventHandler(this.view_OnUIUpdate);
            // A renamed account also goes through UpdateUI, so the status bar's account text is
            // rebuilt.
            view.OnAccountNameChanged += new EventHandler(this.view_OnUIUpdate);
            view.OnGroupNameChange += new EventHandler(this.view_OnGroupNameChange);
            UpdateUI();
        }

        /// <summary>
        /// Fetched from GetManagerInstance on every access rather than kept in a field.
        /// </summary>
        private Manager.Manager manager
        {
            get { return Manager.Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// Attaches the click handler only when one is given; the "-" separators pass null.
        /// </summary>
        private MenuItem Item(string text, EventHandler click)
        {
            MenuItem item = new MenuItem(text);
            if (click != null)
                item.Click += click;
            return item;
        }

        /// <summary>
        /// The edit and delete items are kept in fields so UpdateUI can enable them, the wizard
        /// items and the first four toolbar buttons share the handlers bound to the view's wizard
        /// events, and the proxy menu is visible only when Manager.RunAsProxy is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.menuItemEdit = Item("修改(&E)", new EventHandler(this.menuItemEdit_Click));
            this.menuItemDelete = Item("删除(&D)", new EventHandler(this.menuItemDelete_Click));
            this.SuspendLayout();

            this.mainMenu.MenuItems.AddRange(new MenuItem[] {
                new MenuItem("系统(&S)", new MenuItem[] {
                    Item("数据备份(&B)...", new EventHandler(this.menuItemBackup_Click)),
                    Item("数据恢复(&R)...", new EventHandler(this.menuItemRestore_Click)),
                    Item("-", null),
                    Item("操作员管理(&U)...", new EventHandler(this.menuItemUserManager_Click)),
                    Item("页面设置(&P)...", new EventHandler(this.menuItemPageSetup_Click)),
                    Item("-", null),
                    Item("退出(&X)", new EventHandler(this.menuItemExit_Click)) }),
                new MenuItem("帐户(&A)", new MenuItem[] {
                    Item("新建帐户组(&G)...", new EventHandler(this.menuItemNewGroup_Click)),
                    Item("删除帐户组", new EventHandler(this.menuItemDeleteGroup_Click)),
                    Item("-", null),
                    Item("新建帐户(&N)...", new EventHandler(this.menuItemNewAccount_Click)),
                    Item("删除帐户", new EventHandler(this.menuItemDeleteAccount_Click)),
                    Item("重命名(&M)", new EventHandler(this.menuItemRename_Click)),
                    Item("-", null),
                    Item("解锁帐户(&U)...", new EventHandler(this.menuItemUnlock_Click)),
                    Item("锁定帐户(&L)", new EventHandler(this.menuItemLock_Click)) }),
                new MenuItem("发票(&F)", new MenuItem[] {
                    this.menuItemEdit,
                    this.menuItemDelete,
                    Item("台帐查询(&Q)...", new EventHandler(this.menuItemQuery_Click)),
                    Item("刷新(&R)", new EventHandler(this.menuItemRefresh_Click)),
                    Item("打印(&P)...", new EventHandler(this.menuItemPrint_Click)),
                    Item("-", null),
                    Item("清理图片...", new EventHandler(this.menuItemClearPic_Click)),
                    Item("已发送待认证数据重发...", new EventHandler(this.menuItemResend_Click)) }),
                new MenuItem("查看(&V)", new MenuItem[] {
                    Item("发票台账", new EventHandler(this.menuItemViewFPTZ_Click)),
                    Item("收件箱", new EventHandler(this.menuItemViewSJX_Click)),
                    Item("已发件", new EventHandler(this.menuItemViewYFJ_Click)),
                    Item("-", null),
                    Item("认证未通过", new EventHandler(this.menuItemViewRZWTG_Click)),
                    Item("未收到回执", new EventHandler(this.menuItemViewWSHZ_Click)),
                    Item("处理异常", new EventHandler(this.menuItemViewCLYC_Click)) }),
                new MenuItem("向导(&W)", new MenuItem[] {
                    Item("扫描录入", new EventHandler(this.view_OnSaoMiaoLuRu)),
                    Item("发送数据", new EventHandler(this.view_OnFaSongShuJu)),
                    Item("收取回执", new EventHandler(this.view_OnShouQuHuiZhi)),
                    Item("清单打印", new EventHandler(this.view_OnQinDanDaYin)) }),
                new MenuItem("代理(&P)", new MenuItem[] {
                    Item("认证情况清单(&Q)...", new EventHandler(this.menuItemProxyRZQKQD_Click)),
                    Item("自动收取回执(&R)...", new EventHandler(this.menuItemProxyAutoReceive_Click)) }) { Visible = manager.RunAsProxy } });

            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            this.toolBar.ShowToolTips = true;
            this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            AddToolBarButton("扫描录入", new EventHandler(this.view_OnSaoMiaoLuRu));
            AddToolBarButton("发送数据", new EventHandler(this.view_OnFaSongShuJu));
            AddToolBarButton("收取回执", new EventHandler(this.view_OnShouQuHuiZhi));
            AddToolBarButton("清单打印", new EventHandler(this.view_OnQinDanDaYin));
            this.toolBar.Buttons.Add(new ToolBarButton() { Style = ToolBarButtonStyle.Separator });
            this.toolBarButtonEdit = AddToolBarButton("修改", new EventHandler(this.menuItemEdit_Click));
            this.toolBarButtonDelete = AddToolBarButton("删除", new EventHandler(this.menuItemDelete_Click));
            this.toolBarButtonQuery = AddToolBarButton("查询", new EventHandler(this.menuItemQuery_Click));
            AddToolBarButton("刷新", new EventHandler(this.menuItemRefresh_Click));
            AddToolBarButton("打印", new EventHandler(this.menuItemPrint_Click));

            this.statusBar.Text = "就绪";
            this.ClientSize = new System.Drawing.Size(1000, 680);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.statusBar);
            this.Menu = this.mainMenu;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "增值税专用发票认证";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 代理版：待办清单在视图旁的页里；双击一行转到该帐户的视图
        /// </summary>
        private void AddToDoLists(Control viewControl)
        {
            // UserControlToDoList1 starts on the current group: the first one until the tree selects another.
            if (manager.CurrentGroup == null)
                manager.SetCurrentGroup(this, (Group)manager.Groups[0]);
            UserControlToDoList1 toDoList1 = new UserControlToDoList1();
            UserControlToDoList2 toDoList2 = new UserControlToDoList2();
            // Both lists share the Print and RZBF handlers; only the first list is wired for WSHZ.
            toDoList1.Print += new EventHandler(this.toDoList_Print);
            toDoList1.RZBF += new EventHandler(this.toDoList_RZBF);
            toDoList1.WSHZ += new EventHandler(this.toDoList_WSHZ);
            toDoList2.Print += new EventHandler(this.toDoList_Print);
            toDoList2.RZBF += new EventHandler(this.toDoList_RZBF);
            this.tabControlProxy = new TabControl();
            this.tabControlProxy.Dock = DockStyle.Fill;
            // Titles and pages match by index, so the view is always on tab 0, the tab
            // SelectToDoAccount switches to.
            string[] titles = new string[] { "帐户", "待办清单", "今日待办" };
            Control[] pages = new Control[] { viewControl, toDoList1, toDoList2 };
            for (int i = 0; i < pages.Length; i++)
            {
                this.tabControlProxy.TabPages.Add(titles[i]);
                // Adding the view to a tab page takes it out of the form's own controls.
                this.tabControlProxy.TabPages[i].Controls.Add(pages[i]);
                pages[i].Dock = DockStyle.Fill;
            }
            this.Controls.Add(this.tabControlProxy);
            // Brought to the front for the same docking order as the view in the constructor.
            this.tabControlProxy.BringToFront();
        }

        /// <summary>
        /// The to-do lists name the account by its NSRSBH (the sender): its node is selected in the
        /// view's tree and the view's page shown.
        /// </summary>
        private bool SelectToDoAccount(object nsrsbh)
        {
            // Stops at the first loaded account whose NSRSBM matches; a sender that is not a
            // string becomes null, and with no match the method returns false so the calling
            // handler does nothing.
            foreach (Account account in manager.AccountHashtable.Values)
                if (account.Nsrsbm == nsrsbh as string)
                {
                    // Shows the account tab, then lets the view select the account under its
                    // group.
                    this.tabControlProxy.SelectedIndex = 0;
                    view.SelectGroupNode(account.Group, account);
                    return true;
                }
            return false;
        }

        private void toDoList_Print(object sender, EventArgs e)
        {
            if (!SelectToDoAccount(sender))
                return;
            // Shows the ledger before the print-list job, which repeats the current-account and
            // unlock check.
            view.ViewFPTZ();
            view_OnQinDanDaYin(sender, e);
        }

        private void toDoList_RZBF(object sender, EventArgs e)
        {
            if (SelectToDoAccount(sender))
                view.ViewRZWTG();
        }

        private void toDoList_WSHZ(object sender, EventArgs e)
        {
            if (SelectToDoAccount(sender))
                view.ViewWSHZ();
        }

        private void menuItemProxyRZQKQD_Click(object sender, EventArgs e)
        {
            using (FormProxyRZQKQD form = new FormProxyRZQKQD())
                form.ShowDialog(this);
        }

        private void menuItemProxyAutoReceive_Click(object sender, EventArgs e)
        {
            FormProxyAutoReceive.ShowAsAuto();
        }

        private ToolBarButton AddToolBarButton(string text, EventHandler action)
        {
            ToolBarButton button = new ToolBarButton(text);
            this.toolBar.Buttons.Add(button);
            toolBarActions[button] = action;
            return button;
        }

        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            EventHandler action = toolBarActions[e.Button] as EventHandler;
            if (action != null)
                action(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Edit and delete as the view allows them for the selected node; query, as 台帐查询 in
        /// the menu, whenever there is a current account.
        /// </summary>
        private void UpdateUI()
        {
            menuItemEdit.Enabled = toolBarButtonEdit.Enabled = view.AllowEdit;
            menuItemDelete.Enabled = toolBarButtonDelete.Enabled = view.AllowDelete;
            toolBarButtonQuery.Enabled = manager.CurrentAccount != null;
            Account account = manager.CurrentAccount;
            // With Dzbszhh A01 and NSRMC N1 the text becomes 当前帐户：A01  N1; with no current account
            // it returns to 就绪.
            statusBar.Text = account == null ? "就绪" : "当前帐户：" + account.Dzbszhh + "  " + account.NSRMC;
            // The view's wizard is refreshed on every UI update, renames included.
            view.RefreshWizard();
        }

        private void view_OnUIUpdate(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void view_OnGroupNameChange(object sender, EventArgs e)
        {
            view.RefreshGroupList();
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuItemEdit_Click(object sender, EventArgs e)
        {
            view.Edit();
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            view.Delete();
        }

        private void menuItemQuery_Click(object sender, EventArgs e)
        {
            if (CurrentAccountUnlocked())
                view.TaiZhangChaXun();
        }

        private void menuItemRefresh_Click(object sender, EventArgs e)
        {
            // The ledger's pages read the database again (the query page keeps its result).
            manager.TZWFSDataValid = manager.TZWSHZDataValid = manager.TZRZWTGDataValid = manager.TZRZTGDataValid
                = manager.TZQTFPDataValid = manager.TZCLZTDataValid = false;
            view.RefreshData();
        }

        private void menuItemViewFPTZ_Click(object sender, EventArgs e)
        {
            view.ViewFPTZ();
        }

        private void menuItemViewSJX_Click(object sender, EventArgs e)
        {
            view.ViewSJX();
        }

        private void menuItemViewYFJ_Click(object sender, EventArgs e)
        {
            view.ViewYFJ();
        }

        private void menuItemViewRZWTG_Click(object sender, EventArgs e)
        {
            view.ViewRZWTG();
        }

        private void menuItemViewWSHZ_Click(object sender, EventArgs e)
        {
            view.ViewWSHZ();
        }

        private void menuItemViewCLYC_Click(object sender, EventArgs e)
        {
            view.ViewCLYC();
        }

        /// <summary>
        /// The jobs on an account need it selected and, when it is protected, unlocked.
        /// </summary>
        private bool CurrentAccountUnlocked()
        {
            Account account = manager.CurrentAccount;
            if (account == null)
            {
                MessageBox.Show(this, "请先选择一个帐户。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // With an account present the view decides; a false result stops the caller's job.
            return view.UnLockAccount(account);
        }

        private void menuItemUnlock_Click(object sender, EventArgs e)
        {
            if (CurrentAccountUnlocked())
                view.ViewFPTZ();
        }

        private void menuItemLock_Click(object sender, EventArgs e)
        {
            view.RefreshImage();
        }

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            view.ReName();
        }

        private void menuItemNewGroup_Click(object sender, EventArgs e)
        {
            using (FormNewAccount form = new FormNewAccount(null))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                view.NewGroup(form.NewGroup());
            }
        }

        private void menuItemDeleteGroup_Click(object sender, EventArgs e)
        {
            Group group = manager.CurrentGroup;
            TreeNode groupNode = view.GroupNode;
            // Needs both the Manager's current group and the view's tree node for it; with either
            // missing nothing happens.
            if (group == null || groupNode == null)
                return;
            // The default group and any group still holding accounts are refused before the user
            // is asked.
            if (manager.IsDefaultGroup(group.GroupName) || group.Accounts.Count > 0)
            {
                MessageBox.Show(this, "只能删除没有帐户的帐户组，默认组不能删除。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show(this, "确实要删除帐户组“" + group.GroupCaption + "”吗？", Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            DataRow row = manager.DataSetManager.DataTableGroup.GetGroupRow(group.GroupName);
            if (row != null)
            {
                // AcceptChanges runs after UpdateGroupSet: once accepted, a deleted row is removed
                // from the table and no longer carries its Deleted state.
                row.Delete();
                new InvoiceData().UpdateGroupSet();
                manager.DataSetManager.DataTableGroup.AcceptChanges();
            }
            // The in-memory list, the tree and the group list are updated even when no table row
            // was found.
            manager.Groups.Remove(group);
            view.DeleteGroup(groupNode);
            view.RefreshGroupList();
            // The deleted group was the current one, so the first remaining group becomes current.
            manager.SetCurrentGroup(this, (Group)manager.Groups[0]);
        }

        private void menuItemNewAccount_Click(object sender, EventArgs e)
        {
            // With no current group the new account goes into the first group.
            Group group = manager.CurrentGroup ?? (Group)manager.Groups[0];
            using (FormNewAccount form = new FormNewAccount(group))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                Account account = form.NewAccount();
                // The HY view adds the account to its tree on the Manager's OnNewAccount.
                if (view is UserControlPrisavex)
                    view.NewAccount(account, true);
            }
        }

        private void menuItemDeleteAccount_Click(object sender, EventArgs e)
        {
            Account account = manager.CurrentAccount;
            // With no current account nothing happens; the view deletes by the account's NSRSBM.
            if (account != null)
                view.DeleteAccount(account.Nsrsbm);
        }

        private void menuItemBackup_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "备份文件(*.zip)|*.zip";
                // Suggests a name stamped with today's date in yyyyMMdd form.
                dialog.FileName = "wsrzdbbackup" + DateTime.Now.ToString("yyyyMMdd") + ".zip";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                using (FormBackupProgress form = new FormBackupProgress())
                {
                    // The progress form gets the account number, folder and file name through its
                    // labels; with no current account the account label stays empty.
                    form.labelZH.Text = manager.CurrentAccount == null ? "" : manager.CurrentAccount.Dzbszhh;
                    form.labelPath.Text = Path.GetDirectoryName(dialog.FileName);
                    form.labelFileName.Text = Path.GetFileName(dialog.FileName);
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// After a restore the groups and accounts are read again: the window closes and Main opens
        /// it anew.
        /// </summary>
        private void menuItemRestore_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "备份文件(*.zip)|*.zip";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                using (FormRestoreProgress form = new FormRestoreProgress())
                {
                    form.labelZH.Text = manager.CurrentAccount == null ? "" : manager.CurrentAccount.Dzbszhh;
                    form.labelFileName.Text = dialog.FileName;
                    form.ShowDialog(this);
                    // Not a backup: nothing was restored.
                    if (form.RestoreThread == null)
                        return;
                }
            }
            // Set before Close so the value is in place when the window has closed.
            StartMode = RalnevioStartMode.Restart;
            Close();
        }

        private void menuItemUserManager_Click(object sender, EventArgs e)
        {
            using (FormMultiUserManager form = new FormMultiUserManager())
                form.ShowDialog(this);
        }

        private void menuItemPageSetup_Click(object sender, EventArgs e)
        {
            using (FormPrintSetUp form = new FormPrintSetUp())
                form.ShowDialog(this);
        }

        /// <summary>
        /// Previews the current view's first grid with the page settings.
        /// </summary>
        private void menuItemPrint_Click(object sender, EventArgs e)
        {
            ArrayList grids = view.GetPrintGrid();
            if (grids != null)
                foreach (object control in grids)
                {
                    DataGrid grid = control as DataGrid;
                    // Skips anything that is not a DataGrid or has no table style, since the
                    // preview uses the first style.
                    if (grid == null || grid.TableStyles.Count == 0)
                        continue;
                    new Print.Print(grid, grid.TableStyles[0], this, null, null, grid.CaptionText).PrintPreview();
                    // Only the first printable grid is previewed; the message below is reached
                    // when none qualifies or the view returns null.
                    return;
                }
            MessageBox.Show(this, "当前页没有可打印的列表。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void menuItemClearPic_Click(object sender, EventArgs e)
        {
            if (!CurrentAccountUnlocked())
                return;
            using (FormClearPic form = new FormClearPic())
                form.ShowDialog(this);
            // Reloads the view whatever the dialog returned.
            view.RefreshData();
        }

        /// <summary>
        /// Logs in first: the dialog lists the batches older than the server's resend interval.
        /// </summary>
        private void menuItemResend_Click(object sender, EventArgs e)
        {
            // Unlock, then login; a failure or cancel at either step stops here before the batch
            // dialog opens.
            if (!CurrentAccountUnlocked() || !Login(manager.CurrentAccount))
                return;
            // Sends the chosen batch again only when the dialog returns OK.
            using (FormDRZSJCF form = new FormDRZSJCF())
                if (form.ShowDialog(this) == DialogResult.OK)
                    Send(form.FSPC);
        }

        /// <summary>
        /// Scans invoices into the current account's ledger as not yet sent.
        /// </summary>
        private void view_OnSaoMiaoLuRu(object sender, EventArgs e)
        {
            if (!CurrentAccountUnlocked())
                return;
            using (FormTssm form = new FormTssm())
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // The scanned row is stored only on OK; the ledger is then shown and reloaded so
                // the new row appears.
                InvoiceData.Instance.InsertSMLR(form.userControlSglr1.DataRow);
            }
            view.ViewFPTZ();
            view.RefreshData();
        }

        /// <summary>
        /// Logs the current account in to the tax server with its CA key password.
        /// </summary>
        private bool Login(Account account)
        {
            // A null answer means the prompt was cancelled, and no login is tried.
            string password = FormAccountPassword.AskPassword("请输入帐户“" + account.Dzbszhh + "”的证书口令：", this);
            if (password == null)
                return false;
            account.Password = password;
            LoginProgress login = new LoginProgress();
            login.Account = account;
            login.LoginReceiveProgressForm = this;
            login.ServerURL = manager.WZ.ServerURL;
            Cursor = Cursors.WaitCursor;
            try
            {
                // The finally restores the cursor even if Start throws; the exception then reaches
                // the caller.
                login.Start();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // A failed login shows the server's message and returns false, which stops the send or
            // receive.
            if (!login.LoginFlag)
                MessageBox.Show(this, login.LoginProgressMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return login.LoginFlag;
        }

        private void view_OnFaSongShuJu(object sender, EventArgs e)
        {
            // Login, with its password prompt, runs only after the current account is unlocked;
            // null asks Send for the unsent invoices.
            if (CurrentAccountUnlocked() && Login(manager.CurrentAccount))
                Send(null);
        }

        /// <summary>
        /// Uploads the account's invoices not yet sent, or with fspc that batch again (Account.SendRZSJ).
        /// </summary>
        private void Send(string fspc)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                int sent = manager.CurrentAccount.SendRZSJ(fspc);
                // A count of 3 shows 已发送发票 3 份，请稍后收取回执。; 0 reports that nothing was pending.
                statusBar.Text = sent == 0 ? "没有尚未发送的发票。" : "已发送发票 " + sent + " 份，请稍后收取回执。";
                view.RefreshAfterSend();
            }
            catch (Exception ex)
            {
                // A failure is shown in a box instead of being thrown, and the view is not
                // refreshed.
                MessageBox.Show(this, "发送失败：" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void view_OnShouQuHuiZhi(object sender, EventArgs e)
        {
            if (!CurrentAccountUnlocked() || !Login(manager.CurrentAccount))
                return;
            Cursor = Cursors.WaitCursor;
            try
            {
                // The callback writes each progress message to the status bar and pumps the
                // message loop so the text is painted while receiving is still running.
                int received = manager.CurrentAccount.ReceiveHZ(delegate(string message) { statusBar.Text = message; Application.DoEvents(); });
                view.ViewSJX();
                // Written after switching to the inbox; 0 reports that there was nothing to
                // download.
                statusBar.Text = received == 0 ? "没有可下载的回执。" : "收到回执 " + received + " 封。";
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "收取回执失败：" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void view_OnQinDanDaYin(object sender, EventArgs e)
        {
            // The wizard, the toolbar and the to-do Print path all come here, so each needs an
            // unlocked current account.
            if (!CurrentAccountUnlocked())
                return;
            using (FormDyqd form = new FormDyqd())
                form.ShowDialog(this);
        }
    }
}
