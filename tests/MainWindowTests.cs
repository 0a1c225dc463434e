/*
 * Exercises the main window's account tree, account and group deletion, password unlocking and
 * ledger toolbar against a manager obtained from TestLayout. NewAccount creates accounts through
 * the new-account dialog's own code, LoadedTree rebuilds the tree from the manager's groups, and
 * FindAccountNode walks that tree group by group. Dialogs that open during a step are answered by
 * the handlers given to a Dialogs scope, and the scope's Texts are then checked. Tests that change
 * stored state end with TestLayout.ReleaseManager. One test releases and reopens the manager so
 * that only persisted data is seen.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.UIControl;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 006: the account tree, groups and the account password, on accounts made through the
    /// window's new-account dialog code.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test takes its manager from
        /// TestLayout at construction. Tests that alter the manager release it at their end.
        /// </summary>
        private readonly Manager.Manager manager = TestLayout.Manager();

        /// <summary>
        /// Fills the dialog's fields by control name and lets the dialog create the account. The
        /// tax number and the name are derived from zh, so "T001" gives "91T001" and "公司T001". A
        /// null password leaves the protection box unchecked.
        /// </summary>
        private Account NewAccount(string zh, Group group, string password = null)
        {
            using (MainFrame.FormNewAccount form = new MainFrame.FormNewAccount(group))
            {
                ((TextBox)form.Controls["textBoxZH"]).Text = zh;
                ((TextBox)form.Controls["textBoxNSRSBH"]).Text = "91" + zh;
                ((TextBox)form.Controls["textBoxName"]).Text = "公司" + zh;
                ((CheckBox)form.Controls["checkBoxMMBH"]).Checked = password != null;
                ((TextBox)form.Controls["textBoxSYMM"]).Text = password;
                // The form is disposed right after NewAccount returns, so the returned account
                // must not depend on the dialog staying open.
                return form.NewAccount();
            }
        }

        /// <summary>
        /// Builds an unshown tree with one top-level node per group in the manager; the caller owns
        /// and disposes it.
        /// </summary>
        private static TreeViewPrisavexAccountList LoadedTree(Manager.Manager manager)
        {
            TreeViewPrisavexAccountList tree = new TreeViewPrisavexAccountList();
            foreach (Group group in manager.Groups)
                tree.LoadGroups(group);
            return tree;
        }

        /// <summary>
        /// Searches only two levels, groups and then their accounts, and matches on the account
        /// number held in each account node's Tag. It returns null when no account node has zh,
        /// which the deletion test relies on.
        /// </summary>
        private static TreeNode FindAccountNode(TreeViewPrisavexAccountList tree, string zh)
        {
            foreach (TreeNode groupNode in tree.Nodes)
                foreach (TreeNode accountNode in groupNode.Nodes)
                    if (((Account)accountNode.Tag).Dzbszhh == zh)
                        return accountNode;
            return null;
        }

        [Fact]
        public void TreeShowsGroupsAndAccountsWithTheirBoxes()
        {
            // The first group is used throughout; the Assert.Same below shows that the tree tags
            // the very Group object the manager holds.
            Group group = (Group)manager.Groups[0];
            NewAccount("T001", group);
            using (TreeViewPrisavexAccountList tree = LoadedTree(manager))
            {
                TreeNode node = FindAccountNode(tree, "T001");
                Assert.NotNull(node);
                Assert.Equal("公司T001", node.Text);
                // An account node carries four child boxes and child 1 is expected to be of type
                // SJX. The current account and group are then resolved upward from that child.
                Assert.Equal(4, node.Nodes.Count);
                tree.SelectedNode = node.Nodes[1];
                Assert.Equal(NodeType.SJX, tree.GetNodeType(tree.SelectedNode));
                Assert.Equal("T001", tree.GetCurrentAccount().Dzbszhh);
                Assert.Same(group, tree.GetCurrentGroup());
            }
        }

        [Fact]
        public void RenamedAccountAndGroupAreStored()
        {
            Group group = (Group)manager.Groups[0];
            NewAccount("T002", group);
            using (TreeViewPrisavexAccountList tree = LoadedTree(manager))
            {
                tree.SelectedNode = FindAccountNode(tree, "T002");
                tree.RenameAccount("新名称");
                tree.RenameGroup("改名的组");
            }
            // These checks read storage rather than the in-memory objects. The account name comes
            // by SQL on ZHXX and the group caption through a fresh Group deserialized by name, so
            // both renames must have been written out.
            DataSet stored = new DataSet();
            DataBase db = DataBaseFactory.CreateDataBase();
            db.LoadDataSet(db.GetSqlStringCommandWrapper("SELECT ZHMC FROM ZHXX WHERE ZH='T002'"), stored, "ZHXX");
            Assert.Equal("新名称", stored.Tables["ZHXX"].Rows[0]["ZHMC"]);
            Group read = new Group();
            read.GroupName = group.GroupName;
            read.Deserialize();
            Assert.Equal("改名的组", read.GroupCaption);
        }

        [Fact]
        public void DeletedAccountLeavesTheTablesItsGroupSelectedAndItsNumberFree()
        {
            Group group = (Group)manager.Groups[0];
            NewAccount("T003", group);
            // Dialogs.Host gives the view a hosting form while the accounts load and the
            // confirmation box opens.
            MainFrame.UserControlPrisavex view = new MainFrame.UserControlPrisavex();
            using (Form host = Dialogs.Host(view))
            {
                view.LoadAccounts();
                view.SelectGroupNode(group, (Account)manager.AccountHashtable["T003"]);
                // The confirmation is answered Yes; after the deletion no account is current, but
                // its group stays selected.
                using (new Dialogs(Dialogs.Answer(DialogResult.Yes)))
                    view.DeleteAccount(null);
                Assert.Null(FindAccountNode(view.AccountTree, "T003"));
                Assert.Null(manager.CurrentAccount);
                Assert.Same(group, manager.CurrentGroup);
            }
            // After the host closes, the account must be gone from the hashtable, from the account
            // data table and from ZHZ_CY.
            Assert.False(manager.AccountHashtable.ContainsKey("T003"));
            Assert.Null(manager.DataSetManager.DataTableAccount.GetAccountRow("T003"));
            DataBase db = DataBaseFactory.CreateDataBase();
            Assert.Equal(0, System.Convert.ToInt32(db.ExecuteScalar(db.GetSqlStringCommandWrapper("SELECT COUNT(*) FROM ZHZ_CY WHERE ZH='T003'"))));
            // Creating the same number again must succeed and leave exactly one CZY_SQ row, so the
            // deletion freed the number and left no old authorisation row.
            NewAccount("T003", group);
            Assert.Equal(1, System.Convert.ToInt32(db.ExecuteScalar(db.GetSqlStringCommandWrapper("SELECT COUNT(*) FROM CZY_SQ WHERE ZH='T003'"))));
            TestLayout.ReleaseManager();
        }

        [Fact]
        public void DeletedGroupLeavesTheDefaultGroupSelected()
        {
            // Drives the real main window through its menu. The new-group dialog is answered by
            // naming the group and pressing OK, which makes it the current group; deleting it with
            // Yes must fall back to the default group.
            using (MainFrame.FormMain main = new MainFrame.FormMain())
            {
                main.Show();
                using (new Dialogs(delegate(Form form) { Dialogs.Named(form, "textBoxName").Text = "待删组"; form.DialogResult = DialogResult.OK; }))
                    Click(main.Menu, "新建帐户组(&G)...");
                Assert.Equal("待删组", manager.CurrentGroup.GroupCaption);
                using (new Dialogs(Dialogs.Answer(DialogResult.Yes)))
                    Click(main.Menu, "删除帐户组");
                Assert.True(manager.IsDefaultGroup(manager.CurrentGroup.GroupName));
            }
            TestLayout.ReleaseManager();
        }

        /// <summary>
        /// Walks the menu tree recursively and clicks every item whose text matches, at any depth.
        /// A matching item is not searched further, and nothing happens when no item matches.
        /// </summary>
        private static void Click(Menu menu, string text)
        {
            foreach (MenuItem item in menu.MenuItems)
                if (item.Text == text)
                    item.PerformClick();
                else
                    Click(item, text);
        }

        [Fact]
        public void AccountMadeWithAPasswordOpensOnlyWithItUntilLockedAgain()
        {
            // T004 is protected with a password and T006 is not. Releasing and reopening the
            // manager below makes both accounts come back from storage, so the password must have
            // been persisted.
            NewAccount("T004", (Group)manager.Groups[0], "secret");
            NewAccount("T006", (Group)manager.Groups[0]);
            TestLayout.ReleaseManager();
            Manager.Manager stored = TestLayout.Manager();
            Account locked = (Account)stored.AccountHashtable["T004"], plain = (Account)stored.AccountHashtable["T006"];
            MainFrame.UserControlPrisavex view = new MainFrame.UserControlPrisavex();
            using (Form host = Dialogs.Host(view))
            {
                view.LoadAccounts();
                view.SelectGroupNode(plain.Group, plain);
                // An empty Dialogs scope answers nothing, so a Texts.Count of zero shows that the
                // unprotected account unlocked without asking.
                using (Dialogs asked = new Dialogs())
                    Assert.True(view.UnLockAccount(plain) && asked.Texts.Count == 0);
                view.SelectGroupNode(locked.Group, locked);
                // The handlers answer the prompts in order: a wrong password, OK to the error
                // message, then the right password. Unlocking therefore succeeds only on the
                // second try, and the error text must have been shown.
                using (Dialogs asked = new Dialogs(Type("wrong"), Dialogs.Answer(DialogResult.OK), Type("secret")))
                {
                    Assert.True(view.UnLockAccount(locked));
                    Assert.Contains("密码错误！", asked.Texts);
                }
                // Once unlocked, the account opens again with no prompt.
                using (Dialogs asked = new Dialogs())
                    Assert.True(view.UnLockAccount(locked) && asked.Texts.Count == 0);
                // After RefreshImage, an unanswered prompt makes unlocking fail, so the account
                // has been locked again.
                view.RefreshImage();
                using (new Dialogs())
                    Assert.False(view.UnLockAccount(locked));
            }
            TestLayout.ReleaseManager();
        }

        /// <summary>
        /// The main window on the ledger of account zh, which holds one unsent invoice.
        /// </summary>
        private MainFrame.FormMain LedgerWindow(string zh)
        {
            // Scans one invoice, number 00000001, at the data's current time, so the ledger holds
            // a single row. It then shows the main window on the first group and the account and
            // switches to the ledger view; the caller disposes the returned form.
            LedgerData data = new LedgerData(manager, zh);
            data.Scan(data.Now, "00000001");
            MainFrame.FormMain form = new MainFrame.FormMain();
            form.Show();
            MainFrame.UserControlPrisavex view = Dialogs.Find<MainFrame.UserControlPrisavex>(form);
            view.SelectGroupNode((Group)manager.Groups[0], data.Account);
            view.ViewFPTZ();
            return form;
        }

        /// <summary>
        /// ToolBarButton has no PerformClick, so the toolbar's protected OnButtonClick is called by
        /// reflection with the button. Each button carrying the text must be enabled, and a text
        /// that is not on the toolbar clicks nothing.
        /// </summary>
        private static void ClickToolBar(Form form, string text)
        {
            ToolBar toolBar = Dialogs.Find<ToolBar>(form);
            foreach (ToolBarButton button in toolBar.Buttons)
                if (button.Text == text)
                {
                    Assert.True(button.Enabled);
                    typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(button) });
                }
        }

        [Fact]
        public void RefreshShowsAChangeMadeToTheDatabaseMeanwhile()
        {
            using (MainFrame.FormMain form = LedgerWindow("T008"))
            {
                DataBase db = DataBaseFactory.CreateDataBase();
                // The amount is changed straight in the database, behind the window's back and
                // with parameters, so only a reload on refresh can show 777.
                DBCommandWrapper command = db.GetSqlStringCommandWrapper("UPDATE DKL SET JE=" + db.ParameterToken + "JE WHERE ZHH=" + db.ParameterToken + "ZHH");
                command.AddInParameter(db.ParameterToken + "JE", DbType.Decimal, 777m);
                command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "T008");
                db.ExecuteNonQuery(command);
                ClickToolBar(form, "刷新");
                // The ledger's current grid holds only the scanned row, so its current row is the
                // one that was updated.
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(Dialogs.Find<UserControlFptz>(form).GetCurrentControl());
                Assert.Equal(777m, ((DataRowView)grid.BindingContext[grid.DataSource, grid.DataMember].Current)["JE"]);
            }
            TestLayout.ReleaseManager();
        }

        [Fact]
        public void ToolBarQueryOpensTheLedgerQuery()
        {
            using (MainFrame.FormMain form = LedgerWindow("T009"))
            using (Dialogs dialogs = new Dialogs())
            {
                ClickToolBar(form, "查询");
                // Exactly one dialog may open during the click, and it must carry the ledger query
                // text, so the button opens that query and nothing else.
                Assert.Equal(new string[] { "台帐查询" }, dialogs.Texts.ToArray());
            }
            TestLayout.ReleaseManager();
        }

        /// <summary>
        /// Builds a handler for a password prompt: it types into the first TextBox found in the
        /// form and closes the form with OK.
        /// </summary>
        private static System.Action<Form> Type(string password)
        {
            return delegate(Form form)
            {
                Dialogs.Find<TextBox>(form).Text = password;
                form.DialogResult = DialogResult.OK;
            };
        }

        [Fact]
        public void DefaultGroupHasItsRowAndStandsOnceInTheTree()
        {
            using (TreeViewPrisavexAccountList tree = LoadedTree(manager))
                Assert.Single(tree.Nodes.Cast<TreeNode>(), node => manager.IsDefaultGroup(((Group)node.Tag).GroupName));
            Assert.NotNull(manager.DataSetManager.DataTableGroup.GetGroupRow(Group.DefaultGroupName));
        }

        [Fact]
        public void SelectingANodeSetsTheCurrentAccountAndShowsItsView()
        {
            Group group = (Group)manager.Groups[0];
            Account account = NewAccount("T005", group);
            MainFrame.UserControlPrisavex view = new MainFrame.UserControlPrisavex();
            using (Form host = Dialogs.Host(view))
            {
                view.LoadAccounts();
                view.SelectGroupNode(group, account);
                // Selecting the node is enough to make the account current in the manager.
                Assert.Same(account, manager.CurrentAccount);
                view.ViewSJX();
                Control inbox = Dialogs.Named(view, "UserControlSJXLB");
                // Child index 0 is the front of the parent's z-order, so each view call must bring
                // its own list control forward.
                Assert.Equal(0, inbox.Parent.Controls.GetChildIndex(inbox));
                view.ViewYFJ();
                Control sent = Dialogs.Named(view, "UserControlYFJLB");
                Assert.Equal(0, sent.Parent.Controls.GetChildIndex(sent));
            }
            TestLayout.ReleaseManager();
        }
    }
}
