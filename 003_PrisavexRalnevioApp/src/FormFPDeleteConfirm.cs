/*
 * Shows a dialog where the user retypes fields of the invoice row in DKLDataRow, and closes it
 * with OK only when every typed value matches that row. The Load handler and the Delete click
 * handler both read the shared manager's ServerDate and test the same hard-coded year and month.
 * In that month the form hides the XFSBH, JE, SE and KPRQ fields and skips checking them, so only
 * FPDM, FPHM and GFSBH must match.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.App
{
	public class FormFPDeleteConfirm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox textBoxFPDM;
		private System.Windows.Forms.TextBox textBoxFPHM;
		private System.Windows.Forms.TextBox textBoxGFSBH;
		private System.Windows.Forms.TextBox textBoxXFSBH;
		private System.Windows.Forms.TextBox textBoxSE;
		private System.Windows.Forms.TextBox textBoxJE;
		private System.Windows.Forms.TextBox textBoxKPRQ;
		private System.Windows.Forms.Label labelXFSBH;
		private System.Windows.Forms.Label labelSE;
		private System.Windows.Forms.Label labelJE;
		private System.Windows.Forms.Label labelKPRQ;
		private System.Windows.Forms.Label labelGS;
		/// <summary>
		/// Row that the typed values are compared against; the caller must set it before Delete is
		/// pressed, or the click handler throws.
		/// </summary>
		public DataRow DKLDataRow;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormFPDeleteConfirm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			this.Load += new EventHandler(FormFPDeleteConfirm_Load);
		}

		/// <summary>
		/// Fetched again from GetManagerInstance on every access instead of being cached in a
		/// field.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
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
			this.textBoxFPDM = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxFPHM = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxGFSBH = new System.Windows.Forms.TextBox();
			this.textBoxXFSBH = new System.Windows.Forms.TextBox();
			this.labelXFSBH = new System.Windows.Forms.Label();
			this.textBoxSE = new System.Windows.Forms.TextBox();
			this.labelSE = new System.Windows.Forms.Label();
			this.textBoxJE = new System.Windows.Forms.TextBox();
			this.labelJE = new System.Windows.Forms.Label();
			this.labelKPRQ = new System.Windows.Forms.Label();
			this.textBoxKPRQ = new System.Windows.Forms.TextBox();
			this.labelGS = new System.Windows.Forms.Label();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(432, 48);
			this.label1.TabIndex = 0;
			this.label1.Text = "    对认证未通过发票的修改必须做到正确无误，否则两次认证未通过的发票就要到税务机关受理大厅进行认证。如因特殊原因确实需要删除重新扫描，请正确输入要删除发票的信息，然后按[删除]。";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 21);
			this.label2.TabIndex = 1;
			this.label2.Text = "发票代码";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxFPDM
			// 
			this.textBoxFPDM.Location = new System.Drawing.Point(96, 80);
			this.textBoxFPDM.Name = "textBoxFPDM";
			this.textBoxFPDM.Size = new System.Drawing.Size(120, 21);
			this.textBoxFPDM.TabIndex = 0;
			this.textBoxFPDM.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(240, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 21);
			this.label3.TabIndex = 3;
			this.label3.Text = "发票号码";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxFPHM
			// 
			this.textBoxFPHM.Location = new System.Drawing.Point(320, 80);
			this.textBoxFPHM.Name = "textBoxFPHM";
			this.textBoxFPHM.Size = new System.Drawing.Size(120, 21);
			this.textBoxFPHM.TabIndex = 1;
			this.textBoxFPHM.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 21);
			this.label4.TabIndex = 5;
			this.label4.Text = "购方识别号";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxGFSBH
			// 
			this.textBoxGFSBH.Location = new System.Drawing.Point(96, 104);
			this.textBoxGFSBH.Name = "textBoxGFSBH";
			this.textBoxGFSBH.Size = new System.Drawing.Size(120, 21);
			this.textBoxGFSBH.TabIndex = 2;
			this.textBoxGFSBH.Text = "";
			// 
			// textBoxXFSBH
			// 
			this.textBoxXFSBH.Location = new System.Drawing.Point(320, 104);
			this.textBoxXFSBH.Name = "textBoxXFSBH";
			this.textBoxXFSBH.Size = new System.Drawing.Size(120, 21);
			this.textBoxXFSBH.TabIndex = 3;
			this.textBoxXFSBH.Text = "";
			// 
			// labelXFSBH
			// 
			this.labelXFSBH.Location = new System.Drawing.Point(240, 104);
			this.labelXFSBH.Name = "labelXFSBH";
			this.labelXFSBH.Size = new System.Drawing.Size(72, 21);
			this.labelXFSBH.TabIndex = 7;
			this.labelXFSBH.Text = "销方识别号";
			this.labelXFSBH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxSE
			// 
			this.textBoxSE.Location = new System.Drawing.Point(320, 128);
			this.textBoxSE.Name = "textBoxSE";
			this.textBoxSE.Size = new System.Drawing.Size(120, 21);
			this.textBoxSE.TabIndex = 5;
			this.textBoxSE.Text = "";
			// 
			// labelSE
			// 
			this.labelSE.Location = new System.Drawing.Point(240, 128);
			this.labelSE.Name = "labelSE";
			this.labelSE.Size = new System.Drawing.Size(72, 21);
			this.labelSE.TabIndex = 11;
			this.labelSE.Text = "税额";
			this.labelSE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxJE
			// 
			this.textBoxJE.Location = new System.Drawing.Point(96, 128);
			this.textBoxJE.Name = "textBoxJE";
			this.textBoxJE.Size = new System.Drawing.Size(120, 21);
			this.textBoxJE.TabIndex = 4;
			this.textBoxJE.Text = "";
			// 
			// labelJE
			// 
			this.labelJE.Location = new System.Drawing.Point(16, 128);
			this.labelJE.Name = "labelJE";
			this.labelJE.Size = new System.Drawing.Size(72, 21);
			this.labelJE.TabIndex = 9;
			this.labelJE.Text = "金额";
			this.labelJE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelKPRQ
			// 
			this.labelKPRQ.Location = new System.Drawing.Point(16, 152);
			this.labelKPRQ.Name = "labelKPRQ";
			this.labelKPRQ.Size = new System.Drawing.Size(72, 21);
			this.labelKPRQ.TabIndex = 13;
			this.labelKPRQ.Text = "开票日期";
			this.labelKPRQ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxKPRQ
			// 
			this.textBoxKPRQ.Location = new System.Drawing.Point(96, 152);
			this.textBoxKPRQ.Name = "textBoxKPRQ";
			this.textBoxKPRQ.Size = new System.Drawing.Size(120, 21);
			this.textBoxKPRQ.TabIndex = 6;
			this.textBoxKPRQ.Text = "";
			// 
			// labelGS
			// 
			this.labelGS.Location = new System.Drawing.Point(216, 152);
			this.labelGS.Name = "labelGS";
			this.labelGS.Size = new System.Drawing.Size(120, 23);
			this.labelGS.TabIndex = 15;
			this.labelGS.Text = "(格式：2007-03-12)";
			this.labelGS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(136, 200);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.TabIndex = 7;
			this.buttonDelete.Text = "删除(&D)";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(288, 200);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "取消(&C)";
			// 
			// FormFPDeleteConfirm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(474, 239);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.labelGS);
			this.Controls.Add(this.textBoxKPRQ);
			this.Controls.Add(this.textBoxSE);
			this.Controls.Add(this.textBoxJE);
			this.Controls.Add(this.textBoxXFSBH);
			this.Controls.Add(this.textBoxGFSBH);
			this.Controls.Add(this.textBoxFPHM);
			this.Controls.Add(this.textBoxFPDM);
			this.Controls.Add(this.labelKPRQ);
			this.Controls.Add(this.labelSE);
			this.Controls.Add(this.labelJE);
			this.Controls.Add(this.labelXFSBH);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFPDeleteConfirm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "发票删除";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Checks fields in a fixed order and stops at the first mismatch, showing its error and
		/// leaving the dialog open. A DBNull string column becomes null through 'as string', so it
		/// never equals a text box.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (textBoxFPDM.Text != (DKLDataRow["FPDM"] as string))
			{
				MessageBox.Show(this, "发票代码有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
				return;
			}
			if (textBoxFPHM.Text != (DKLDataRow["FPHM"] as string))
			{
				MessageBox.Show(this, "发票号码有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
				return ;
			}
			if (textBoxGFSBH.Text != (DKLDataRow["GFSBH"] as string))
			{
				MessageBox.Show(this, "购方识别号有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
				return ;
			}
			if (manager.ServerDate.Year != 2007 || manager.ServerDate.Month != 2)
			{
				if (textBoxXFSBH.Text != (DKLDataRow["XFSBH"] as string))
				{
					MessageBox.Show(this, "销方识别号有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
					return ;
				}
				// JE and SE are compared with the column value's default ToString, so the typed
				// text must match that formatting character for character.
				if (textBoxJE.Text != (DKLDataRow["JE"].ToString()))
				{
					MessageBox.Show(this, "金额有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
					return ;
				}
				if (textBoxSE.Text != (DKLDataRow["SE"].ToString()))
				{
					MessageBox.Show(this, "税额有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
					return ;
				}
				// KPRQ must hold a DateTime or the cast throws.
				if (textBoxKPRQ.Text != ((DateTime)DKLDataRow["KPRQ"]).ToString("yyyy-MM-dd"))
				{
					MessageBox.Show(this, "开票日期有误！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
					return ;
				}
			}
			// The Cancel button closes the dialog with Cancel through its designer-set
			// DialogResult.
			this.DialogResult = DialogResult.OK;
		}

		private void FormFPDeleteConfirm_Load(object sender, System.EventArgs e)
		{
			if (manager.ServerDate.Year == 2007 && manager.ServerDate.Month == 2)
			{
				labelXFSBH.Visible = false;
				textBoxXFSBH.Visible = false;
				labelJE.Visible = false;
				textBoxJE.Visible = false;
				labelSE.Visible = false;
				textBoxSE.Visible = false;
				labelKPRQ.Visible = false;
				textBoxKPRQ.Visible = false;
				labelGS.Visible = false;
				// The lower rows are hidden, so the buttons move up to the KPRQ row and the form
				// shrinks to match.
				buttonCancel.Top = 152;
				buttonDelete.Top = 152;
				Height = 216;
			}
		}
	}




}
