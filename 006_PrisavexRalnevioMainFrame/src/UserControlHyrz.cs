/*
 * Hosts an account tree and a wizard on the left and, on the right, one of five list or group
 * views picked by the type of the selected tree node. Selecting a node stores the node's account
 * and group in the shared Manager instance, swaps the view, refreshes it, then raises
 * AfterAccountTreeSelected and OnUIUpdate. Delete, Edit and RefreshData pick their target view by
 * the same node type. Wizard and tree rename events are raised again through public events backed
 * by private delegate fields. Password-protected account nodes must be unlocked before they
 * expand. LoadAccounts fills the tree and starts listening to the manager's selection events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using TeamEngine.Messenger;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Proxy;
using Prisavex.Ralnevio.UIControl;
using Prisavex.Ralnevio.UIControl.HY;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.MainFrame
{
	/// <summary>
	/// The child views are created once and kept in fields; only the one matching the selected node
	/// type sits in panelContent at a time.
	/// </summary>
	public class UserControlHyrz : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
		private TreeViewPrisavexAccountList accountTree;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panelContent;
		private UserControlAccountHYHome  userControlAccountDefault;
		private UserControlSJXLB          userControlAccountSJXLB;
		private UserControlYFJLB          userControlAccountYFJLB;
		private UserControlHYFPTZLB       userControlFPTZLB;
		private UserControlWizard userControlWizard;
		private UserControlGroup userControlGroup;


		/// <summary>
		/// Backing stores for the custom event accessors below; each is null until a handler is
		/// added, so every raise checks for null first.
		/// </summary>
		private EventHandler afterAccountTreeSelected;
		private EventHandler saoMiaoLuRu;
		private EventHandler faSongShuJu;
		private EventHandler shouQuHuiZhi;
		private EventHandler qinDanDaYin;
		private EventHandler uiUpdate;
		private EventHandler accountNameChanged;
		private EventHandler groupNameChange;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Application.DoEvents between the creation steps lets pending window messages be handled
		/// while the heavy child views are built. The views are not shown here; the first tree
		/// selection places one in panelContent.
		/// </summary>
		public UserControlHyrz()
		{
			Application.DoEvents();
			InitializeComponent();
			Application.DoEvents();
			userControlAccountDefault = new UserControlAccountHYHome();
			Application.DoEvents();

			userControlAccountSJXLB   = new UserControlSJXLB();
			Application.DoEvents();

			userControlAccountYFJLB   = new UserControlYFJLB();
			Application.DoEvents();

			userControlFPTZLB         = new UserControlHYFPTZLB();
			Application.DoEvents();

			userControlGroup = new UserControlGroup();
			Application.DoEvents();
			// Group data is loaded at construction, so the group view has its list before any
			// group node is selected.
			userControlGroup.LoadGroupData();
		
			accountTree.OnAccountNameChanged += new System.EventHandler(accountTree_OnAccountNameChanged);
			accountTree.OnGroupNameChange    += new EventHandler(accountTree_OnGroupNameChange);
			this.accountTree.BeforeExpand    += new TreeViewCancelEventHandler(accountTree_BeforeExpand);
			userControlAccountDefault.OnSwitchViewRZBFFS += new System.EventHandler(this.userControlAccountDefault_OnSwitchViewRZBFFS);
			userControlAccountDefault.OnSwitchViewWFFS   += new System.EventHandler(this.userControlAccountDefault_OnSwitchViewWFFS);
			userControlAccountDefault.OnSwitchViewWSDHZFS  += new System.EventHandler(this.userControlAccountDefault_OnSwitchViewWSDHZFS);
			this.userControlFPTZLB.OnUpdateUI += new System.EventHandler(this.userControlFPTZLB_OnUpdateUI);
			userControlAccountYFJLB.OnEditRZWTGFP += new EventHandler(userControlAccountYFJLB_OnEditRZWTGFP);	
			// Accounts the manager creates later are added to the tree without being selected (see
			// manager_OnNewAccount).
			hyManager.OnNewAccount += new EventHandler(manager_OnNewAccount);
			// Overrides the MidnightBlue that InitializeComponent gives the wizard splitter.
			this.splitter1.BackColor = Color.Purple;

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose call, not when called
			// from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.accountTree = new TreeViewPrisavexAccountList();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.userControlWizard = new UserControlWizard();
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
			// UserControlHyrz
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
		/// Loads each manager group into the tree first and subscribes to the manager's selection
		/// events afterwards, so events raised while the tree fills do not reach these handlers.
		/// Each call adds the handlers again.
		/// </summary>
		public void LoadAccounts()
		{	
			foreach(Group group in hyManager.Groups)
			{
				Application.DoEvents();
				accountTree.LoadGroups(group);
			}

			this.hyManager.OnAccountSelectChanged +=new EventHandler(manager_OnAccountSelectChanged);
			this.hyManager.OnGroupSelectChanged   +=new EventHandler(manager_OnGroupSelectChanged);
		}

		/// <summary>
		/// In the network version the group view's group list and account data are refreshed as
		/// well, so it shows the new account.
		/// </summary>
		public void NewAccount(Account account, bool selectNewNode)
		{
			accountTree.NewAccount(account,selectNewNode);
			if(this.manager.VersionType == Prisavex.Ralnevio.Manager.VersionType.NetWork)
			{
				userControlGroup.RefreshGroupList();
				userControlGroup.RefreshAccountsData();
			}
		}

		/// <summary>
		/// Paints the wizard caption in white at (4,6) with this control's font; the brush is
		/// created and disposed on every paint.
		/// </summary>
		private void splitter1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Brush brush = new SolidBrush( Color.White);
			e.Graphics.DrawString("网上认证向导",this.Font, brush, new PointF(4,6));
			brush.Dispose();
		}

		
		#region IWorkCanDelete 成员

		/// <summary>
		/// Always true; whether the selected node can really be deleted is decided in Delete, which
		/// shows a message for unsupported node types.
		/// </summary>
		public bool AllowDelete
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region IWorkCanEdit 成员

		public bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		#endregion
		#region IWorkCanQury 成员

		/// <summary>
		/// Delegated to the ledger list view, unlike AllowDelete and AllowEdit.
		/// </summary>
		public bool AllowQuery
		{
			get
			{
				return userControlFPTZLB.AllowQuery;
			}
		}

		/// <summary>
		/// YFJ and YFJCX nodes share the YFJ view. Any node type not listed, including
		/// AccoundDefault, only shows an information box.
		/// </summary>
		public void Delete()
		{
			switch(accountTree.GetNodeType(accountTree.SelectedNode))
			{
			case NodeType.Fptz:
				userControlFPTZLB.Delete();
				break;
			case NodeType.YFJ:
			case NodeType.YFJCX:
				userControlAccountYFJLB.DeleteFP();
				break;
			case NodeType.SJX:
				userControlAccountSJXLB.DeleteFP();
				break;
			case NodeType.Group:
				userControlGroup.DeleteFP();
				break;
			default:
				MessageBox.Show(this,"不能删除该数据！",Application.ProductName,
								MessageBoxButtons.OK,MessageBoxIcon.Information);
				break;
			}
		}

		/// <summary>
		/// Same dispatch as Delete; node types not listed show an information box and nothing is
		/// edited.
		/// </summary>
		public void Edit()
		{
			switch(accountTree.GetNodeType(accountTree.SelectedNode))
			{
			case NodeType.Fptz:
				userControlFPTZLB.Edit();
				break;
			case NodeType.SJX:
				userControlAccountSJXLB.EditFP();
				break;
			case NodeType.YFJ:
			case NodeType.YFJCX:
				userControlAccountYFJLB.EditFP();
				break;
			case NodeType.Group :
				userControlGroup.EditFP();
				break;
			default:
				MessageBox.Show(this,"不能修改该数据！",Application.ProductName,
					MessageBoxButtons.OK,MessageBoxIcon.Information);
				break;
			}
		}
		/// <summary>
		/// Raised at the end of accountTree_AfterSelect, after the view swap and refresh.
		/// </summary>
		public event System.EventHandler AfterAccountTreeSelected
		{
			add{afterAccountTreeSelected+=value;}
			remove{afterAccountTreeSelected-=value;}
		}
		#endregion
		public void FocusTreeView()
		{
			accountTree.Focus();
		}
		/// <summary>
		/// Manager state is set from the tree first; the view swap, RefreshData and the two events
		/// follow in that order.
		/// </summary>
		private void accountTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{

			hyManager.CurrentAccount = this.accountTree.GetCurrentAccount();
			hyManager.SetCurrentGroup(this.accountTree,this.accountTree.GetCurrentGroup());

			switch(accountTree.GetNodeType(accountTree.SelectedNode))
			{
			case NodeType.Fptz:
				// The Contains check keeps the current view when a node of the same type is
				// selected again; only RefreshData then runs. For example, going from an SJX node
				// to an Fptz node stops the SJX view's timer, clears the panel and adds the ledger
				// view.
				if(!panelContent.Controls.Contains(userControlFPTZLB))
				{
					// The SJX view's timer is stopped whenever a different view replaces the panel
					// content; the SJX case itself leaves the timer alone.
					userControlAccountSJXLB.StopTimer();
					panelContent.Controls.Clear();
					panelContent.Controls.Add(userControlFPTZLB);
				}
				userControlFPTZLB.Dock  = DockStyle.Fill;
				break;
			case NodeType.SJX:
				if(!panelContent.Controls.Contains(userControlAccountSJXLB))
				{
					panelContent.Controls.Clear();
					panelContent.Controls.Add(userControlAccountSJXLB);
				}
				userControlAccountSJXLB.Dock = DockStyle.Fill;
				break;
			case NodeType.YFJ:
			case NodeType.YFJCX:
				if(!panelContent.Controls.Contains(userControlAccountYFJLB))
				{
					userControlAccountSJXLB.StopTimer();
					panelContent.Controls.Clear();
					panelContent.Controls.Add(userControlAccountYFJLB);
				}
				userControlAccountYFJLB.Dock = DockStyle.Fill;
				break;
			case NodeType.AccoundDefault:
				if(!panelContent.Controls.Contains(userControlAccountDefault))
				{
					userControlAccountSJXLB.StopTimer();
					panelContent.Controls.Clear();
					panelContent.Controls.Add(userControlAccountDefault);
				}
				userControlAccountDefault.Dock = DockStyle.Fill;
				break;
			case NodeType.Group:
				if(!panelContent.Controls.Contains(userControlGroup))
				{
					userControlAccountSJXLB.StopTimer();
					panelContent.Controls.Clear();
					panelContent.Controls.Add(userControlGroup);
				}
				userControlGroup.Dock = DockStyle.Fill;
				break;
			// Other node types leave panelContent unchanged, but RefreshData and both events still
			// run.
			default:
				break;
			}
			
			this.RefreshData();
			if(afterAccountTreeSelected!=null)
				afterAccountTreeSelected(sender,e); 
			if(uiUpdate!=null)
				uiUpdate(sender,e); 
		}

		/// <summary>
		/// Collects printable grids from the view now shown. Inside the ledger view it looks at the
		/// current page of each UserControlHYFptz; a UserControlTZCX anywhere on this path returns
		/// its own PrintControlList at once. Otherwise only direct DataGrid children are gathered.
		/// Example: a current page holding two DataGrids and a Label yields a list of two. Returns
		/// null when no grid is found.
		/// </summary>
		public ArrayList GetPrintGrid()
		{
			ArrayList aGrid =  null;
			for(int i = 0; i < this.panelContent.Controls.Count; ++i)
			{
				Control obj = this.panelContent.Controls[i];
				if((obj is Prisavex.Ralnevio.UIControl.HY.UserControlHYFPTZLB))
				{
					for(int k = 0; k < obj.Controls.Count; ++k)
					{
						Control c = obj.Controls[k];
						if(c is Prisavex.Ralnevio.App.HY.UserControlHYFptz)
						{	
							Prisavex.Ralnevio.App.HY.UserControlHYFptz frame = (Prisavex.Ralnevio.App.HY.UserControlHYFptz)c;
							UserControl tempControl = frame.GetCurrentControl(); 
							if(tempControl is Prisavex.Ralnevio.App.HY.UserControlTZCX)
								return ((Prisavex.Ralnevio.App.HY.UserControlTZCX)tempControl).PrintControlList;
							else if(tempControl != null)
							{
								for( int j = 0; j < tempControl.Controls.Count; ++ j)
								{
									Control c1 = tempControl.Controls[j];
									if(c1 is DataGrid)
									{
										if(aGrid == null)
											aGrid = new ArrayList();
										aGrid.Add(c1);
									}
								}
							}	
						}
					}
				}
				else
				{
					if(obj is Prisavex.Ralnevio.App.HY.UserControlTZCX)
						return ((Prisavex.Ralnevio.App.HY.UserControlTZCX)obj).PrintControlList;
					else if(obj is UserControl)
					{
						for( int j = 0; j < obj.Controls.Count; ++ j)
						{
							Control c = obj.Controls[j];
							if(c is DataGrid)
							{
								if(aGrid == null)
									aGrid = new ArrayList();
								aGrid.Add(c);
							}
						}
					}
				}
			}		
			return aGrid ;
		}

		/// <summary>
		/// The three View methods only select a box node in the tree; the view swap is left to
		/// whatever selection handling that causes.
		/// </summary>
		public void ViewFPTZ()
		{
			this.accountTree.SelectToSendBox();
		}

		public void ViewSJX()
		{
			this.accountTree.SelectReceivedBox();
		}

		public void ViewYFJ()
		{
			this.accountTree.SelectSentBox();
		}

		/// <summary>
		/// The ledger's sub-view is switched before the Fptz node is selected.
		/// </summary>
		public void ViewRZWTG()
		{
			userControlFPTZLB.SwitchViewRZWTG();
			this.ViewFPTZ();
		}

		public void ViewWSHZ()
		{
			userControlFPTZLB.SwitchViewWSHZ();
			this.ViewFPTZ();
		}

		public void ViewCLYC()
		{
			userControlFPTZLB.SwitchViewCLYC();
			this.ViewFPTZ();
		}

		/// <summary>
		/// 重命名
		/// </summary>
		public void ReName()
		{
			// Renaming is started on the tree; the result comes back through
			// accountTree_OnAccountNameChanged or accountTree_OnGroupNameChange.
			accountTree.Rename();
		}

		public void DeleteAccount(string nsrsbm)
		{
			accountTree.DeleteAccount();
		}
	

		/// <summary>
		/// 帐户名变更事件
		/// </summary>

		private void accountTree_OnAccountNameChanged(object sender, EventArgs e)
		{
			// The home view is updated before outside listeners hear of the new name.
			userControlAccountDefault.UpdateUI();
			if(accountNameChanged!=null)
				accountNameChanged(sender, e);
		}

		/// <summary>
		/// 帐户组名变更
		/// </summary>
		private void accountTree_OnGroupNameChange(object sender, EventArgs e)
		{
			if(groupNameChange!=null)
				groupNameChange(sender, e);
		}

		public void RefreshImage()
		{
			accountTree.RefreshSecurityImage();
		}

		#region 帐户安全保护
		
		/// <summary>
		/// Uses the tree's selected node for the lock check and icon update.
		/// </summary>
		public bool UnLockAccount( Account account)
		{
			return this.UnlockAccount(account, accountTree.SelectedNode);
		}

		/// <summary>
		/// Returns true with no prompt when the account is already unlocked; otherwise asks for the
		/// password and, on success, changes the node icon, which is where the unlocked state is
		/// kept.
		/// </summary>
		private bool UnlockAccount( Account account, TreeNode node)
		{
			if(!this.IsAccountUnlocked(account, node))
				if(FormAccountPassword.ValidateUser(account, this))
				{
					UnlockAccountNode(node);
					return true;
				}
				else
					return false;
			else
				return true;
		}

		/// <summary>
		/// Both image indexes get the same value, so the icon does not change when the node is
		/// selected. The choice depends on whether the node's account has the same Nsrsbm as
		/// TEConnection.RequestAccount.
		/// </summary>
		private void UnlockAccountNode(TreeNode node)
		{
			node.SelectedImageIndex = node.ImageIndex = (TEConnection.RequestAccount !=null 
					&& TEConnection.RequestAccount.Nsrsbm == (node.Tag as Account).Nsrsbm)?
						12		//开启保护后已解锁的金税龙腾帐户
					: 7;		//开启保护后已解锁帐户
		}

		/// <summary>
		/// 当前帐户是否已解锁
		/// </summary>
		/// <param name="account"></param>
		/// <param name="node"></param>
		/// <returns></returns>
		private bool IsAccountUnlocked(Account account, TreeNode node)
		{	
			
			// A null account counts as locked. Accounts without password protection and nodes that
			// are not account nodes count as unlocked.
			if( account == null)
				return false;
			else if( !account.UsePasswordProtect)				//未启用安全保护
				return true;	
			else if(accountTree.IsAccountNode(node))				//帐户节点
			{
				// The lock state is read from the node icon: index 6 or 11 means still locked, any
				// other index means unlocked. UnlockAccountNode sets 7 or 12, which passes this
				// check.
				if( node.ImageIndex == 6
				|| node.ImageIndex == 11)
					return false;
				else
					return true;
			}
			else	//非帐户节点
				return true;
		}

		#endregion

		#region 管理器

		/// <summary>
		/// Both manager properties return the same shared instance, fetched again on every access.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager hyManager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}

		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}		
		}

		/// <summary>
		/// Reloads the home and ledger views for the new account; nothing is reloaded when the
		/// current account is null.
		/// </summary>
		private void manager_OnAccountSelectChanged(object sender, EventArgs e)
		{
			if(hyManager.CurrentAccount != null)
			{
				InvoiceData data = new InvoiceData();
						
				userControlAccountDefault.LoadAccountData();
				userControlFPTZLB.LoadAccountData();
			}
		}

		#endregion

		/// <summary>
		/// 发送数据后刷新界面
		/// </summary>
		public void RefreshAfterSend()
		{
			this.userControlFPTZLB.RefreshAfterSend();
		}

		/// <summary>
		/// The four wizard handlers raise the matching public event again, passing the wizard's
		/// sender and args through unchanged.
		/// </summary>
		private void userControlWizard_OnSaoMiaoLuRu(object sender, System.EventArgs e)
		{	
			if(saoMiaoLuRu!=null)
				saoMiaoLuRu( sender,  e);
		}

		private void userControlWizard_OnFaSongShuJu(object sender, System.EventArgs e)
		{
			if(faSongShuJu!=null)
				faSongShuJu(sender,  e);
		}

		private void userControlWizard_OnShouQuHuiZhi(object sender, System.EventArgs e)
		{
			if(shouQuHuiZhi!=null)
				shouQuHuiZhi( sender,  e);
		}

		private void userControlWizard_OnQinDanDaYin(object sender, System.EventArgs e)
		{
			if(qinDanDaYin!=null)
				qinDanDaYin(  sender,  e);
		}

		#region UI刷新
		
		/// <summary>
		/// Custom accessors store subscribers in the private delegate fields declared at the top of
		/// the class.
		/// </summary>
		public event EventHandler OnSaoMiaoLuRu
		{
			add{saoMiaoLuRu+=value;}
			remove{saoMiaoLuRu-=value;}
		}

		public event EventHandler OnFaSongShuJu
		{
			add{faSongShuJu+=value;}
			remove{faSongShuJu-=value;}
		}

		public event EventHandler OnShouQuHuiZhi
		{
			add{shouQuHuiZhi+=value;}
			remove{shouQuHuiZhi-=value;}
		}

		public event EventHandler OnQinDanDaYin
		{
			add{qinDanDaYin+=value;}
			remove{qinDanDaYin-=value;}
		}

		public event EventHandler OnUIUpdate
		{
			add{uiUpdate+=value;}
			remove{uiUpdate-=value;}
		}

		
		public event EventHandler OnAccountNameChanged
		{
			add{accountNameChanged+=value;}
			remove{accountNameChanged-=value;}
		}

		public event EventHandler OnGroupNameChange
		{
			add{groupNameChange+=value;}
			remove{groupNameChange-=value;}
		}

		/// <summary>
		/// Expanding an account node is cancelled if it stays locked, for example when the password
		/// prompt fails or is dismissed. Other nodes expand without a check.
		/// </summary>
		private void accountTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if(accountTree.IsAccountNode(e.Node))
			{
				Account account = e.Node.Tag as Account;
				if(!this.UnlockAccount(account, e.Node))
					e.Cancel =true;
			}

		}

		public void TaiZhangChaXun()
		{
			// The ledger is shown first: showing it reloads every page, the query's too.
			this.ViewFPTZ();
			userControlFPTZLB.TaiZhangChaXun();
		}

		/// <summary>
		/// Both this handler and ViewRZWTG switch the ledger sub-view first and then select the
		/// Fptz node. The two handlers below select the node first and switch the sub-view second.
		/// </summary>
		private void userControlAccountDefault_OnSwitchViewRZBFFS(object sender, System.EventArgs e)
		{
			this.ViewRZWTG();
		}

		private void userControlAccountDefault_OnSwitchViewWFFS(object sender, System.EventArgs e)
		{
			this.ViewFPTZ();
			this.userControlFPTZLB.SwitchViewWFFS();
		}

		private void userControlAccountDefault_OnSwitchViewWSDHZFS(object sender, System.EventArgs e)
		{
			this.ViewFPTZ();
			this.userControlFPTZLB.SwitchViewWSDHZFS();
		}

		#endregion

		/// <summary>
		/// Ledger UI updates reach the same OnUIUpdate subscribers as tree selections.
		/// </summary>
		private void userControlFPTZLB_OnUpdateUI(object sender, System.EventArgs e)
		{
			if(uiUpdate!=null)
				uiUpdate(sender,e); 
		}

		/// <summary>
		/// Refreshes only the view that matches the selected node type; for group nodes that is the
		/// group view's account data. Other types refresh nothing.
		/// </summary>
		public void RefreshData()
		{
			switch(accountTree.GetNodeType(accountTree.SelectedNode))
			{
				case NodeType.Fptz:
					userControlFPTZLB.RefreshData();
					break;
				case NodeType.AccoundDefault:
					userControlAccountDefault.RefreshData();
					break;
				case NodeType.YFJ:
				case NodeType.YFJCX :
					userControlAccountYFJLB.RefreshData();
					break;
				case NodeType.SJX:
					userControlAccountSJXLB.RefreshData();
					break;
				case NodeType.Group :
					userControlGroup.RefreshAccountsData();
					break;
				default:
					break;
			}			
		}

		public void RefreshWizard()
		{
			this.userControlWizard.RefreshData();
		}

		public void RenameAccount(string newAccountName)
		{
			accountTree.RenameAccount(newAccountName);
		}

		/// <summary>
		/// The group view's list is refreshed so it shows the new name.
		/// </summary>
		public void RenameGroup(string newGroupName)
		{	
			accountTree.RenameGroup(newGroupName);
			this.userControlGroup.RefreshGroupList();
		}

		public void SelectGroupNode(Group group, Account account)
		{
			accountTree.SelectGroupNode(group,account);
		}

		/// <summary>
		/// Skips whichever of the tree or the group view sent the event, so the control that made
		/// the change is not given the same selection back. AfterSelect passes accountTree to
		/// SetCurrentGroup.
		/// </summary>
		private void manager_OnGroupSelectChanged(object sender, EventArgs e)
		{
			if(!sender.Equals(accountTree))
				accountTree.SelectGroupNode(hyManager.CurrentGroup,hyManager.CurrentAccount);
			if(!sender.Equals(userControlGroup))
				userControlGroup.Group = (Prisavex.Ralnevio.Manager.HY.Group)Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().CurrentGroup;
			
			// In proxy mode the group caption and group name are written to the business log.
			if(hyManager.RunAsProxy)
				StaticLib.WrtieBusinessLog("帐户组名" + hyManager.CurrentGroup.GroupCaption +
					" 帐户组编号：" + hyManager.CurrentGroup.GroupName );
		}
		/// <summary>
		/// 新建帐户组
		/// </summary>
		/// <param name="newGroup"></param>
		public void NewGroup(Group newGroup)
		{
			// The group list is refreshed before the new node is added and selected. The tree then
			// gets focus.
			userControlGroup.RefreshGroupList();
			accountTree.NewGroup(newGroup,true) ;	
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
			// Removes the node from the tree's top-level Nodes collection only.
			accountTree.Nodes.Remove(groupNode);
		}

		public void RefreshGroupList()
		{
			userControlGroup.RefreshGroupList();
		}

		/// <summary>
		/// The event's sender is read as a string, which is null for any other object, and passed
		/// to EditRZWTGFP after the ledger has switched to its RZWTG view.
		/// </summary>
		private void userControlAccountYFJLB_OnEditRZWTGFP(object sender, System.EventArgs e)
		{
			this.ViewRZWTG();
			this.userControlFPTZLB.EditRZWTGFP(sender as string);
		}

		/// <summary>
		/// The manager's sender is read as the new Account; the node is added without being
		/// selected.
		/// </summary>
		private void manager_OnNewAccount(object sender, EventArgs e)
		{
			NewAccount(sender as Account, false);
		}
	}
}
