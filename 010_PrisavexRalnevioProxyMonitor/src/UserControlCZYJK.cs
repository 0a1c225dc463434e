/*
 * Shows the monitor's list of logged-in operators as a read-only grid bound to the manager's
 * session table. The owner calls RefreshData to show it, and brackets changes made from other
 * threads with SuspendBinding and ResumeBinding.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.ProxyMonitor
{
	/// <summary>
	/// 操作员监控：当前登录的操作员（会话表 CZY_HH，由 MonitorServices 维护）
	/// </summary>
	public class UserControlCZYJK : System.Windows.Forms.UserControl
	{
		private Prisavex.Ralnevio.App.TZDataGridBase dataGridCZYHH;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn CZYBH;
		private System.Windows.Forms.DataGridTextBoxColumn CZYXM;
		private System.Windows.Forms.DataGridTextBoxColumn DLSJ;
		private System.Windows.Forms.DataGridTextBoxColumn DQZH;
		private System.Windows.Forms.DataGridTextBoxColumn ZJCZNR;
		private System.Windows.Forms.DataGridTextBoxColumn CZSJ;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlCZYJK()
		{
			// 该调用是 Windows 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.dataGridCZYHH = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.CZYBH = new System.Windows.Forms.DataGridTextBoxColumn();
			this.CZYXM = new System.Windows.Forms.DataGridTextBoxColumn();
			this.DLSJ = new System.Windows.Forms.DataGridTextBoxColumn();
			this.DQZH = new System.Windows.Forms.DataGridTextBoxColumn();
			this.ZJCZNR = new System.Windows.Forms.DataGridTextBoxColumn();
			this.CZSJ = new System.Windows.Forms.DataGridTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridCZYHH)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridCZYHH
			// 
			this.dataGridCZYHH.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.dataGridCZYHH.CaptionText = "当前登录的操作员";
			this.dataGridCZYHH.DataMember = "";
			this.dataGridCZYHH.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridCZYHH.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridCZYHH.Location = new System.Drawing.Point(0, 0);
			this.dataGridCZYHH.Name = "dataGridCZYHH";
			this.dataGridCZYHH.ReadOnly = true;
			this.dataGridCZYHH.RowHeadersVisible = false;
			this.dataGridCZYHH.Size = new System.Drawing.Size(494, 343);
			this.dataGridCZYHH.TabIndex = 0;
			this.dataGridCZYHH.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
			this.dataGridTableStyle1});
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.DataGrid = this.dataGridCZYHH;
			this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
			this.CZYBH,
			this.CZYXM,
			this.DLSJ,
			this.DQZH,
			this.ZJCZNR,
			this.CZSJ});
			this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyle1.MappingName = "CZY_HH";
			this.dataGridTableStyle1.ReadOnly = true;
			this.dataGridTableStyle1.RowHeadersVisible = false;
			// 
			// CZYBH
			// 
			this.CZYBH.HeaderText = "操作员编号";
			this.CZYBH.MappingName = "CZYBH";
			this.CZYBH.NullText = "";
			this.CZYBH.Width = 70;
			// 
			// CZYXM
			// 
			this.CZYXM.HeaderText = "姓名";
			this.CZYXM.MappingName = "CZYXM";
			this.CZYXM.NullText = "";
			this.CZYXM.Width = 60;
			// 
			// DLSJ
			// 
			this.DLSJ.HeaderText = "登录时间";
			this.DLSJ.MappingName = "DLSJ";
			this.DLSJ.NullText = "";
			this.DLSJ.Width = 120;
			// 
			// DQZH
			// 
			this.DQZH.HeaderText = "当前帐户";
			this.DQZH.MappingName = "DQZH";
			this.DQZH.NullText = "";
			this.DQZH.Width = 90;
			// 
			// ZJCZNR
			// 
			this.ZJCZNR.HeaderText = "最近操作";
			this.ZJCZNR.MappingName = "ZJCZNR";
			this.ZJCZNR.NullText = "";
			this.ZJCZNR.Width = 80;
			// 
			// CZSJ
			// 
			this.CZSJ.HeaderText = "操作时间";
			this.CZSJ.MappingName = "CZSJ";
			this.CZSJ.NullText = "";
			this.CZSJ.Width = 120;
			// 
			// UserControlCZYJK
			// 
			this.Controls.Add(this.dataGridCZYHH);
			this.Name = "UserControlCZYJK";
			this.Size = new System.Drawing.Size(494, 343);
			((System.ComponentModel.ISupportInitialize)(this.dataGridCZYHH)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Resolves the Manager singleton on each use, so after the instance is released the next
		/// call reads the new one.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Manager.Manager.GetManagerInstance();
			}
		}

		/// <summary>
		/// 重新显示会话表
		/// </summary>
		public void RefreshData()
		{
			// The table style's widths and headers apply only when the bound table's TableName
			// matches its MappingName, CZY_HH.
			dataGridCZYHH.SetDataBinding(manager.DataSetManager.DataTableCZYHH, "");
		}

		/// <summary>
		/// 会话表将由其他线程修改：先解除表格的绑定
		/// </summary>
		public void SuspendBinding()
		{
			// Until ResumeBinding the grid shows nothing.
			dataGridCZYHH.SetDataBinding(null, "");
		}

		/// <summary>
		/// 会话表修改完毕：重新绑定并显示
		/// </summary>
		public void ResumeBinding()
		{
			RefreshData();
		}
	}
}
