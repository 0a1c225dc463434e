/*
 * Dialog that adds or edits an operator directly over the OleDbConnection it is given, used as is
 * without opening or closing it. An empty bh means add mode; otherwise Load reads the name and
 * password from CZY and ticks a role box for each CZY_JS code 1 to 4. OK validates the number and
 * the repeated password, and checks for a duplicate only when adding. In one transaction it then
 * writes the CZY row and replaces all of that number's CZY_JS rows with the ticked roles.
 * DialogResult becomes OK only after the commit.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.UserManager
{
	/// <summary>
	/// 多机用户的操作员资料：编号、姓名、密码和角色（1 扫描录入、2 发送、3 收取回执、4 帐户管理）。
	/// 编号为空时添加操作员，否则修改该编号的操作员（编号不可改）。写表 CZY 和 CZY_JS。
	/// </summary>
	public class FormDetail : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxBH;
		private System.Windows.Forms.TextBox textBoxXM;
		private System.Windows.Forms.TextBox textBoxMM;
		private System.Windows.Forms.TextBox textBoxQRMM;
		private System.Windows.Forms.GroupBox groupBoxQX;
		private System.Windows.Forms.CheckBox checkBoxSMLR;
		private System.Windows.Forms.CheckBox checkBoxFS;
		private System.Windows.Forms.CheckBox checkBoxSQHZ;
		private System.Windows.Forms.CheckBox checkBoxZHGL;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only "" selects add mode; a null takes the edit path, because only the empty string is
		/// compared.
		/// </summary>
		private string strBH;
		private OleDbConnection dbConnection;

		public FormDetail(string bh, OleDbConnection dbconn)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			strBH = bh;
			dbConnection = dbconn;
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
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxBH = new System.Windows.Forms.TextBox();
			this.textBoxXM = new System.Windows.Forms.TextBox();
			this.textBoxMM = new System.Windows.Forms.TextBox();
			this.textBoxQRMM = new System.Windows.Forms.TextBox();
			this.groupBoxQX = new System.Windows.Forms.GroupBox();
			this.checkBoxSMLR = new System.Windows.Forms.CheckBox();
			this.checkBoxFS = new System.Windows.Forms.CheckBox();
			this.checkBoxSQHZ = new System.Windows.Forms.CheckBox();
			this.checkBoxZHGL = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxQX.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "编号：";
			// 
			// textBoxBH
			// 
			this.textBoxBH.Location = new System.Drawing.Point(88, 16);
			this.textBoxBH.MaxLength = 50;
			this.textBoxBH.Name = "textBoxBH";
			this.textBoxBH.Size = new System.Drawing.Size(160, 21);
			this.textBoxBH.TabIndex = 1;
			this.textBoxBH.Text = "";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "姓名：";
			// 
			// textBoxXM
			// 
			this.textBoxXM.Location = new System.Drawing.Point(88, 48);
			this.textBoxXM.MaxLength = 50;
			this.textBoxXM.Name = "textBoxXM";
			this.textBoxXM.Size = new System.Drawing.Size(160, 21);
			this.textBoxXM.TabIndex = 3;
			this.textBoxXM.Text = "";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 84);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "密码：";
			// 
			// textBoxMM
			// 
			this.textBoxMM.Location = new System.Drawing.Point(88, 80);
			this.textBoxMM.MaxLength = 100;
			this.textBoxMM.Name = "textBoxMM";
			this.textBoxMM.PasswordChar = '*';
			this.textBoxMM.Size = new System.Drawing.Size(160, 21);
			this.textBoxMM.TabIndex = 5;
			this.textBoxMM.Text = "";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(16, 116);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 17);
			this.label4.TabIndex = 6;
			this.label4.Text = "确认密码：";
			// 
			// textBoxQRMM
			// 
			this.textBoxQRMM.Location = new System.Drawing.Point(88, 112);
			this.textBoxQRMM.MaxLength = 100;
			this.textBoxQRMM.Name = "textBoxQRMM";
			this.textBoxQRMM.PasswordChar = '*';
			this.textBoxQRMM.Size = new System.Drawing.Size(160, 21);
			this.textBoxQRMM.TabIndex = 7;
			this.textBoxQRMM.Text = "";
			// 
			// groupBoxQX
			// 
			this.groupBoxQX.Controls.Add(this.checkBoxSMLR);
			this.groupBoxQX.Controls.Add(this.checkBoxFS);
			this.groupBoxQX.Controls.Add(this.checkBoxSQHZ);
			this.groupBoxQX.Controls.Add(this.checkBoxZHGL);
			this.groupBoxQX.Location = new System.Drawing.Point(16, 144);
			this.groupBoxQX.Name = "groupBoxQX";
			this.groupBoxQX.Size = new System.Drawing.Size(232, 80);
			this.groupBoxQX.TabIndex = 8;
			this.groupBoxQX.TabStop = false;
			this.groupBoxQX.Text = "权限";
			// 
			// checkBoxSMLR
			// 
			this.checkBoxSMLR.Location = new System.Drawing.Point(16, 20);
			this.checkBoxSMLR.Name = "checkBoxSMLR";
			this.checkBoxSMLR.Size = new System.Drawing.Size(96, 24);
			this.checkBoxSMLR.TabIndex = 0;
			this.checkBoxSMLR.Text = "扫描录入";
			// 
			// checkBoxFS
			// 
			this.checkBoxFS.Location = new System.Drawing.Point(120, 20);
			this.checkBoxFS.Name = "checkBoxFS";
			this.checkBoxFS.Size = new System.Drawing.Size(96, 24);
			this.checkBoxFS.TabIndex = 1;
			this.checkBoxFS.Text = "发送";
			// 
			// checkBoxSQHZ
			// 
			this.checkBoxSQHZ.Location = new System.Drawing.Point(16, 48);
			this.checkBoxSQHZ.Name = "checkBoxSQHZ";
			this.checkBoxSQHZ.Size = new System.Drawing.Size(96, 24);
			this.checkBoxSQHZ.TabIndex = 2;
			this.checkBoxSQHZ.Text = "收取回执";
			// 
			// checkBoxZHGL
			// 
			this.checkBoxZHGL.Location = new System.Drawing.Point(120, 48);
			this.checkBoxZHGL.Name = "checkBoxZHGL";
			this.checkBoxZHGL.Size = new System.Drawing.Size(96, 24);
			this.checkBoxZHGL.TabIndex = 3;
			this.checkBoxZHGL.Text = "帐户管理";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(56, 236);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "确定(&O)";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(144, 236);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "取消(&C)";
			// 
			// FormDetail
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(266, 272);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxQX);
			this.Controls.Add(this.textBoxQRMM);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBoxMM);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxXM);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxBH);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDetail";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "操作员资料";
			this.Load += new System.EventHandler(this.FormDetail_Load);
			this.groupBoxQX.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 角色代码与复选框一一对应：下标 0 至 3 为代码 "1" 至 "4"。
		/// </summary>
		private CheckBox[] RoleBoxes
		{
			// Builds a new array on each call; the order here defines the code mapping used both
			// when loading and when saving, so reordering it changes what each stored code means.
			get { return new CheckBox[] { checkBoxSMLR, checkBoxFS, checkBoxSQHZ, checkBoxZHGL }; }
		}

		private void FormDetail_Load(object sender, System.EventArgs e)
		{
			if (strBH == "")
			{
				this.Text = "添加操作员";
				return;
			}
			this.Text = "修改操作员";
			textBoxBH.Text = strBH;
			textBoxBH.ReadOnly = true;
			try
			{
				OleDbCommand command = dbConnection.CreateCommand();
				command.CommandText = "select XM,MM from CZY where BH=?";
				// The parameter stays on the command and is reused by the CZY_JS query below,
				// since OleDb binds ? placeholders by position.
				command.Parameters.AddWithValue("BH", strBH);
				OleDbDataReader reader = command.ExecuteReader();
				if (reader.Read())
				{
					textBoxXM.Text = reader["XM"].ToString();
					textBoxMM.Text = reader["MM"].ToString();
					textBoxQRMM.Text = textBoxMM.Text;
				}
				// The first reader is closed before the same connection runs the second query.
				reader.Close();

				command.CommandText = "select JS from CZY_JS where BH=?";
				reader = command.ExecuteReader();
				while (reader.Read())
				{
					int js;
					// Codes that are not integers from 1 to 4, for example "5" or "x", tick
					// nothing.
					if (int.TryParse(reader["JS"].ToString(), out js) && js >= 1 && js <= 4)
						RoleBoxes[js - 1].Checked = true;
				}
				reader.Close();
			}
			catch (Exception ex)
			{
				// Load errors are shown and logged, and the dialog stays open with whatever was
				// filled before the failure.
				MessageBox.Show(this, ex.Message);
				StaticLib.WriteLog(ex.ToString());
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// In edit mode this comes from the read-only box showing strBH.
			string bh = textBoxBH.Text.Trim();
			if (bh == "")
			{
				MessageBox.Show(this, "请输入编号！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxBH.Focus();
				return;
			}
			// Passwords are compared untrimmed, exactly as typed.
			if (textBoxMM.Text != textBoxQRMM.Text)
			{
				MessageBox.Show(this, "两次输入的密码不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxQRMM.Focus();
				return;
			}

			OleDbCommand command = dbConnection.CreateCommand();
			if (strBH == "")
			{
				// 管理员 manager 也在表 CZY 中，所以同样不能再用它的编号。
				command.CommandText = "select count(*) from CZY where BH=?";
				command.Parameters.AddWithValue("BH", bh);
				// This count runs before the transaction starts, outside it.
				if (Convert.ToInt32(command.ExecuteScalar()) > 0)
				{
					MessageBox.Show(this, "编号 " + bh + " 已经存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					textBoxBH.Focus();
					return;
				}
			}

			// The operator row and the role rewrite commit or roll back together.
			OleDbTransaction dbTransaction = dbConnection.BeginTransaction(IsolationLevel.ReadCommitted);
			try
			{
				// A fresh command, so the count query's parameter is not carried into the write.
				command = dbConnection.CreateCommand();
				command.Transaction = dbTransaction;
				if (strBH == "")
				{
					command.CommandText = "insert into CZY(BH,XM,MM,YHLX) values(?,?,?,'1')";
					command.Parameters.AddWithValue("BH", bh);
					command.Parameters.AddWithValue("XM", textBoxXM.Text);
					command.Parameters.AddWithValue("MM", textBoxMM.Text);
				}
				else
				{
					command.CommandText = "update CZY set XM=?,MM=? where BH=?";
					command.Parameters.AddWithValue("XM", textBoxXM.Text);
					command.Parameters.AddWithValue("MM", textBoxMM.Text);
					command.Parameters.AddWithValue("BH", bh);
				}
				command.ExecuteNonQuery();

				// Without Clear, the positional parameters from the CZY statement would be bound
				// to the delete's single placeholder.
				command.Parameters.Clear();
				command.CommandText = "delete from CZY_JS where BH=?";
				command.Parameters.AddWithValue("BH", bh);
				command.ExecuteNonQuery();

				// The BH parameter from the delete stays first and JS is added second; only its
				// value changes per ticked box. For example, ticking boxes 0 and 2 inserts JS "1"
				// and "3".
				command.CommandText = "insert into CZY_JS(BH,JS) values(?,?)";
				OleDbParameter parameterJS = command.Parameters.AddWithValue("JS", "");
				for (int i = 0; i < RoleBoxes.Length; i++)
				{
					if (!RoleBoxes[i].Checked) continue;
					parameterJS.Value = (i + 1).ToString();
					command.ExecuteNonQuery();
				}
				// With no box ticked, the operator is left with no CZY_JS rows.
				dbTransaction.Commit();
			}
			catch (Exception ex)
			{
				// On failure DialogResult is not set, so the dialog stays open.
				dbTransaction.Rollback();
				MessageBox.Show(this, ex.Message);
				StaticLib.WriteLog(ex.ToString());
				return;
			}
			// Setting DialogResult closes the modal dialog.
			this.DialogResult = DialogResult.OK;
		}
	}
}
