/*
 * Hosts the account tree, with a wizard panel under it, on the left, and a right-hand content
 * panel that shows one of five detail controls chosen by the type of the selected tree node.
 * Selecting a node writes the current account and group into the shared manager singleton, then
 * brings the matching control to the front, refreshes it, and raises AfterAccountTreeSelected and
 * OnUIUpdate. Host commands such as Delete, Edit, the View methods and renames go either to the
 * tree or to the detail control for the selected node type. Events from the wizard and child
 * controls are raised again as this control's own events. LoadAccounts fills the tree and
 * subscribes to the manager's selection events, so it has to run after construction.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.UIControl;
using Prisavex.Ralnevio.Proxy;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.Util;
using TeamEngine.Messenger;

namespace Prisavex.Ralnevio.MainFrame
{
    /// <summary>
    /// Main account view. Most public methods act on the tree's currently selected node, so their
    /// effect depends on what the user last selected.
    /// </summary>
    public class UserControlPrisavex : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Left-docked strip that holds the account tree, the splitter and the wizard, which are
        /// docked Fill, Bottom and Bottom.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private TreeViewPrisavexAccountList accountTree;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        /// <summary>
        /// Right-hand area for the detail controls. A detail control is added on the first
        /// selection of its node type and then stays; later selections only bring it to the front.
        /// </summary>
        private System.Windows.Forms.Panel panelContent;
        /// <summary>
        /// The five detail controls are created in the constructor, not in InitializeComponent, so
        /// their event handlers are wired there too.
        /// </summary>
        private UserControlGroup userControlGroup;
        private UserControlAccountDefault userControlAccountDefault;
        private UserControlSJXLB userControlAccountSJXLB;
        private UserControlYFJLB userControlAccountYFJLB;
        private UserControlFPTZLB userControlFPTZLB;
        /// <summary>
        /// The wizard is the only child control besides the tree and splitters that
        /// InitializeComponent creates and wires.
        /// </summary>
        private UserControlWizard userControlWizard;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public UserControlPrisavex()
        {
            // DoEvents between each costly creation step lets pending window messages run while
            // the control is built.
            Application.DoEvents();
            InitializeComponent();
            Application.DoEvents();
            this.userControlAccountDefault = new UserControlAccountDefault();
            Application.DoEvents();
            userControlAccountSJXLB = new UserControlSJXLB();
            Application.DoEvents();
            userControlAccountYFJLB = new UserControlYFJLB();
            Application.DoEvents();
            userControlFPTZLB = new UserControlFPTZLB();
           
            Application.DoEvents();
            userControlGroup = new UserControlGroup();
            Application.DoEvents();
            // Group data is loaded here, at construction, before LoadAccounts has put anything in
            // the tree.
            userControlGroup.LoadGroupData();

            // These handlers are attached here because the detail controls do not exist until the
            // lines above, and the tree's custom events are not wired by the designer code.
            this.accountTree.OnAccountNameChanged += new System.EventHandler(this.accountTree_OnAccountNameChanged);
            this.accountTree.OnGroupNameChange += new System.EventHandler(this.accountTree_OnGroupNameChange);
            this.accountTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.accountTree_BeforeExpand);
            this.userControlAccountDefault.OnSwitchViewRZBFFS += new System.EventHandler(this.userControlAccountDefault_OnSwitchViewRZBFFS);
            this.userControlAccountDefault.OnSwitchViewWFFS += new System.EventHandler(this.userControlAccountDefault_OnSwitchViewWFFS);
            this.userControlAccountDefault.OnSwitchViewWSDHZFS += new System.EventHandler(this.userControlAccountDefault_OnSwitchViewWSDHZFS);
            this.userControlFPTZLB.OnUpdateUI += new EventHandler(userControlFPTZLB_OnUpdateUI);
            this.userControlAccountYFJLB.OnEditRZWTGFP += new EventHandler(userControlAccountYFJLB_OnEditRZWTGFP);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose still runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.accountTree = new Prisavex.Ralnevio.UIControl.TreeViewPrisavexAccountList();           
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.userControlWizard = new Prisavex.Ralnevio.UIControl.UserControlWizard();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.accountTree);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.userControlWizard);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 368);
            this.panel1.TabIndex = 0;
            // 
            // accountTree
            // 
            this.accountTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.accountTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.accountTree.HideSelection = false;
            this.accountTree.Location = new System.Drawing.Point(0, 0);
            this.accountTree.Name = "accountTree";
            this.accountTree.Size = new System.Drawing.Size(200, 96);
            this.accountTree.TabIndex = 0;
            this.accountTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.accountTree_AfterSelect);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.MidnightBlue;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 96);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(200, 24);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            this.splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter1_Paint);
            // 
            // userControlWizard
            // 
            this.userControlWizard.BackColor = System.Drawing.Color.White;
            this.userControlWizard.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.userControlWizard.Location = new System.Drawing.Point(0, 120);
            this.userControlWizard.Name = "userControlWizard";
            this.userControlWizard.Size = new System.Drawing.Size(200, 248);
            this.userControlWizard.TabIndex = 1;
            this.userControlWizard.OnShouQuHuiZhi += new System.EventHandler(this.userControlWizard_OnShouQuHuiZhi);
            this.userControlWizard.OnSaoMiaoLuRu += new System.EventHandler(this.userControlWizard_OnSaoMiaoLuRu);
            this.userControlWizard.OnFaSongShuJu += new System.EventHandler(this.userControlWizard_OnFaSongShuJu);
            this.userControlWizard.OnQinDanDaYin += new System.EventHandler(this.userControlWizard_OnQinDanDaYin);
           
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(200, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 368);
            this.splitter2.TabIndex = 1;
            this.splitter2.TabStop = false;
            // 
            // panelContent
            // 
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(203, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(349, 368);
            this.panelContent.TabIndex = 2;
            // 
            // UserControlPrisavex
            // 
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panel1);
            this.Name = "UserControlPrisavex";
            this.Size = new System.Drawing.Size(552, 368);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 加载所有帐户组
        /// </summary>
        public void LoadAccounts()
        {
            // The manager is a singleton, so this is the same instance the manager property and
            // the selection handlers use.
            Manager.Manager manager = Manager.Manager.GetManagerInstance();

            // With no request account, the tree gets an empty string instead of a taxpayer code.
            accountTree.TENsrsbm = TEConnection.RequestAccount == null ? string.Empty : TEConnection.RequestAccount.Nsrsbm;

            // Each group is loaded into the tree in turn. DoEvents between groups keeps the UI
            // responsive while the list grows.
            foreach (Group group in Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().Groups)
            {
                Application.DoEvents();
                accountTree.LoadGroups(group);
            }

            // The manager events are subscribed here, not in the constructor, so manager selection
            // changes reach this control only once LoadAccounts has run. Each call adds the
            // handlers again.
            manager.OnAccountSelectChanged += new System.EventHandler(this.manager_OnAccountSelectChanged);
            manager.OnGroupSelectChanged += new System.EventHandler(this.manager_OnGroupSelectChanged);
        }

        //新建账户时执行相应内容
        public void NewAccount(Account account, bool selectNewNode)
        {
            // The tree adds the node and, when selectNewNode is true, selects it. On a Manage-type
            // installation the group view's list and account data are reloaded as well.
            accountTree.NewAccount(account, selectNewNode);
			//如果是管理机  还需要刷新界面
			if(manager.VersionType == VersionType.Manage)
			{
				userControlGroup.RefreshGroupList();
				userControlGroup.RefreshAccountsData();
			}
        }

        private void splitter1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // White text is drawn at offset (4, 6) onto the dark splitter so it works as a caption
            // bar for the wizard. The brush is disposed once the string is drawn.
            Brush br = new SolidBrush(Color.White);
            e.Graphics.DrawString("网上认证向导", this.Font, br, 4, 6);
            br.Dispose();
        }

        /// <summary>
        /// Always true: Delete itself decides, by node type, whether anything can be deleted.
        /// </summary>
        public bool AllowDelete
        {
            get
            {
                return true;
            }
        }

        public bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike delete and edit, query permission comes from the ledger control's own state.
        /// </summary>
        public bool AllowQuery
        {
            get
            {
                return this.userControlFPTZLB.AllowQuery;
            }
        }

        /// <summary>
        /// 删除当前所选节点代表的发票或组
        /// </summary>
        public void Delete()
        {
            // Dispatch by the selected node's type. RZWTG and YFJ nodes share the YFJ list
            // control. Any other type, an Account node for example, ends up in default and only
            // shows a message.
            switch (accountTree.GetNodeType(this.accountTree.SelectedNode))
            {
                case NodeType.FPTZ:
                   userControlFPTZLB.Delete();
                    break;
                case NodeType.RZWTG:
                case NodeType.YFJ:
                    userControlAccountYFJLB.DeleteFP();
                    break;
                case NodeType.SJX:
                    userControlAccountSJXLB.DeleteFP();
                    break;
                case NodeType.Group:
                    userControlGroup.DeleteFP();
                    break;
                default:
                    MessageBox.Show(this,"不能删除该数据！",Application.ProductName, MessageBoxButtons.OK,  MessageBoxIcon.Information);
                    break;
            }
        }

        /// <summary>
        /// 修改当前所选节点代表的发票或组
        /// </summary>
        public void Edit()
        {
            // Same mapping as Delete: RZWTG and YFJ go to the YFJ control, and unlisted types such
            // as Account show a message.
            switch (accountTree.GetNodeType(this.accountTree.SelectedNode))
            {
                case NodeType.FPTZ:
                    userControlFPTZLB.Edit();
                    break;
                case NodeType.SJX:
                    userControlAccountSJXLB.EditFP();
                    break;
                case NodeType.RZWTG:
                case NodeType.YFJ:
                    userControlAccountYFJLB.EditFP();
                    break;
                case NodeType.Group:
                    userControlGroup.EditFP();
                    break;
                default:
                    MessageBox.Show(this,"不能修改该数据！",Application.ProductName, MessageBoxButtons.OK,  MessageBoxIcon.Information);
                    break;
            }
        }   

        #region 事件声明

        /// <summary>
        /// Raised after every node-driven refresh, with null event args.
        /// </summary>
        public event EventHandler  AfterAccountTreeSelected;

        private void accountTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The current account is set before the current group. The tree is passed as the
            // source, and manager_OnGroupSelectChanged skips reselecting the tree when the tree is
            // the sender.
            Manager.Manager.GetManagerInstance().CurrentAccount = accountTree.GetCurrentAccount();
            Manager.Manager.GetManagerInstance().SetCurrentGroup(this.accountTree, accountTree.GetCurrentGroup());
            RefreshUserControlByTreeNode();
        }
      
        /// <summary>
        /// Brings the detail control for the selected node forward, then refreshes it. Every listed
        /// case except SJX stops the SJX control's timer, so that timer is only left as it is while
        /// its own view is shown. For an unlisted node type, no control is switched, but
        /// RefreshData and both events still run.
        /// </summary>
        public void RefreshUserControlByTreeNode()
        {
            switch (accountTree.GetNodeType(accountTree.SelectedNode))
            {
                case NodeType.FPTZ:
                    this.userControlAccountSJXLB.StopTimer();
                    // Contains guards against adding the same control twice. It is docked Fill
                    // just before it is added, so all added controls overlap, and BringToFront
                    // decides which one is visible.
                    if (!this.panelContent.Controls.Contains(this.userControlFPTZLB))
                    {
                        this.userControlFPTZLB.Dock = DockStyle.Fill;
                        this.panelContent.Controls.Add(this.userControlFPTZLB);
                    }
                    this.userControlFPTZLB.BringToFront();
                    break;
                case NodeType.SJX:
                    if (!this.panelContent.Controls.Contains(this.userControlAccountSJXLB))
                    {
                        this.userControlAccountSJXLB.Dock = DockStyle.Fill;
                        this.panelContent.Controls.Add(this.userControlAccountSJXLB);
                    }
                    this.userControlAccountSJXLB.BringToFront();
                    break;
                case NodeType.RZWTG:
                case NodeType.YFJ:
                    this.userControlAccountSJXLB.StopTimer();
                    if (!this.panelContent.Controls.Contains(this.userControlAccountYFJLB))
                    {
                        this.userControlAccountYFJLB.Dock = DockStyle.Fill;
                        this.panelContent.Controls.Add(this.userControlAccountYFJLB);
                    }
                    this.userControlAccountYFJLB.BringToFront();
                    break;
                case NodeType.Account:
                    this.userControlAccountSJXLB.StopTimer();
                    if (!this.panelContent.Controls.Contains(this.userControlAccountDefault))
                    {
                        this.userControlAccountDefault.Dock = DockStyle.Fill;
                        this.panelContent.Controls.Add(this.userControlAccountDefault);
                    }
                    this.userControlAccountDefault.BringToFront();
                    break;
                case NodeType.Group:
                    this.userControlAccountSJXLB.StopTimer();
                    if (!this.panelContent.Controls.Contains(this.userControlGroup))
                    {
                        this.userControlGroup.Dock = DockStyle.Fill;
                        this.panelContent.Controls.Add(this.userControlGroup);
                    }
                    this.userControlGroup.BringToFront();
                    break;
            }

           // Runs after the switch so the control that was just brought forward loads data for the
           // new selection.
           RefreshData();

            if (this.AfterAccountTreeSelected != null)
            {
                this.AfterAccountTreeSelected(this, null);
            }

            // Raised after AfterAccountTreeSelected, again with null args, so toolbars can re-read
            // flags such as AllowQuery.
            if (this.OnUIUpdate != null)
            {
                this.OnUIUpdate(this, null);
            }
        }  

        /// <summary>
        /// Collects the grids to print from every control ever added to panelContent, including
        /// those hidden behind the front one. For the ledger control it looks inside each
        /// UserControlFptz child at its current page. If that page is a UserControlTZCX, its own
        /// print list is returned at once and the rest of the scan is abandoned. Otherwise only
        /// direct DataGrid children are gathered. For example, one grid in the group view and two
        /// in the SJX view produce one list of three. If no grid is found, the result is null, not
        /// an empty list.
        /// </summary>
        public System.Collections.ArrayList GetPrintGrid()
        {
            System.Collections.ArrayList result =null;
            // Controls are walked in collection order, so grids appear in the result in the order
            // their parents were added.
            for (int i = 0; i < this.panelContent.Controls.Count; i++)
            {
                Control c = this.panelContent.Controls[i];
                if (c is UserControlFPTZLB)
                {
                    for (int j = 0; j < c.Controls.Count; j++)
                    {
                        Control control = c.Controls[j];
                        if (control is UserControlFptz)
                        {
                            UserControlFptz userControlFptz = (UserControlFptz)control;
                            UserControl userControl = userControlFptz.GetCurrentControl();
                            if (userControl is UserControlTZCX)
                                return ((UserControlTZCX)userControl).PrintControlList ;
                            // Only direct DataGrid children of the page are collected; grids
                            // nested deeper inside panels are not.
                            if (userControl != null)
                            {
                                for (int k = 0; k < userControl.Controls.Count; k++)
                                {
                                    Control childControl = userControl.Controls[k];
                                    if (childControl is DataGrid)
                                    {
                                        if (result == null)
                                        {
                                            result = new System.Collections.ArrayList();
                                        }
                                        result.Add(childControl);
                                    }                                  
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (c is UserControlTZCX)
                        return ((UserControlTZCX)c).PrintControlList;
                    else if (c is UserControl)
                    {
                        for (int k = 0; k < c.Controls.Count; k++)
                        {
                            Control childControl = c.Controls[k];
                            if (childControl is DataGrid)
                            {
                                if (result == null)
                                {
                                    result = new System.Collections.ArrayList();
                                }
                                result.Add(childControl);
                            }                               
                        }
                    }
                }
            }
            // Null here means no grid was found anywhere.
            return result;
        }

        public void ViewFPTZ()
        {
            // The view methods only move the tree selection; the panel switch follows from the
            // tree's selection handling.
            accountTree.SelectToSendBox();
        }

        public void ViewSJX()
        {
            accountTree.SelectReceivedBox();
        }

        public void ViewYFJ()
        {
            accountTree.SelectSentBox();
        }

        public void ViewRZWTG()
        {
            // The ledger's view is switched before the ledger node is selected. TaiZhangChaXun
            // uses the opposite order.
            userControlFPTZLB.SwitchViewRZWTG();
            ViewFPTZ();
        }

        public void ViewWSHZ()
        {
            userControlFPTZLB.SwitchViewWSHZ();
            ViewFPTZ();
        }

        public void ViewCLYC()
        {
            userControlFPTZLB.SwitchViewCLYC();
            ViewFPTZ();
        }

        public void ReName()
        {
            accountTree.Rename();
        }

        public void DeleteAccount(string nsrsbm)
        {
            // The tree deletes its currently selected account; the code passed in is not read.
            accountTree.DeleteAccount();
        }

        private void accountTree_OnAccountNameChanged(object sender, System.EventArgs e)
        {
            // The default account view is updated before listeners hear of the rename. The tree
            // stays the sender.
            this.userControlAccountDefault.UpdateUI();
            if (OnAccountNameChanged != null)
            {
                OnAccountNameChanged(sender, e);
            }
        }

        private void accountTree_OnGroupNameChange(object sender, System.EventArgs e)
        {
            if (OnGroupNameChange != null)
            {
                OnGroupNameChange(sender, e);
            }
        } 

        public void RefreshImage()
        {
            accountTree.RefreshSecurityImage();
        }

       /// <summary>
        /// 解锁当前帐户，输入帐户密码（或者操作员密码）
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public bool UnLockAccount(Account account)
        {
            // Uses the tree's selected node for the lock check and for the icon update.
            return UnlockAccount(account, accountTree.SelectedNode);
        }

        /// <summary>
        /// 解锁帐户如果第一次操作的话，要求登录密码
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool UnlockAccount(Account account, TreeNode node)
        {
            // Prompts for a password only when the account is still locked. When validation
            // succeeds, the node's icon changes to show it unlocked. A failed or cancelled
            // validation returns false and leaves the icon as it was.
            if (!IsAccountUnlocked(account, node))
                if (FormAccountPassword.ValidateUser(account, this))
                {
                    UnlockAccountNode(node);
                    return true;
                }
                else
                    return false;
            return true;
        }

        //解锁帐户的时候，更改帐户的显示图标
        private void UnlockAccountNode(TreeNode node)
        {
            // Image index 12 is used when the node's account has the same taxpayer code as the
            // connection's request account, 7 otherwise. IsAccountUnlocked does not treat either
            // index as locked.
            node.SelectedImageIndex =node.ImageIndex = TEConnection.RequestAccount != null && TEConnection.RequestAccount.Nsrsbm == (node.Tag as Account).Nsrsbm ? 12 : 7;
        }

        /// <summary>
        ///  确认当前帐户是否解锁
        /// </summary>
        /// <param name="account"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool IsAccountUnlocked(Account account, TreeNode node)
        {
            // Lock state comes from the node's icon, not from a stored flag. A null account counts
            // as locked, and an account without password protection counts as unlocked. On an
            // account node, index 6 or 11 means locked, so a protected account whose icon is 11
            // leads to a password prompt. Non-account nodes count as unlocked.
            if (account == null)
                return false;
            if (!account.UsePasswordProtect)
                return true;
            if (accountTree.IsAccountNode(node))
                if (node.ImageIndex == 6 || node.ImageIndex == 11)
                    return false;
                else
                    return true;
            return true;
        }

        /// <summary>
        /// Reads the singleton again on each access instead of caching it in a field.
        /// </summary>
        private Manager.Manager manager
        {
            get
            {
                return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
            }
        }

        /// <summary>
        /// Nothing is reloaded when the selection is cleared. Otherwise the default and ledger
        /// views both load the new account's data, whichever view is in front.
        /// </summary>
        private void manager_OnAccountSelectChanged(object sender, System.EventArgs e)
        {
            if (manager.CurrentAccount != null)
            {
                InvoiceData invoiceData = new InvoiceData();
                userControlAccountDefault.LoadAccountData();
                this.userControlFPTZLB.LoadAccountData();
            }
        }


        public void RefreshAfterSend()
        {
            this.userControlFPTZLB.RefreshAfterSend();
        }


      

        //采集
        private void userControlWizard_OnSaoMiaoLuRu(object sender, System.EventArgs e)
        {
            // The wizard events are only passed up to the host; this control does nothing with
            // them itself.
            if (OnSaoMiaoLuRu != null)
            {
                OnSaoMiaoLuRu(sender, e);
            }
        }

        //发送数据

        private void userControlWizard_OnFaSongShuJu(object sender, System.EventArgs e)
        {
            if (OnFaSongShuJu != null)
            {
                OnFaSongShuJu(sender, e);
            }
        }

        private void userControlWizard_OnShouQuHuiZhi(object sender, System.EventArgs e)
        {
            if (OnShouQuHuiZhi != null)
            {
                OnShouQuHuiZhi(sender, e);
            }
        }

        private void userControlWizard_OnQinDanDaYin(object sender, EventArgs e)
        {
            if (OnQinDanDaYin != null)
            {
                OnQinDanDaYin(sender, e);
            }
        }

        public event EventHandler OnSaoMiaoLuRu;
        public event EventHandler OnFaSongShuJu;
        public event EventHandler OnShouQuHuiZhi;
        public event EventHandler OnQinDanDaYin;

        /// <summary>
        /// Raised both after node-driven refreshes and when the ledger control asks for a UI
        /// update.
        /// </summary>
        public event EventHandler OnUIUpdate;       
        public event EventHandler OnAccountNameChanged;
        public event EventHandler OnGroupNameChange;
        #endregion

        /// <summary>
        /// Expanding an account node needs the account to be unlocked first. If the password check
        /// fails, the expansion is cancelled and the child boxes stay hidden. Other node types
        /// expand without a check.
        /// </summary>
        private void accountTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (accountTree.IsAccountNode(e.Node))
            {
                Account account = e.Node.Tag as Prisavex.Ralnevio.Manager.Account;
                if (!UnlockAccount(account, e.Node))
                    e.Cancel = true;
            }
        }

        public void TaiZhangChaXun()
        {
            // The ledger is shown first: showing it reloads every page, the query's too.
            this.ViewFPTZ();
            this.userControlFPTZLB.TaiZhangChaXun();
        }

        /// <summary>
        /// The partly-sent shortcut on the default view opens the RZWTG view of the ledger.
        /// </summary>
        private void userControlAccountDefault_OnSwitchViewRZBFFS(object sender, System.EventArgs e)
        {
            ViewRZWTG();
        }

        private void userControlAccountDefault_OnSwitchViewWFFS(object sender, System.EventArgs e)
        {
            // Here the ledger node is selected first and the view switched after, the reverse of
            // ViewRZWTG.
            ViewFPTZ();
            userControlFPTZLB.SwitchViewWFFS();
        }

        private void userControlAccountDefault_OnSwitchViewWSDHZFS(object sender, System.EventArgs e)
        {
            ViewFPTZ();
            userControlFPTZLB.SwitchViewWSDHZFS();
        }

        /// <summary>
        /// The ledger control's own sender and args are passed on unchanged.
        /// </summary>
        private void userControlFPTZLB_OnUpdateUI(object sender, EventArgs e)
        {
            if (this.OnUIUpdate != null)
            {
                this.OnUIUpdate(sender, e);
            }
        }

        /// <summary>
        /// Refreshes only the control that matches the selected node type. Group nodes reload
        /// account data, not the group list. Unlisted types refresh nothing.
        /// </summary>
        public void RefreshData()
        {
            switch (accountTree.GetNodeType(accountTree.SelectedNode))
            {
                case NodeType.FPTZ:
                    userControlFPTZLB.RefreshData();
                    break;
                case NodeType.Account:
                    userControlAccountDefault.RefreshData();
                    break;
                case NodeType.YFJ:
                case NodeType.RZWTG:
                    userControlAccountYFJLB.RefreshData();
                    break;
                case NodeType.SJX:
                    userControlAccountSJXLB.RefreshData();
                    break;
                case NodeType.Group:
                    // RefreshGroupList is left out here; renames and new groups call it
                    // themselves.
                    userControlGroup.RefreshAccountsData();
                    break;
            }
        }

        public void RefreshWizard()
        {
            userControlWizard.RefreshData();
        }

        public void RenameAccount(string newAccountName)
        {
            accountTree.RenameAccount(newAccountName);
        }

        public void RenameGroup(string newGroupName)
        {
            // The tree is renamed first, then the group view's list is reloaded so it shows the
            // new name.
            accountTree.RenameGroup(newGroupName);
            userControlGroup.RefreshGroupList();
        }

        public void SelectGroupNode(Group group, Account account)
        {
            accountTree.SelectGroupNode(group, account);
        }

        private void manager_OnGroupSelectChanged(object sender, EventArgs e)
        {
            // The tree or the group view that started the change is not updated again, so each one
            // is set only by the other side. With a null sender, Equals would throw here.
            if (!sender.Equals(accountTree))
                accountTree.SelectGroupNode(Manager.Manager.GetManagerInstance().CurrentGroup, Manager.Manager.GetManagerInstance().CurrentAccount);
            if (!sender.Equals(userControlGroup))
                userControlGroup.Group = Manager.Manager.GetManagerInstance().CurrentGroup;
            // In proxy mode, every group change writes the group caption and group name to the
            // business log.
            if (manager.RunAsProxy)
                StaticLib.WrtieBusinessLog("帐户组名" + manager.CurrentGroup.GroupCaption
                 + " 帐户组编号：" +  manager.CurrentGroup.GroupName);
        }

        public void NewGroup(Group newGroup)
        {
            // The group list is reloaded before the node is added and selected, and the tree then
            // takes focus.
            this.userControlGroup.RefreshGroupList();
            accountTree.NewGroup(newGroup, true);
            accountTree.Select();
        }

        public TreeNode GroupNode
        {
            get
            {
                return accountTree.GroupNode;
            }
        }

        public TreeViewPrisavexAccountList AccountTree
        {
            get
            {
                return accountTree;
            }
        }

        public void DeleteGroup(TreeNode groupNode)
        {
            // Removes the node from the tree's top-level collection only. The group view's list is
            // reloaded separately through RefreshGroupList.
            accountTree.Nodes.Remove(groupNode);
        }

        public void RefreshGroupList()
        {
            userControlGroup.RefreshGroupList();
        }

        /// <summary>
        /// The event's sender carries the invoice key as a string. If the sender is not a string,
        /// EditRZWTGFP gets null. The RZWTG view is shown before the edit starts.
        /// </summary>
        private void userControlAccountYFJLB_OnEditRZWTGFP(object sender, EventArgs e)
        {
            ViewRZWTG();
            userControlFPTZLB.EditRZWTGFP(sender as string);
        }

        
    }

    /// <summary>
    /// The values are set explicitly, so each mode keeps its integer code even if the members are
    /// reordered.
    /// </summary>
    public enum RalnevioStartMode
    {
        Exception = 0,
        Close = 1,
        Restart = 2,
        Normal = 3
    }
}
