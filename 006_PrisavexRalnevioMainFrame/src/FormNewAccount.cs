/*
 * Collects input for a new account group, or for a new account inside a given group, and checks it
 * when OK is pressed. The constructor's group argument picks the mode, and it also sets which rows
 * are shown, the name label and the title. The OK handler closes the dialog with OK only when the
 * input passes. The caller then calls NewGroup or NewAccount. Each one reads the text boxes,
 * writes rows through the Manager's data set and InvoiceData, and registers the result with the
 * Manager. NewAccount uses the stored group, so it belongs to account mode.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.MainFrame
{
    /// <summary>
    /// 新建帐户组（组名），或在一个组里新建帐户（帐号、纳税人识别号、纳税人名称、密码保护）
    /// </summary>
    public class FormNewAccount : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelZH;
        private System.Windows.Forms.TextBox textBoxZH;
        private System.Windows.Forms.Label labelNSRSBH;
        private System.Windows.Forms.TextBox textBoxNSRSBH;
        private System.Windows.Forms.CheckBox checkBoxMMBH;
        private System.Windows.Forms.TextBox textBoxSYMM;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Null selects group mode. It is set once at construction and read by the OK checks and by
        /// NewAccount.
        /// </summary>
        private readonly Group group;

        /// <summary>
        /// With a group the form makes an account in it, without one a new group.
        /// </summary>
        public FormNewAccount(Group group)
        {
            this.group = group;
            InitializeComponent();
            bool account = group != null;
            // In group mode only the name row and the buttons stay visible, and that name box then
            // holds the group caption instead of the taxpayer name.
            labelZH.Visible = textBoxZH.Visible = labelNSRSBH.Visible = textBoxNSRSBH.Visible = account;
            checkBoxMMBH.Visible = textBoxSYMM.Visible = account;
            labelName.Text = account ? "纳税人名称：" : "帐户组名称：";
            Text = account ? "新建帐户 - " + group.GroupCaption : "新建帐户组";
        }

        private void InitializeComponent()
        {
            this.labelZH = new System.Windows.Forms.Label();
            this.textBoxZH = new System.Windows.Forms.TextBox();
            this.labelNSRSBH = new System.Windows.Forms.Label();
            this.textBoxNSRSBH = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.checkBoxMMBH = new System.Windows.Forms.CheckBox();
            this.textBoxSYMM = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.labelZH.Location = new System.Drawing.Point(12, 15);
            this.labelZH.Size = new System.Drawing.Size(100, 20);
            this.labelZH.Text = "电子申报帐号：";
            this.textBoxZH.Location = new System.Drawing.Point(116, 12);
            this.textBoxZH.Name = "textBoxZH";
            this.textBoxZH.Size = new System.Drawing.Size(200, 21);
            this.labelNSRSBH.Location = new System.Drawing.Point(12, 45);
            this.labelNSRSBH.Size = new System.Drawing.Size(100, 20);
            this.labelNSRSBH.Text = "纳税人识别号：";
            this.textBoxNSRSBH.Location = new System.Drawing.Point(116, 42);
            this.textBoxNSRSBH.Name = "textBoxNSRSBH";
            this.textBoxNSRSBH.Size = new System.Drawing.Size(200, 21);
            this.labelName.Location = new System.Drawing.Point(12, 75);
            this.labelName.Size = new System.Drawing.Size(100, 20);
            this.textBoxName.Location = new System.Drawing.Point(116, 72);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(200, 21);
            this.checkBoxMMBH.Location = new System.Drawing.Point(12, 102);
            this.checkBoxMMBH.Name = "checkBoxMMBH";
            this.checkBoxMMBH.Size = new System.Drawing.Size(100, 20);
            this.checkBoxMMBH.Text = "密码保护：";
            this.textBoxSYMM.Location = new System.Drawing.Point(116, 102);
            this.textBoxSYMM.Name = "textBoxSYMM";
            this.textBoxSYMM.PasswordChar = '*';
            this.textBoxSYMM.Size = new System.Drawing.Size(200, 21);
            this.buttonOK.Location = new System.Drawing.Point(160, 138);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(241, 138);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "取消";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(330, 173);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.labelZH, this.textBoxZH, this.labelNSRSBH,
                this.textBoxNSRSBH, this.labelName, this.textBoxName, this.checkBoxMMBH, this.textBoxSYMM, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNewAccount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Looked up on each use rather than cached, so it follows the instance that Main releases
        /// and builds again on a restart.
        /// </summary>
        private Manager.Manager manager
        {
            get { return Manager.Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// The OK button has no DialogResult of its own, so the dialog stays open until this
        /// handler sets one. Checks run in order and only the first failure is shown: empty name,
        /// then (in account mode) an empty account number or taxpayer ID, then an account number
        /// already in AccountHashtable. Group captions are not checked for repeats.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string message = null;
            // The message is built from the label. For example, in account mode "纳税人名称：" loses its
            // trailing full-width colon and becomes "纳税人名称不能为空。".
            if (textBoxName.Text.Trim().Length == 0)
                message = labelName.Text.TrimEnd('：') + "不能为空。";
            else if (group != null && (textBoxZH.Text.Trim().Length == 0 || textBoxNSRSBH.Text.Trim().Length == 0))
                message = "电子申报帐号和纳税人识别号不能为空。";
            else if (group != null && manager.AccountHashtable.ContainsKey(textBoxZH.Text.Trim()))
                message = "帐号“" + textBoxZH.Text.Trim() + "”已经存在。";
            if (message != null)
            {
                MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Stores the new group in ZHZ and its GroupConfig.xml, and adds it to the Manager's groups.
        /// </summary>
        public Group NewGroup()
        {
            Group newGroup = new Group();
            // The internal name is G followed by fourteen digits of local time down to the second.
            // The typed caption is only the display text.
            newGroup.GroupName = "G" + DateTime.Now.ToString("yyyyMMddHHmmss");
            newGroup.GroupCaption = textBoxName.Text.Trim();
            DataTableGroup table = manager.DataSetManager.DataTableGroup;
            table.Rows.Add(table.GetGroupRow(newGroup));
            new InvoiceData().UpdateGroupSet();
            // AcceptChanges turns the added row to Unchanged, and it runs only after
            // UpdateGroupSet has been called.
            table.AcceptChanges();
            // The group is registered with the Manager and written to its own file last, after the
            // table and the store are updated.
            manager.Groups.Add(newGroup);
            newGroup.Serialize();
            return newGroup;
        }

        /// <summary>
        /// Stores the new account in ZHXX (MMBHBZ "Y" and SYMM when password protected) with its
        /// membership of the group, and adds it to the group, which makes its folders.
        /// </summary>
        public Account NewAccount()
        {
            DataTableAccount table = manager.DataSetManager.DataTableAccount;
            DataRow row = table.NewRow();
            row[DataTableAccount.ColumnZH] = textBoxZH.Text.Trim();
            row[DataTableAccount.ColumnNSRSBH] = textBoxNSRSBH.Text.Trim();
            row[DataTableAccount.ColumnNSRMC] = textBoxName.Text.Trim();
            // The protection flag is stored as Y or N. The password text is kept only when the box
            // is ticked, so a password typed with the box clear is stored as empty.
            row[DataTableAccount.ColumnMMBHBZ] = checkBoxMMBH.Checked ? "Y" : "N";
            row[DataTableAccount.ColumnSYMM] = checkBoxMMBH.Checked ? textBoxSYMM.Text : "";
            // The store call gets the row before the row joins DataTableAccount. The membership
            // row added next pairs the group's internal name with the account number.
            new InvoiceData().NewProxyAccount(row, group.GroupName, manager.CZH);
            table.Rows.Add(row);
            manager.DataSetManager.DataTableZHZCY.Rows.Add(new object[] { group.GroupName, row[DataTableAccount.ColumnZH] });
            // One AcceptChanges over the whole data set settles both the account row and the
            // membership row.
            manager.DataSetManager.AcceptChanges();
            Account account = new Account(row);
            // The Account is built from the row, so it carries the same trimmed values.
            manager.NewAccount(group, account);
            return account;
        }
    }
}
