/*
 * Dialog that changes the password of the CZY row whose BH is "manager", through a database object
 * from DataBaseFactory rather than a passed connection. OK reads the stored password and compares
 * it with the old one typed, then checks that the two new entries match before updating. Each
 * failed check shows a message, moves focus and leaves the dialog open; success sets DialogResult
 * to OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.UserManager
{
	/// <summary>
	/// 更改管理员（操作员 manager）的登录密码：先核对原密码，新密码须输入两次且一致。
	/// </summary>
	public class FormGGDLMM : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxYMM;
		private System.Windows.Forms.TextBox textBoxXMM;
		private System.Windows.Forms.TextBox textBoxQRMM;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public FormGGDLMM()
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
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxYMM = new System.Windows.Forms.TextBox();
			this.textBoxXMM = new System.Windows.Forms.TextBox();
			this.textBoxQRMM = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(24, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "原密码：";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(24, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "新密码：";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(24, 84);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(66, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "确认新密码：";
			// 
			// textBoxYMM
			// 
			this.textBoxYMM.Location = new System.Drawing.Point(112, 16);
			this.textBoxYMM.Name = "textBoxYMM";
			this.textBoxYMM.PasswordChar = '*';
			this.textBoxYMM.Size = new System.Drawing.Size(144, 21);
			this.textBoxYMM.TabIndex = 1;
			this.textBoxYMM.Text = "";
			// 
			// textBoxXMM
			// 
			this.textBoxXMM.Location = new System.Drawing.Point(112, 48);
			this.textBoxXMM.Name = "textBoxXMM";
			this.textBoxXMM.PasswordChar = '*';
			this.textBoxXMM.Size = new System.Drawing.Size(144, 21);
			this.textBoxXMM.TabIndex = 3;
			this.textBoxXMM.Text = "";
			// 
			// textBoxQRMM
			// 
			this.textBoxQRMM.Location = new System.Drawing.Point(112, 80);
			this.textBoxQRMM.Name = "textBoxQRMM";
			this.textBoxQRMM.PasswordChar = '*';
			this.textBoxQRMM.Size = new System.Drawing.Size(144, 21);
			this.textBoxQRMM.TabIndex = 5;
			this.textBoxQRMM.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(64, 120);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "确定(&O)";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(152, 120);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "取消(&C)";
			// 
			// FormGGDLMM
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(280, 160);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxQRMM);
			this.Controls.Add(this.textBoxXMM);
			this.Controls.Add(this.textBoxYMM);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormGGDLMM";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "更改管理员密码";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// A new DataBase object is created on every click.
			DataBase dataBase = DataBaseFactory.CreateDataBase();

			// Parameter names are built from ParameterToken, so the same text works with whatever
			// placeholder prefix the database uses.
			DBCommandWrapper selectCommand = dataBase.GetSqlStringCommandWrapper(
				"SELECT MM FROM CZY WHERE BH=" + dataBase.ParameterToken + "BH");
			selectCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, "manager");
			object mm = dataBase.ExecuteScalar(selectCommand);
			// A null result means no row matched, as distinct from a row whose password is NULL.
			if (mm == null)
			{
				MessageBox.Show(this, "没有管理员记录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// 空密码在库中可能是 NULL，也可能是空串。
			if ((mm == DBNull.Value ? string.Empty : mm.ToString()) != textBoxYMM.Text)
			{
				MessageBox.Show(this, "原密码不正确！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxYMM.Focus();
				return;
			}
			// New passwords are compared exactly and untrimmed; an empty new password is accepted.
			if (textBoxXMM.Text != textBoxQRMM.Text)
			{
				MessageBox.Show(this, "两次输入的新密码不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxQRMM.Focus();
				return;
			}

			DBCommandWrapper updateCommand = dataBase.GetSqlStringCommandWrapper(
				"UPDATE CZY SET MM=" + dataBase.ParameterToken + "MM WHERE BH=" + dataBase.ParameterToken + "BH");
			updateCommand.AddInParameter(dataBase.ParameterToken + "MM", DbType.String, textBoxXMM.Text);
			updateCommand.AddInParameter(dataBase.ParameterToken + "BH", DbType.String, "manager");
			// The update runs without a transaction, and exceptions from it are not caught here.
			dataBase.ExecuteNonQuery(updateCommand);
			this.DialogResult = DialogResult.OK;
		}
	}
}
