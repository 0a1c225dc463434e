/*
 * Deletes invoice image files from the current account's picture directory, either only those
 * whose DataTableDKL row has RZZT='10' or the whole directory. On Load it calls GetDKLSet with the
 * account's Dzbszhh, then GetFileSize reads the same table and shows the disk size of the
 * referenced files beside each radio button. OK runs ClearPics and then closes the dialog; Cancel
 * just closes it. All members reach the account and table through the Manager singleton.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// 清理发票图片文件。
	/// </summary>
	public class FormClearPic : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton radioButtoRZXF;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelRZXFCapacity;
		private System.Windows.Forms.Label labelTotalCapacity;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormClearPic()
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
			this.radioButtoRZXF = new System.Windows.Forms.RadioButton();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelRZXFCapacity = new System.Windows.Forms.Label();
			this.labelTotalCapacity = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioButtoRZXF
			// 
			this.radioButtoRZXF.Checked = true;
			this.radioButtoRZXF.Location = new System.Drawing.Point(28, 19);
			this.radioButtoRZXF.Name = "radioButtoRZXF";
			this.radioButtoRZXF.Size = new System.Drawing.Size(172, 24);
			this.radioButtoRZXF.TabIndex = 0;
			this.radioButtoRZXF.TabStop = true;
			this.radioButtoRZXF.Text = "清除认证相符发票图片文件";
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.Location = new System.Drawing.Point(28, 59);
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size(148, 24);
			this.radioButtonAll.TabIndex = 1;
			this.radioButtonAll.Text = "清除所有发票图片文件";
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.Location = new System.Drawing.Point(133, 107);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确定";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(221, 107);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// labelRZXFCapacity
			// 
			this.labelRZXFCapacity.Location = new System.Drawing.Point(200, 19);
			this.labelRZXFCapacity.Name = "labelRZXFCapacity";
			this.labelRZXFCapacity.Size = new System.Drawing.Size(64, 24);
			this.labelRZXFCapacity.TabIndex = 4;
			this.labelRZXFCapacity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTotalCapacity
			// 
			this.labelTotalCapacity.Location = new System.Drawing.Point(176, 59);
			this.labelTotalCapacity.Name = "labelTotalCapacity";
			this.labelTotalCapacity.Size = new System.Drawing.Size(64, 24);
			this.labelTotalCapacity.TabIndex = 5;
			this.labelTotalCapacity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormClearPic
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(306, 146);
			this.Controls.Add(this.labelTotalCapacity);
			this.Controls.Add(this.labelRZXFCapacity);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.radioButtonAll);
			this.Controls.Add(this.radioButtoRZXF);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormClearPic";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "清理图片";
			this.Load += new System.EventHandler(this.FormClearPic_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormClearPic_Load(object sender, System.EventArgs e)
		{
			InvoiceData invoice = new InvoiceData();
			// Must run before GetFileSize, which reads manager.DataSetManager.DataTableDKL; the
			// InvoiceData object is not kept after this call.
			invoice.GetDKLSet(manager.CurrentAccount.Dzbszhh);
			
			GetFileSize();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			ClearPics();
			// Set even after a failure message or a No answer, so OK always closes the dialog with
			// DialogResult.OK.
			this.DialogResult = DialogResult.OK;
		}

		private Prisavex.Ralnevio.Manager.Manager manager
		{
			// Fetched from GetManagerInstance on every access rather than stored in a field.
			get{return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();}
		}

		private void ClearPics()
		{
			string strCondition = string.Empty;
			if (radioButtoRZXF.Checked)
			{
				strCondition = "RZZT='10'";
			}
			else
			{
				if (MessageBox.Show(this, "确定要删除全部图片文件吗？", "提示", MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					string dir = manager.CurrentAccount.PictureDirectory;
					try
					{
						// Recursive delete removes the folder itself and also any files the table
						// does not list; any exception shows the failure message.
						System.IO.Directory.Delete(dir, true);																
						MessageBox.Show(this, "删除成功！");																
					}
					catch
					{
						MessageBox.Show(this, "删除失败！");
					}
				}
				// Returns in both answers, so the per-row loop below runs only for the RZZT='10'
				// choice.
				return;
			}

			try
			{
				int num = 0;
				DataRow[] rows = manager.DataSetManager.DataTableDKL.Select(strCondition);
				string picPath;
				foreach(DataRow row in rows)
				{
					if (row["TPWJM"] != DBNull.Value)
					{
						picPath = manager.CurrentAccount.PictureDirectory;
						picPath = Path.Combine(picPath, row["TPWJM"].ToString());
						// File.Delete does not throw for a missing file, so num counts rows with a
						// TPWJM value rather than files actually removed; an exception stops the
						// loop with earlier deletions kept.
						File.Delete(picPath);
						num++;
					}
				}
				MessageBox.Show(this, num.ToString() + "个图片文件被删除！");
			}
			catch 
			{
				MessageBox.Show(this, "删除失败！");
			}			
		}

		private void GetFileSize()
		{
			long lengthTotal = 0;
			long lengthRZXF = 0;
			string strLengthTotal = string.Empty;
			string strLengthRZXF = string.Empty;

			string strCondition2 = "RZZT='10'";
			string picDirectory = manager.CurrentAccount.PictureDirectory;
			// Select() with no filter returns every row; files absent from disk add nothing.
			foreach(DataRow row in manager.DataSetManager.DataTableDKL.Select())
			{
				if (row["TPWJM"] != DBNull.Value)
				{
					string pathTemp = Path.Combine(picDirectory, row["TPWJM"].ToString());
					if (File.Exists(pathTemp))
					{
						FileInfo file = new FileInfo(pathTemp);
						lengthTotal += file.Length;
					}
				}
			}

			foreach(DataRow row in manager.DataSetManager.DataTableDKL.Select(strCondition2))
			{
				if (row["TPWJM"] != DBNull.Value)
				{
					string pathTemp = Path.Combine(picDirectory, row["TPWJM"].ToString());
					if (File.Exists(pathTemp))
					{
						FileInfo file = new FileInfo(pathTemp);
						lengthRZXF += file.Length;
					}
				}
			}

			// Uses 1,000,000 bytes per M, so 1,234,567 bytes becomes 1.234567 and is shown as
			// "1.23 M".
			strLengthTotal = ((decimal)lengthTotal / (decimal)1000000).ToString("#,##0.#0") + " M";
			strLengthRZXF = ((decimal)lengthRZXF / (decimal)1000000).ToString("#,##0.#0") + " M";

			labelRZXFCapacity.Text = "( " + strLengthRZXF + " )";
			labelTotalCapacity.Text = "( " + strLengthTotal + " )";

		}

	}
}
