/*
 * Shows a small modal password prompt and checks the typed text against an account's stored
 * password. After each wrong entry it repeats the prompt, until the user gets it right or cancels.
 */
using System;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 帐户密码：解锁受密码保护的帐户
    /// </summary>
    public class FormAccountPassword : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public FormAccountPassword()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelAccount = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.labelAccount.Location = new System.Drawing.Point(12, 12);
            this.labelAccount.Size = new System.Drawing.Size(280, 20);
            this.textBoxPassword.Location = new System.Drawing.Point(12, 40);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(280, 21);
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(136, 72);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "确定";
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(217, 72);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "取消";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(304, 107);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.labelAccount, this.textBoxPassword, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAccountPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "帐户密码";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Asks for a password; null when the user cancels.
        /// </summary>
        public static string AskPassword(string prompt, IWin32Window owner)
        {
            using (FormAccountPassword form = new FormAccountPassword())
            {
                form.labelAccount.Text = prompt;
                // The text is read inside the using block, before the form is disposed. Any close
                // other than OK, including the window's close box, gives null.
                return form.ShowDialog(owner) == DialogResult.OK ? form.textBoxPassword.Text : null;
            }
        }

        /// <summary>
        /// Asks for the account's password until it is right or the user cancels; true when it
        /// was right.
        /// </summary>
        public static bool ValidateUser(Account account, IWin32Window owner)
        {
            string typed;
            while ((typed = AskPassword("请输入帐户“" + account.Dzbszhh + "”的密码：", owner)) != null)
            {
                // A missing stored password compares as empty, so such an account accepts an empty
                // entry. The comparison is exact and case-sensitive.
                if (typed == (account.SYMM ?? ""))
                    return true;
                MessageBox.Show(owner, "密码错误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Reached only when AskPassword returns null, that is, on cancel.
            return false;
        }
    }
}
