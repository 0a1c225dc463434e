/*
 * Shows four numbered step buttons and raises one event per button, passing on the click's event
 * arguments, so the host runs each step. RefreshData enables or disables every child control at
 * once, based on whether the Manager has a current account.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 网上认证向导：扫描录入、发送数据、收取回执、清单打印四步
    /// </summary>
    public class UserControlWizard : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Button buttonSaoMiaoLuRu;
        private System.Windows.Forms.Button buttonFaSongShuJu;
        private System.Windows.Forms.Button buttonShouQuHuiZhi;
        private System.Windows.Forms.Button buttonQinDanDaYin;

        public event EventHandler OnSaoMiaoLuRu;
        public event EventHandler OnFaSongShuJu;
        public event EventHandler OnShouQuHuiZhi;
        public event EventHandler OnQinDanDaYin;

        public UserControlWizard()
        {
            InitializeComponent();
            // Called here so the buttons start disabled when no account is selected.
            RefreshData();
        }

        /// <summary>
        /// Buttons sit 56 pixels apart from y = 16; the fourth (i = 3) spans y = 184 to 224, inside
        /// the 248-pixel height.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSaoMiaoLuRu = new System.Windows.Forms.Button();
            this.buttonFaSongShuJu = new System.Windows.Forms.Button();
            this.buttonShouQuHuiZhi = new System.Windows.Forms.Button();
            this.buttonQinDanDaYin = new System.Windows.Forms.Button();
            this.SuspendLayout();
            Button[] buttons = new Button[] { buttonSaoMiaoLuRu, buttonFaSongShuJu, buttonShouQuHuiZhi, buttonQinDanDaYin };
            string[] texts = new string[] { "1. 扫描录入", "2. 发送数据", "3. 收取回执", "4. 清单打印" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new System.Drawing.Point(24, 16 + i * 56);
                buttons[i].Size = new System.Drawing.Size(150, 40);
                buttons[i].Text = texts[i];
                buttons[i].TabIndex = i;
                buttons[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            }
            this.buttonSaoMiaoLuRu.Name = "buttonSaoMiaoLuRu";
            this.buttonSaoMiaoLuRu.Click += new System.EventHandler(this.buttonSaoMiaoLuRu_Click);
            this.buttonFaSongShuJu.Name = "buttonFaSongShuJu";
            this.buttonFaSongShuJu.Click += new System.EventHandler(this.buttonFaSongShuJu_Click);
            this.buttonShouQuHuiZhi.Name = "buttonShouQuHuiZhi";
            this.buttonShouQuHuiZhi.Click += new System.EventHandler(this.buttonShouQuHuiZhi_Click);
            this.buttonQinDanDaYin.Name = "buttonQinDanDaYin";
            this.buttonQinDanDaYin.Click += new System.EventHandler(this.buttonQinDanDaYin_Click);
            this.Controls.AddRange(buttons);
            this.Name = "UserControlWizard";
            this.Size = new System.Drawing.Size(200, 248);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The steps work on the current account, so they are enabled only while one is selected.
        /// </summary>
        public void RefreshData()
        {
            bool hasAccount = Manager.Manager.GetManagerInstance().CurrentAccount != null;
            // Covers all controls in this.Controls, which here are just the four buttons.
            foreach (Control control in this.Controls)
                control.Enabled = hasAccount;
        }

        private void buttonSaoMiaoLuRu_Click(object sender, EventArgs e)
        {
            if (OnSaoMiaoLuRu != null) OnSaoMiaoLuRu(this, e);
        }

        private void buttonFaSongShuJu_Click(object sender, EventArgs e)
        {
            if (OnFaSongShuJu != null) OnFaSongShuJu(this, e);
        }

        private void buttonShouQuHuiZhi_Click(object sender, EventArgs e)
        {
            if (OnShouQuHuiZhi != null) OnShouQuHuiZhi(this, e);
        }

        private void buttonQinDanDaYin_Click(object sender, EventArgs e)
        {
            if (OnQinDanDaYin != null) OnQinDanDaYin(this, e);
        }
    }
}
