/*
 * Shows a fixed-size window with a list of four sections on the left and a panel on the right.
 * Picking an item swaps the matching user control into the panel. The three controls are built
 * once in the constructor and reused, so each keeps its state between visits. While the monitoring
 * section is on screen, the form hands that control to MonitorServices so that remote login and
 * logout calls can pause and resume its data binding. Leaving that section clears the link. The
 * fourth item (index 3) has no case, so choosing it leaves the panel empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Prisavex.Ralnevio.UserManager;

namespace Prisavex.Ralnevio.ProxyMonitor
{
	/// <summary>
	/// FormMonitorFrame 的摘要说明。
	/// </summary>
	public class FormMonitorFrame : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ListView listViewFrame;
		private System.ComponentModel.IContainer components;
        private UserControlCZYGL userControlCZYGL;
        private UserControlCZYJK userControlCZYJK;
        private UserControlYWRZ userControlYWRZ;

        /// <summary>
        /// Set by the opening window after construction and before ShowDialog. It may be null, and
        /// each use is null-checked.
        /// </summary>
        public MonitorServices MonitorServices;

		public FormMonitorFrame()
		{
			//
			// Windows 窗体设计器支持所必需的
			// 
			InitializeComponent();

            // Called only for its effect: the returned instance is discarded. It runs before the
            // three user controls are constructed.
            Manager.Manager.GetManagerInstance();

            userControlCZYGL = new UserControlCZYGL();
            userControlCZYJK = new UserControlCZYJK();
            userControlYWRZ = new UserControlYWRZ();

            // Selecting item 0 raises SelectedIndexChanged, which puts the first control into the
            // panel. This must come after the controls are created. MonitorServices is still null
            // here, which case 0 does not need.
            listViewFrame.Items[0].Selected = true;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if( components != null)
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMonitorFrame));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("操作员管理", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("操作员监控", 1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("日志", 2);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("系统设置", 3);
            this.listViewFrame = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // listViewFrame
            // 
            this.listViewFrame.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewFrame.Dock = System.Windows.Forms.DockStyle.Left;
            this.listViewFrame.FullRowSelect = true;
            this.listViewFrame.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewFrame.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4});
            this.listViewFrame.Location = new System.Drawing.Point(0, 0);
            this.listViewFrame.MultiSelect = false;
            this.listViewFrame.Name = "listViewFrame";
            this.listViewFrame.Size = new System.Drawing.Size(121, 383);
            this.listViewFrame.SmallImageList = this.imageList1;
            this.listViewFrame.TabIndex = 0;
            this.listViewFrame.View = System.Windows.Forms.View.SmallIcon;
            this.listViewFrame.SelectedIndexChanged += new System.EventHandler(this.listViewFrame_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 116;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(121, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 383);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(124, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(494, 383);
            this.panel1.TabIndex = 2;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FormMonitorFrame
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(618, 383);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.listViewFrame);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMonitorFrame";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                 this.Text = "eTax@SH 网上认证服务器管理"; 
            this.ResumeLayout(false);

        }
		#endregion

        private void listViewFrame_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The event also fires with nothing selected while the previous item is being
            // deselected. Returning keeps the current panel content until the new item arrives.
            if (listViewFrame.SelectedItems.Count == 0)
                return;

            // Detaches the monitoring control before any swap, so the service stops invoking on it
            // while it is hidden. Only case 1 attaches it again.
            if (MonitorServices != null)
                MonitorServices.UserControlCZYJK = null;

            // Clear removes the controls without disposing them, so they can be added back later.
            panel1.Controls.Clear();

            switch (listViewFrame.SelectedItems[0].Index)
            {
                case 0:
                    panel1.Controls.Add(userControlCZYGL);
                    userControlCZYGL.Dock = DockStyle.Fill;
                    break;
                case 1:
                    if (MonitorServices != null)
                        MonitorServices.UserControlCZYJK = userControlCZYJK;
                    // Refreshed before it is shown, so the view starts from the current session
                    // table.
                    userControlCZYJK.RefreshData();
                    panel1.Controls.Add(userControlCZYJK);
                    userControlCZYJK.Dock = DockStyle.Fill;
                    break;
                case 2:
                    panel1.Controls.Add(userControlYWRZ);
                    userControlYWRZ.Dock = DockStyle.Fill;
                    break;
            }
        }
    }
}
