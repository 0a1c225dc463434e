/*
 * Lists each account in a chosen group with its WFFS and WSHZFS counts for the server's current
 * month. The group comes from the combo box, where the user's choice is also passed to the Manager
 * through SetCurrentGroup, or from the Group property, which does not notify the Manager. The
 * refreshingList flag tells the selection handler to ignore combo changes this code makes itself.
 * RefreshAccountsData rebuilds every row from scratch on each call.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 帐户组：选择组，列出组内各帐户本月尚未发送和未收到回执的份数
    /// </summary>
    public class UserControlGroup : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label labelGroup;
        private System.Windows.Forms.ComboBox comboBoxGroup;
        private Prisavex.Ralnevio.App.TZDataGridBase dataGridAccounts;
        /// <summary>
        /// Column names added in the constructor must match the table style added in
        /// InitializeComponent, which applies because it is keyed by this table's name "Accounts".
        /// </summary>
        private readonly DataTable dataTableAccounts = new DataTable("Accounts");
        private Group group;
        /// <summary>
        /// True while code sets the combo box, so comboBoxGroup_SelectedIndexChanged returns
        /// without calling SetCurrentGroup.
        /// </summary>
        private bool refreshingList;

        public UserControlGroup()
        {
            InitializeComponent();
            foreach (string name in new string[] { "ZH", "NSRSBH", "NSRMC" })
                dataTableAccounts.Columns.Add(name, typeof(string));
            dataTableAccounts.Columns.Add("WFFS", typeof(int));
            dataTableAccounts.Columns.Add("WSHZFS", typeof(int));
            dataGridAccounts.DataSource = dataTableAccounts;
        }

        private void InitializeComponent()
        {
            this.labelGroup = new System.Windows.Forms.Label();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.dataGridAccounts = new Prisavex.Ralnevio.App.TZDataGridBase();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridAccounts)).BeginInit();
            this.SuspendLayout();
            this.labelGroup.Location = new System.Drawing.Point(8, 12);
            this.labelGroup.Size = new System.Drawing.Size(64, 20);
            this.labelGroup.Text = "帐户组：";
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.Location = new System.Drawing.Point(72, 8);
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.Size = new System.Drawing.Size(200, 20);
            this.comboBoxGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_SelectedIndexChanged);
            this.dataGridAccounts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridAccounts.CaptionText = "组内帐户";
            this.dataGridAccounts.DataMember = "";
            this.dataGridAccounts.Location = new System.Drawing.Point(0, 40);
            this.dataGridAccounts.Name = "dataGridAccounts";
            this.dataGridAccounts.ReadOnly = true;
            this.dataGridAccounts.Size = new System.Drawing.Size(560, 280);
            this.dataGridAccounts.TableStyles.Add(GridStyles.Create("Accounts", new string[,] {
                { "ZH", "帐号" }, { "NSRSBH", "纳税人识别号" }, { "NSRMC", "纳税人名称" },
                { "WFFS", "尚未发送" }, { "WSHZFS", "未收到回执" } }));
            this.Controls.AddRange(new Control[] { this.labelGroup, this.comboBoxGroup, this.dataGridAccounts });
            this.Name = "UserControlGroup";
            this.Size = new System.Drawing.Size(560, 320);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridAccounts)).EndInit();
            this.ResumeLayout(false);
        }

        private Manager.Manager manager
        {
            get { return Manager.Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// 显示的组
        /// </summary>
        public Group Group
        {
            get { return group; }
            set
            {
                group = value;
                refreshingList = true;
                comboBoxGroup.SelectedItem = value;
                refreshingList = false;
                RefreshAccountsData();
            }
        }

        public void LoadGroupData()
        {
            RefreshGroupList();
            RefreshAccountsData();
        }

        /// <summary>
        /// 组的下拉列表
        /// </summary>
        public void RefreshGroupList()
        {
            refreshingList = true;
            comboBoxGroup.DisplayMember = Group.DisplayMemberString;
            comboBoxGroup.Items.Clear();
            foreach (Group g in manager.Groups)
                comboBoxGroup.Items.Add(g);
            // Restores the group held in the field, since Items.Clear drops the selection.
            comboBoxGroup.SelectedItem = group;
            refreshingList = false;
        }

        /// <summary>
        /// 组内各帐户本月的份数
        /// </summary>
        public void RefreshAccountsData()
        {
            // Cleared before the null check, so with no group the grid is left empty.
            dataTableAccounts.Clear();
            if (group == null)
                return;
            InvoiceData invoiceData = new InvoiceData();
            DateTime month = manager.ServerDate;
            foreach (Account account in group.Accounts.Values)
                dataTableAccounts.Rows.Add(new object[] { account.Dzbszhh, account.Nsrsbm, account.NSRMC,
                    invoiceData.GetWFFS(account.Dzbszhh, month), invoiceData.GetWSHZFS(account.Dzbszhh, month) });
        }

        private void comboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection, as after Items.Clear, is ignored and keeps the previous group.
            if (refreshingList || comboBoxGroup.SelectedItem == null)
                return;
            group = (Group)comboBoxGroup.SelectedItem;
            manager.SetCurrentGroup(this, group);
            RefreshAccountsData();
        }

        /// <summary>
        /// Only shows a message; nothing is deleted.
        /// </summary>
        public void DeleteFP()
        {
            MessageBox.Show(this, "不能删除该数据！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void EditFP()
        {
            MessageBox.Show(this, "不能修改该数据！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
