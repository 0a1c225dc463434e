/*
 * Builds and drives the account tree. Top-level nodes hold a Group, their children an Account, and
 * each account node has four box nodes tagged with a NodeType. The kind of a node is decided from
 * the type of its Tag. Selection helpers walk up from SelectedNode to the nearest account or group
 * node, so they work from any box under it. Renames and deletes act on the selection: they update
 * the data set, the store through InvoiceData or the group's file, then the node text, and finally
 * raise an event with the account or group as sender.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 帐户树：组、组下的帐户，帐户下的发票台账、收件箱、已发件等。
    /// 帐户节点的图标：5 普通，6 受保护未解锁，7 受保护已解锁；金税龙腾请求的帐户另用 10、11、12。
    /// </summary>
    public class TreeViewPrisavexAccountList : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// These are indices into the 13-entry image list built in the constructor; box nodes use
        /// indices 1 to 4.
        /// </summary>
        public const int ImageGroup = 0;
        public const int ImageAccount = 5;
        public const int ImageAccountLocked = 6;
        public const int ImageAccountTE = 10;
        public const int ImageAccountTELocked = 11;

        /// <summary>
        /// Empty means no account gets the TE icons, because AccountImage tests the length before
        /// comparing.
        /// </summary>
        private string teNsrsbm = string.Empty;

        public event EventHandler OnAccountNameChanged;
        public event EventHandler OnGroupNameChange;

        public TreeViewPrisavexAccountList()
        {
            ImageList images = new ImageList();
            // Blank placeholders; the code tests the indices.
            for (int i = 0; i < 13; i++)
                images.Images.Add(new Bitmap(16, 16));
            // Thirteen entries cover indices 0 to 12, so every constant and every box image stays
            // in range.
            this.ImageList = images;
            // Label editing stays off except while Rename runs, and this handler switches it off
            // again.
            this.AfterLabelEdit += new NodeLabelEditEventHandler(OnAfterLabelEdit);
        }

        /// <summary>
        /// 金税龙腾请求的帐户的纳税人识别号
        /// </summary>
        public string TENsrsbm
        {
            get { return teNsrsbm; }
            set { teNsrsbm = value; }
        }

        /// <summary>
        /// Read from the Manager on every call, so node building and type mapping follow the
        /// current instance's version.
        /// </summary>
        private bool HYEdition
        {
            get { return Manager.Manager.GetManagerInstance().VersionType == VersionType.HY_MAC_INVOICE; }
        }

        /// <summary>
        /// Adds one top-level group node, with an account node for each entry in group.Accounts, in
        /// the order Values yields them.
        /// </summary>
        public void LoadGroups(Group group)
        {
            TreeNode groupNode = NewGroupNode(group);
            foreach (Account account in group.Accounts.Values)
                groupNode.Nodes.Add(NewAccountNode(account));
            this.Nodes.Add(groupNode);
        }

        public void NewGroup(Group group, bool selectNewNode)
        {
            TreeNode groupNode = NewGroupNode(group);
            this.Nodes.Add(groupNode);
            if (selectNewNode)
                this.SelectedNode = groupNode;
        }

        public void NewAccount(Account account, bool selectNewNode)
        {
            // The group node is found by reference to the Group object. If no node holds that
            // group, the account is not added.
            TreeNode groupNode = FindNode(this.Nodes, account.Group);
            if (groupNode == null)
                return;
            TreeNode accountNode = NewAccountNode(account);
            groupNode.Nodes.Add(accountNode);
            if (selectNewNode)
                this.SelectedNode = accountNode;
        }

        private TreeNode NewGroupNode(Group group)
        {
            TreeNode node = new TreeNode(group.GroupCaption, ImageGroup, ImageGroup);
            node.Tag = group;
            return node;
        }

        private TreeNode NewAccountNode(Account account)
        {
            TreeNode node = new TreeNode(AccountText(account));
            node.Tag = account;
            node.ImageIndex = node.SelectedImageIndex = AccountImage(account);
            // Both editions get four boxes with images 1 to 4. They differ in the ledger's
            // NodeType and in the fourth box: a sent-mail query in HY, and the
            // failed-certification list otherwise.
            if (HYEdition)
            {
                AddBox(node, "发票台账", NodeType.Fptz, 1);
                AddBox(node, "收件箱", NodeType.SJX, 2);
                AddBox(node, "已发件", NodeType.YFJ, 3);
                AddBox(node, "已发件查询", NodeType.YFJCX, 4);
            }
            else
            {
                AddBox(node, "发票台账", NodeType.FPTZ, 1);
                AddBox(node, "收件箱", NodeType.SJX, 2);
                AddBox(node, "已发件", NodeType.YFJ, 3);
                AddBox(node, "认证未通过", NodeType.RZWTG, 4);
            }
            return node;
        }

        private static void AddBox(TreeNode accountNode, string text, NodeType type, int image)
        {
            TreeNode box = new TreeNode(text, image, image);
            box.Tag = type;
            accountNode.Nodes.Add(box);
        }

        /// <summary>
        /// Falls back from AccountName to NSRMC to the account number. For example, an account with
        /// no name and an empty NSRMC shows its Dzbszhh.
        /// </summary>
        private static string AccountText(Account account)
        {
            if (account.AccountName != null && account.AccountName.Length > 0)
                return account.AccountName;
            return account.NSRMC != null && account.NSRMC.Length > 0 ? account.NSRMC : account.Dzbszhh;
        }

        /// <summary>
        /// The locked icon for a protected account, the plain one otherwise.
        /// </summary>
        private int AccountImage(Account account)
        {
            // For example, a protected account whose taxpayer ID equals TENsrsbm gets 11, and an
            // unprotected account with no match gets 5.
            bool te = teNsrsbm.Length > 0 && teNsrsbm == account.Nsrsbm;
            if (account.UsePasswordProtect)
                return te ? ImageAccountTELocked : ImageAccountLocked;
            return te ? ImageAccountTE : ImageAccount;
        }

        /// <summary>
        /// Depth-first search by reference equality on Tag, since == on object compares references.
        /// The first match in tree order wins.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tag)
                    return node;
                TreeNode found = FindNode(node.Nodes, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Account nodes report AccoundDefault in the HY edition and Account otherwise. Box nodes
        /// return the NodeType stored in their Tag, and untagged nodes give None.
        /// </summary>
        public NodeType GetNodeType(TreeNode node)
        {
            if (node == null)
                return NodeType.None;
            if (node.Tag is Group)
                return NodeType.Group;
            if (node.Tag is Account)
                return HYEdition ? NodeType.AccoundDefault : NodeType.Account;
            if (node.Tag is NodeType)
                return (NodeType)node.Tag;
            return NodeType.None;
        }

        public bool IsAccountNode(TreeNode node)
        {
            return node != null && node.Tag is Account;
        }

        /// <summary>
        /// Walks up from the selection to the nearest node tagged with an Account. A selected group
        /// node, or no selection, gives null.
        /// </summary>
        private TreeNode AccountNode
        {
            get
            {
                TreeNode node = this.SelectedNode;
                while (node != null && !(node.Tag is Account))
                    node = node.Parent;
                return node;
            }
        }

        /// <summary>
        /// 当前所选节点所在组的节点
        /// </summary>
        public TreeNode GroupNode
        {
            get
            {
                TreeNode node = this.SelectedNode;
                while (node != null && !(node.Tag is Group))
                    node = node.Parent;
                return node;
            }
        }

        public Account GetCurrentAccount()
        {
            TreeNode node = AccountNode;
            return node == null ? null : (Account)node.Tag;
        }

        public Group GetCurrentGroup()
        {
            TreeNode node = GroupNode;
            return node == null ? null : (Group)node.Tag;
        }

        public void SelectGroupNode(Group group, Account account)
        {
            TreeNode node = null;
            // The account node is looked up only when no group is given or the account belongs to
            // the given group. Otherwise, or when it is not found, the group node is used.
            if (account != null && (group == null || account.Group == group))
                node = FindNode(this.Nodes, account);
            if (node == null && group != null)
                node = FindNode(this.Nodes, group);
            // Reassigning the node that is already selected is skipped, so no extra selection
            // change happens.
            if (node != null && this.SelectedNode != node)
                this.SelectedNode = node;
        }

        public void SelectToSendBox()
        {
            // The to-send box is the ledger node, whose NodeType differs between editions.
            SelectBox(HYEdition ? NodeType.Fptz : NodeType.FPTZ);
        }

        public void SelectReceivedBox()
        {
            SelectBox(NodeType.SJX);
        }

        public void SelectSentBox()
        {
            SelectBox(NodeType.YFJ);
        }

        private void SelectBox(NodeType type)
        {
            TreeNode accountNode = AccountNode;
            if (accountNode == null)
                return;
            foreach (TreeNode box in accountNode.Nodes)
            {
                if (box.Tag is NodeType && (NodeType)box.Tag == type)
                {
                    accountNode.Expand();
                    // A locked account does not expand, and its boxes stay out of reach.
                    if (accountNode.IsExpanded)
                    {
                        // When the box is already selected, assigning it again would change
                        // nothing, so AfterSelect is raised by hand to make the handlers run.
                        if (this.SelectedNode == box)
                            this.OnAfterSelect(new TreeViewEventArgs(box));
                        else
                            this.SelectedNode = box;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Puts every protected account back to locked.
        /// </summary>
        public void RefreshSecurityImage()
        {
            // Only two levels are visited: the group nodes and their direct children, which are
            // account nodes.
            foreach (TreeNode groupNode in this.Nodes)
            {
                foreach (TreeNode accountNode in groupNode.Nodes)
                {
                    Account account = accountNode.Tag as Account;
                    accountNode.ImageIndex = accountNode.SelectedImageIndex = AccountImage(account);
                    // Collapsing hides each protected account's boxes again.
                    if (account.UsePasswordProtect)
                        accountNode.Collapse();
                }
            }
        }

        /// <summary>
        /// Starts editing the name of the selected account or group.
        /// </summary>
        public void Rename()
        {
            TreeNode node = this.SelectedNode;
            if (node == null || !(node.Tag is Account || node.Tag is Group))
                return;
            // LabelEdit is turned on only for this edit, and OnAfterLabelEdit turns it off
            // whatever the outcome.
            this.LabelEdit = true;
            node.BeginEdit();
        }

        private void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            this.LabelEdit = false;
            // A null label means the edit was cancelled. An all-blank name is refused as well.
            if (e.Label == null || e.Label.Trim().Length == 0)
            {
                e.CancelEdit = true;
                return;
            }
            // The edit is always cancelled, so the tree never applies the typed text itself. The
            // rename methods set node.Text from the trimmed value they stored.
            e.CancelEdit = true;
            if (e.Node.Tag is Account)
                RenameAccount(e.Label.Trim());
            else if (e.Node.Tag is Group)
                RenameGroup(e.Label.Trim());
        }

        /// <summary>
        /// Stores the selected account's new name (ZHXX.ZHMC).
        /// </summary>
        public void RenameAccount(string newAccountName)
        {
            // Acts on the selected account node, which is the node being edited, since Rename
            // starts from the selection.
            TreeNode node = AccountNode;
            if (node == null)
                return;
            Account account = (Account)node.Tag;
            DataRow row = Manager.Manager.GetManagerInstance().DataSetManager.DataTableAccount.GetAccountRow(account.Dzbszhh);
            row[DataTableAccount.ColumnZHMC] = newAccountName;
            new InvoiceData().UpdateAccount(row);
            // Only this row's changes are accepted, and only after UpdateAccount has been called
            // with the row.
            row.AcceptChanges();
            account.AccountName = newAccountName;
            node.Text = newAccountName;
            // The sender is the Account, not the tree.
            if (OnAccountNameChanged != null)
                OnAccountNameChanged(account, EventArgs.Empty);
        }

        /// <summary>
        /// Stores the selected group's new caption in ZHZ and its GroupConfig.xml.
        /// </summary>
        public void RenameGroup(string newGroupName)
        {
            TreeNode node = GroupNode;
            if (node == null)
                return;
            Group group = (Group)node.Tag;
            group.GroupCaption = newGroupName;
            Manager.Manager manager = Manager.Manager.GetManagerInstance();
            // The ZHZ table and store are updated only when the table holds a row for this group's
            // internal name. The group's own file is written either way.
            if (manager.DataSetManager.DataTableGroup.GetGroupRow(group.GroupName) != null)
            {
                manager.DataSetManager.DataTableGroup.UpdateGroup(group);
                new InvoiceData().UpdateGroupSet();
                manager.DataSetManager.DataTableGroup.AcceptChanges();
            }
            group.Serialize();
            node.Text = group.GroupCaption;
            if (OnGroupNameChange != null)
                OnGroupNameChange(group, EventArgs.Empty);
        }

        /// <summary>
        /// Deletes the selected account, after asking, from its group, the database and the tree,
        /// and selects its group.
        /// </summary>
        public void DeleteAccount()
        {
            TreeNode node = AccountNode;
            if (node == null)
                return;
            Account account = (Account)node.Tag;
            if (MessageBox.Show(this, "确实要删除帐户“" + node.Text + "”吗？", Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The group removes the account before the node goes, so if that call throws, the node
            // stays in the tree.
            account.Group.DeleteAccount(account);
            // The parent is taken before Remove, which detaches the node and clears its Parent.
            TreeNode groupNode = node.Parent;
            node.Remove();
            // Mono moves the selection off a removed node without AfterSelect.
            if (this.SelectedNode == groupNode)
                this.OnAfterSelect(new TreeViewEventArgs(groupNode));
            else
                this.SelectedNode = groupNode;
        }
    }
}
