/*
 * Single-field modal dialog whose OK button closes it with DialogResult.OK. The caller reads the
 * entered password from textBoxMM after ShowDialog. There is no Cancel button; closing through the
 * title bar gives DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.UserManager
{
	/// <summary>
	/// 输入数据库密码：设置中没有密码时，FormMultiUserManager 用它询问，读 textBoxMM.Text。
	/// </summary>
	public class FormInputbox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Public so the caller can read the entered text directly.
		/// </summary>
		public System.Windows.Forms.TextBox textBoxMM;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.Container components = null;

		public FormInputbox()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxMM = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "数据库密码：";
			// 
			// textBoxMM
			// 
			this.textBoxMM.Location = new System.Drawing.Point(104, 16);
			this.textBoxMM.Name = "textBoxMM";
			this.textBoxMM.PasswordChar = '*';
			this.textBoxMM.Size = new System.Drawing.Size(160, 21);
			this.textBoxMM.TabIndex = 1;
			this.textBoxMM.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(104, 52);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确定(&O)";
			// 
			// FormInputbox
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(280, 88);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxMM);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInputbox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "输入密码";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
