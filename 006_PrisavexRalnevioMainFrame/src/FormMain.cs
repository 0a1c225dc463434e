using System;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.MainFrame
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public class FormMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemSystem;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.StatusBar statusBar;
        public FormMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemSystem = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.SuspendLayout();
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItemSystem });
            this.menuItemSystem.Text = "系统(&S)";
            this.menuItemSystem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItemExit });
            this.menuItemExit.Text = "退出(&X)";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            this.statusBar.Text = "就绪";
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.Add(this.statusBar);
            this.Menu = this.mainMenu;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "增值税专用发票认证";
            this.ResumeLayout(false);
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
