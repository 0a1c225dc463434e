/*
 * Shows the current account's name and number, plus six invoice counts for the server's current
 * month, three of them as links. LoadAccountData, also reached through RefreshData, reads the
 * account from Manager.GetManagerInstance() and asks a new InvoiceData for each count, keyed by
 * the account's Dzbszhh. Clicking a link raises the matching OnSwitchView event so the host can
 * open that ledger page; this control does not switch pages itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 帐户首页：当前帐户本月各状态的发票份数；点份数转到台帐的相应页
    /// </summary>
    public class UserControlAccountDefault : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.Label labelMonth;
        private System.Windows.Forms.Label labelLRFS;
        private System.Windows.Forms.LinkLabel linkLabelWFFS;
        private System.Windows.Forms.LinkLabel linkLabelWSDHZFS;
        private System.Windows.Forms.Label labelRZTGFS;
        private System.Windows.Forms.LinkLabel linkLabelRZBFFS;
        private System.Windows.Forms.Label labelWDHZZS;

        public event EventHandler OnSwitchViewRZBFFS;
        public event EventHandler OnSwitchViewWFFS;
        public event EventHandler OnSwitchViewWSDHZFS;

        public UserControlAccountDefault()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stacks the six count rows 28 pixels apart from y = 80, in the order of the lines array,
        /// which also sets their tab order. The last row (i = 5) lands at y = 220, inside the
        /// 280-pixel-high control. Only the three LinkLabels get a LinkClicked handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelAccount = new System.Windows.Forms.Label();
            this.labelMonth = new System.Windows.Forms.Label();
            this.labelLRFS = new System.Windows.Forms.Label();
            this.linkLabelWFFS = new System.Windows.Forms.LinkLabel();
            this.linkLabelWSDHZFS = new System.Windows.Forms.LinkLabel();
            this.labelRZTGFS = new System.Windows.Forms.Label();
            this.linkLabelRZBFFS = new System.Windows.Forms.LinkLabel();
            this.labelWDHZZS = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.labelAccount.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.labelAccount.Location = new System.Drawing.Point(24, 16);
            this.labelAccount.Size = new System.Drawing.Size(520, 24);
            this.labelMonth.Location = new System.Drawing.Point(24, 48);
            this.labelMonth.Size = new System.Drawing.Size(520, 20);
            Control[] lines = new Control[] { labelLRFS, linkLabelWFFS, linkLabelWSDHZFS, labelRZTGFS, linkLabelRZBFFS, labelWDHZZS };
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i].Location = new System.Drawing.Point(48, 80 + i * 28);
                lines[i].Size = new System.Drawing.Size(400, 20);
                lines[i].TabIndex = i;
            }
            this.linkLabelWFFS.Name = "linkLabelWFFS";
            this.linkLabelWFFS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWFFS_LinkClicked);
            this.linkLabelWSDHZFS.Name = "linkLabelWSDHZFS";
            this.linkLabelWSDHZFS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWSDHZFS_LinkClicked);
            this.linkLabelRZBFFS.Name = "linkLabelRZBFFS";
            this.linkLabelRZBFFS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRZBFFS_LinkClicked);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new Control[] { labelAccount, labelMonth });
            this.Controls.AddRange(lines);
            this.Name = "UserControlAccountDefault";
            this.Size = new System.Drawing.Size(560, 280);
            this.ResumeLayout(false);
        }

        private Manager.Manager manager
        {
            get { return Manager.Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// 帐户名称和纳税人识别号
        /// </summary>
        public void UpdateUI()
        {
            Account account = manager.CurrentAccount;
            // With no account the label is emptied. Otherwise it shows AccountName, or NSRMC when
            // AccountName is null, followed by Nsrsbm in full-width brackets.
            labelAccount.Text = account == null ? "" : (account.AccountName ?? account.NSRMC) + "（" + account.Nsrsbm + "）";
        }

        /// <summary>
        /// 读取当前帐户本月各状态的份数
        /// </summary>
        public void LoadAccountData()
        {
            // Runs first so the account label is cleared even when the method returns early below;
            // the count labels then keep whatever they showed before.
            UpdateUI();
            Account account = manager.CurrentAccount;
            if (account == null)
                return;
            DateTime month = manager.ServerDate;
            InvoiceData invoiceData = new InvoiceData();
            labelMonth.Text = month.ToString("yyyy年MM月") + "：";
            labelLRFS.Text = "本月录入发票 " + invoiceData.GetLRFS(account.Dzbszhh, month) + " 份";
            linkLabelWFFS.Text = "尚未发送 " + invoiceData.GetWFFS(account.Dzbszhh, month) + " 份";
            linkLabelWSDHZFS.Text = "未收到回执 " + invoiceData.GetWSHZFS(account.Dzbszhh, month) + " 份";
            labelRZTGFS.Text = "认证通过 " + invoiceData.GetRZTGFS(account.Dzbszhh, month) + " 份";
            linkLabelRZBFFS.Text = "认证未通过 " + invoiceData.GetRZBFFS(account.Dzbszhh, month) + " 份";
            // Unlike the five counts above, this one is not limited to the month.
            labelWDHZZS.Text = "未读回执 " + invoiceData.GetWDHZZS(account.Dzbszhh) + " 封";
        }

        public void RefreshData()
        {
            LoadAccountData();
        }

        private void linkLabelWFFS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnSwitchViewWFFS != null) OnSwitchViewWFFS(this, EventArgs.Empty);
        }

        private void linkLabelWSDHZFS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnSwitchViewWSDHZFS != null) OnSwitchViewWSDHZFS(this, EventArgs.Empty);
        }

        private void linkLabelRZBFFS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnSwitchViewRZBFFS != null) OnSwitchViewRZBFFS(this, EventArgs.Empty);
        }
    }
}
