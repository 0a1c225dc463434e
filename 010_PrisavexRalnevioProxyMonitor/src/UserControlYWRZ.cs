/*
 * Shows one day's business log as read-only text. The file for the picked date is read when the
 * control loads, whenever the date changes, and when Refresh is pressed, which rereads it so lines
 * added since the last read appear.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.ProxyMonitor
{
	/// <summary>
	/// 日志：查看某日的业务日志（StaticLib.WrtieBusinessLog 写在程序目录 Log\Business日期.log）
	/// </summary>
	public class UserControlYWRZ : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dateTimePickerRQ;
		private System.Windows.Forms.Button buttonRefresh;
		private System.Windows.Forms.TextBox textBoxRZ;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserControlYWRZ()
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.dateTimePickerRQ = new System.Windows.Forms.DateTimePicker();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.textBoxRZ = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.dateTimePickerRQ);
			this.panel1.Controls.Add(this.buttonRefresh);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(494, 36);
			this.panel1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "日期";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dateTimePickerRQ
			// 
			this.dateTimePickerRQ.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerRQ.Location = new System.Drawing.Point(56, 8);
			this.dateTimePickerRQ.Name = "dateTimePickerRQ";
			this.dateTimePickerRQ.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerRQ.TabIndex = 1;
			this.dateTimePickerRQ.ValueChanged += new System.EventHandler(this.dateTimePickerRQ_ValueChanged);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(184, 6);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.Size = new System.Drawing.Size(64, 24);
			this.buttonRefresh.TabIndex = 2;
			this.buttonRefresh.Text = "刷新(&R)";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// textBoxRZ
			// 
			this.textBoxRZ.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxRZ.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxRZ.Location = new System.Drawing.Point(0, 36);
			this.textBoxRZ.Multiline = true;
			this.textBoxRZ.Name = "textBoxRZ";
			this.textBoxRZ.ReadOnly = true;
			this.textBoxRZ.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxRZ.Size = new System.Drawing.Size(494, 307);
			this.textBoxRZ.TabIndex = 3;
			this.textBoxRZ.WordWrap = false;
			// 
			// UserControlYWRZ
			// 
			this.Controls.Add(this.textBoxRZ);
			this.Controls.Add(this.panel1);
			this.Name = "UserControlYWRZ";
			this.Size = new System.Drawing.Size(494, 343);
			this.Load += new System.EventHandler(this.UserControlYWRZ_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 读出所选日期的业务日志
		/// </summary>
		private void LoadLog()
		{
			// The name is Business plus the date as yyyyMMdd, in the Log folder under the exe's
			// folder; only the date part of the picker is used.
			string file = Path.Combine(Path.Combine(Application.StartupPath, "Log"),
				"Business" + dateTimePickerRQ.Value.ToString("yyyyMMdd") + ".log");
			// The whole file replaces the text box contents, and Encoding.Default reads it in the
			// system ANSI code page.
			if (File.Exists(file))
				textBoxRZ.Text = File.ReadAllText(file, Encoding.Default);
			else
				textBoxRZ.Text = "该日没有业务日志。";
		}

		private void UserControlYWRZ_Load(object sender, System.EventArgs e)
		{
			LoadLog();
		}

		private void dateTimePickerRQ_ValueChanged(object sender, System.EventArgs e)
		{
			LoadLog();
		}

		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			LoadLog();
		}
	}
}
