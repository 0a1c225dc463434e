/*
 * A query dialog for the ledger. The constructor selects "全部", sets each From picker to the first
 * of the server's current month and each To picker to the server date, then syncs picker
 * enablement with the check boxes. OK checks every enabled date range and closes only when all are
 * ordered. The caller then reads SQLSELECT, which builds a new condition object from the controls'
 * current state on every read.
 */
using System;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// 台帐查询条件：认证状态、开票日期、录入日期、发送日期、发票代码、发票号码、销方识别号。
	/// 按“确定”后 SQLSELECT 是当前帐户的查询条件。
	/// </summary>
	public class FormTzcx : System.Windows.Forms.Form
	{
		/// <summary>
		/// comboBoxRZZT 各项对应的认证状态；第一项“全部”不限状态
		/// </summary>
		private static readonly string[][] rzztItems = new string[][] {
			null,
			new string[] { "00" },
			new string[] { "01" },
			new string[] { "10" },
			new string[] { "11", "12" },
			new string[] { "12" },
			new string[] { "13", "14", "30", "99" } };

		private System.Windows.Forms.Label labelRZZT;
		private System.Windows.Forms.ComboBox comboBoxRZZT;
		private System.Windows.Forms.CheckBox checkBoxKPRQ;
		private System.Windows.Forms.DateTimePicker dateTimePickerKPRQFrom;
		private System.Windows.Forms.DateTimePicker dateTimePickerKPRQTo;
		private System.Windows.Forms.CheckBox checkBoxLRSJ;
		private System.Windows.Forms.DateTimePicker dateTimePickerLRSJFrom;
		private System.Windows.Forms.DateTimePicker dateTimePickerLRSJTo;
		private System.Windows.Forms.CheckBox checkBoxFSSJ;
		private System.Windows.Forms.DateTimePicker dateTimePickerFSSJFrom;
		private System.Windows.Forms.DateTimePicker dateTimePickerFSSJTo;
		private System.Windows.Forms.Label labelKPRQTo;
		private System.Windows.Forms.Label labelLRSJTo;
		private System.Windows.Forms.Label labelFSSJTo;
		private System.Windows.Forms.Label labelFPDM;
		private System.Windows.Forms.TextBox textBoxFPDM;
		private System.Windows.Forms.Label labelFPHM;
		private System.Windows.Forms.TextBox textBoxFPHM;
		private System.Windows.Forms.Label labelXFSBH;
		private System.Windows.Forms.TextBox textBoxXFSBH;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public FormTzcx()
		{
			InitializeComponent();
			// Index 0 maps to a null entry in rzztItems, meaning no status restriction.
			this.comboBoxRZZT.SelectedIndex = 0;
			DateTime today = Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().ServerDate;
			foreach (DateTimePicker picker in new DateTimePicker[] { dateTimePickerKPRQFrom, dateTimePickerLRSJFrom, dateTimePickerFSSJFrom })
				picker.Value = today.AddDays(1 - today.Day);
			foreach (DateTimePicker picker in new DateTimePicker[] { dateTimePickerKPRQTo, dateTimePickerLRSJTo, dateTimePickerFSSJTo })
				picker.Value = today;
			// Nothing changes Checked at startup, so CheckedChanged never fires; this call
			// disables the pickers of the unchecked ranges. It passes null arguments because the
			// handler ignores them.
			checkBox_CheckedChanged(null, null);
		}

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
		private void InitializeComponent()
		{
			this.labelRZZT = new System.Windows.Forms.Label();
			this.comboBoxRZZT = new System.Windows.Forms.ComboBox();
			this.checkBoxKPRQ = new System.Windows.Forms.CheckBox();
			this.dateTimePickerKPRQFrom = new System.Windows.Forms.DateTimePicker();
			this.labelKPRQTo = new System.Windows.Forms.Label();
			this.dateTimePickerKPRQTo = new System.Windows.Forms.DateTimePicker();
			this.checkBoxLRSJ = new System.Windows.Forms.CheckBox();
			this.dateTimePickerLRSJFrom = new System.Windows.Forms.DateTimePicker();
			this.labelLRSJTo = new System.Windows.Forms.Label();
			this.dateTimePickerLRSJTo = new System.Windows.Forms.DateTimePicker();
			this.checkBoxFSSJ = new System.Windows.Forms.CheckBox();
			this.dateTimePickerFSSJFrom = new System.Windows.Forms.DateTimePicker();
			this.labelFSSJTo = new System.Windows.Forms.Label();
			this.dateTimePickerFSSJTo = new System.Windows.Forms.DateTimePicker();
			this.labelFPDM = new System.Windows.Forms.Label();
			this.textBoxFPDM = new System.Windows.Forms.TextBox();
			this.labelFPHM = new System.Windows.Forms.Label();
			this.textBoxFPHM = new System.Windows.Forms.TextBox();
			this.labelXFSBH = new System.Windows.Forms.Label();
			this.textBoxXFSBH = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelRZZT
			// 
			this.labelRZZT.Location = new System.Drawing.Point(16, 16);
			this.labelRZZT.Name = "labelRZZT";
			this.labelRZZT.Size = new System.Drawing.Size(88, 20);
			this.labelRZZT.TabIndex = 0;
			this.labelRZZT.Text = "认证状态";
			this.labelRZZT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxRZZT
			// 
			this.comboBoxRZZT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRZZT.Items.AddRange(new object[] {
															  "全部",
															  "尚未发送",
															  "未收到回执",
															  "认证通过",
															  "认证未通过",
															  "两次认证未通过",
															  "处理异常"});
			this.comboBoxRZZT.Location = new System.Drawing.Point(112, 16);
			this.comboBoxRZZT.Name = "comboBoxRZZT";
			this.comboBoxRZZT.Size = new System.Drawing.Size(160, 20);
			this.comboBoxRZZT.TabIndex = 1;
			// 
			// checkBoxKPRQ
			// 
			this.checkBoxKPRQ.Location = new System.Drawing.Point(16, 48);
			this.checkBoxKPRQ.Name = "checkBoxKPRQ";
			this.checkBoxKPRQ.Size = new System.Drawing.Size(88, 20);
			this.checkBoxKPRQ.TabIndex = 2;
			this.checkBoxKPRQ.Text = "开票日期";
			this.checkBoxKPRQ.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// dateTimePickerKPRQFrom
			// 
			this.dateTimePickerKPRQFrom.Location = new System.Drawing.Point(112, 48);
			this.dateTimePickerKPRQFrom.Name = "dateTimePickerKPRQFrom";
			this.dateTimePickerKPRQFrom.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerKPRQFrom.TabIndex = 3;
			// 
			// labelKPRQTo
			// 
			this.labelKPRQTo.Location = new System.Drawing.Point(236, 48);
			this.labelKPRQTo.Name = "labelKPRQTo";
			this.labelKPRQTo.Size = new System.Drawing.Size(20, 20);
			this.labelKPRQTo.TabIndex = 4;
			this.labelKPRQTo.Text = "至";
			this.labelKPRQTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dateTimePickerKPRQTo
			// 
			this.dateTimePickerKPRQTo.Location = new System.Drawing.Point(260, 48);
			this.dateTimePickerKPRQTo.Name = "dateTimePickerKPRQTo";
			this.dateTimePickerKPRQTo.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerKPRQTo.TabIndex = 5;
			// 
			// checkBoxLRSJ
			// 
			this.checkBoxLRSJ.Location = new System.Drawing.Point(16, 80);
			this.checkBoxLRSJ.Name = "checkBoxLRSJ";
			this.checkBoxLRSJ.Size = new System.Drawing.Size(88, 20);
			this.checkBoxLRSJ.TabIndex = 6;
			this.checkBoxLRSJ.Text = "录入日期";
			this.checkBoxLRSJ.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// dateTimePickerLRSJFrom
			// 
			this.dateTimePickerLRSJFrom.Location = new System.Drawing.Point(112, 80);
			this.dateTimePickerLRSJFrom.Name = "dateTimePickerLRSJFrom";
			this.dateTimePickerLRSJFrom.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerLRSJFrom.TabIndex = 7;
			// 
			// labelLRSJTo
			// 
			this.labelLRSJTo.Location = new System.Drawing.Point(236, 80);
			this.labelLRSJTo.Name = "labelLRSJTo";
			this.labelLRSJTo.Size = new System.Drawing.Size(20, 20);
			this.labelLRSJTo.TabIndex = 8;
			this.labelLRSJTo.Text = "至";
			this.labelLRSJTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dateTimePickerLRSJTo
			// 
			this.dateTimePickerLRSJTo.Location = new System.Drawing.Point(260, 80);
			this.dateTimePickerLRSJTo.Name = "dateTimePickerLRSJTo";
			this.dateTimePickerLRSJTo.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerLRSJTo.TabIndex = 9;
			// 
			// checkBoxFSSJ
			// 
			this.checkBoxFSSJ.Location = new System.Drawing.Point(16, 112);
			this.checkBoxFSSJ.Name = "checkBoxFSSJ";
			this.checkBoxFSSJ.Size = new System.Drawing.Size(88, 20);
			this.checkBoxFSSJ.TabIndex = 10;
			this.checkBoxFSSJ.Text = "发送日期";
			this.checkBoxFSSJ.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// dateTimePickerFSSJFrom
			// 
			this.dateTimePickerFSSJFrom.Location = new System.Drawing.Point(112, 112);
			this.dateTimePickerFSSJFrom.Name = "dateTimePickerFSSJFrom";
			this.dateTimePickerFSSJFrom.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerFSSJFrom.TabIndex = 11;
			// 
			// labelFSSJTo
			// 
			this.labelFSSJTo.Location = new System.Drawing.Point(236, 112);
			this.labelFSSJTo.Name = "labelFSSJTo";
			this.labelFSSJTo.Size = new System.Drawing.Size(20, 20);
			this.labelFSSJTo.TabIndex = 12;
			this.labelFSSJTo.Text = "至";
			this.labelFSSJTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dateTimePickerFSSJTo
			// 
			this.dateTimePickerFSSJTo.Location = new System.Drawing.Point(260, 112);
			this.dateTimePickerFSSJTo.Name = "dateTimePickerFSSJTo";
			this.dateTimePickerFSSJTo.Size = new System.Drawing.Size(120, 21);
			this.dateTimePickerFSSJTo.TabIndex = 13;
			// 
			// labelFPDM
			// 
			this.labelFPDM.Location = new System.Drawing.Point(16, 144);
			this.labelFPDM.Name = "labelFPDM";
			this.labelFPDM.Size = new System.Drawing.Size(88, 20);
			this.labelFPDM.TabIndex = 14;
			this.labelFPDM.Text = "发票代码";
			this.labelFPDM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFPDM
			// 
			this.textBoxFPDM.Location = new System.Drawing.Point(112, 144);
			this.textBoxFPDM.MaxLength = 12;
			this.textBoxFPDM.Name = "textBoxFPDM";
			this.textBoxFPDM.Size = new System.Drawing.Size(120, 21);
			this.textBoxFPDM.TabIndex = 15;
			// 
			// labelFPHM
			// 
			this.labelFPHM.Location = new System.Drawing.Point(16, 176);
			this.labelFPHM.Name = "labelFPHM";
			this.labelFPHM.Size = new System.Drawing.Size(88, 20);
			this.labelFPHM.TabIndex = 16;
			this.labelFPHM.Text = "发票号码";
			this.labelFPHM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFPHM
			// 
			this.textBoxFPHM.Location = new System.Drawing.Point(112, 176);
			this.textBoxFPHM.MaxLength = 8;
			this.textBoxFPHM.Name = "textBoxFPHM";
			this.textBoxFPHM.Size = new System.Drawing.Size(120, 21);
			this.textBoxFPHM.TabIndex = 17;
			// 
			// labelXFSBH
			// 
			this.labelXFSBH.Location = new System.Drawing.Point(16, 208);
			this.labelXFSBH.Name = "labelXFSBH";
			this.labelXFSBH.Size = new System.Drawing.Size(88, 20);
			this.labelXFSBH.TabIndex = 18;
			this.labelXFSBH.Text = "销方识别号";
			this.labelXFSBH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxXFSBH
			// 
			this.textBoxXFSBH.Location = new System.Drawing.Point(112, 208);
			this.textBoxXFSBH.MaxLength = 20;
			this.textBoxXFSBH.Name = "textBoxXFSBH";
			this.textBoxXFSBH.Size = new System.Drawing.Size(160, 21);
			this.textBoxXFSBH.TabIndex = 19;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(208, 248);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 20;
			this.buttonOK.Text = "确定(&O)";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(304, 248);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "取消(&C)";
			// 
			// FormTzcx
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(400, 288);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelRZZT,
																		  this.comboBoxRZZT,
																		  this.checkBoxKPRQ,
																		  this.dateTimePickerKPRQFrom,
																		  this.labelKPRQTo,
																		  this.dateTimePickerKPRQTo,
																		  this.checkBoxLRSJ,
																		  this.dateTimePickerLRSJFrom,
																		  this.labelLRSJTo,
																		  this.dateTimePickerLRSJTo,
																		  this.checkBoxFSSJ,
																		  this.dateTimePickerFSSJFrom,
																		  this.labelFSSJTo,
																		  this.dateTimePickerFSSJTo,
																		  this.labelFPDM,
																		  this.textBoxFPDM,
																		  this.labelFPHM,
																		  this.textBoxFPHM,
																		  this.labelXFSBH,
																		  this.textBoxXFSBH,
																		  this.buttonOK,
																		  this.buttonCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormTzcx";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "台帐查询";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 没勾选的日期条件不能改
		/// </summary>
		private void checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps Enabled equal to Checked, which buttonOK_Click relies on to tell which ranges
			// are in use.
			dateTimePickerKPRQFrom.Enabled = dateTimePickerKPRQTo.Enabled = checkBoxKPRQ.Checked;
			dateTimePickerLRSJFrom.Enabled = dateTimePickerLRSJTo.Enabled = checkBoxLRSJ.Checked;
			dateTimePickerFSSJFrom.Enabled = dateTimePickerFSSJTo.Enabled = checkBoxFSSJ.Checked;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			foreach (DateTimePicker[] range in new DateTimePicker[][] {
						 new DateTimePicker[] { dateTimePickerKPRQFrom, dateTimePickerKPRQTo },
						 new DateTimePicker[] { dateTimePickerLRSJFrom, dateTimePickerLRSJTo },
						 new DateTimePicker[] { dateTimePickerFSSJFrom, dateTimePickerFSSJTo } })
				if (range[0].Enabled && range[0].Value.Date > range[1].Value.Date)
				{
					MessageBox.Show(this, "起始日期不能晚于截止日期！", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					range[0].Focus();
					return;
				}
			// buttonOK has no DialogResult of its own, so invalid input leaves the dialog open,
			// and setting it here closes the dialog.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// 当前帐户的查询条件
		/// </summary>
		public TZCXSqlSelect SQLSELECT
		{
			get
			{
				TZCXSqlSelect sqlSelect = new TZCXSqlSelect();
				// The account is read each time the property is read, not when the dialog opened.
				sqlSelect.ZHH = Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().CurrentAccount.Dzbszhh;
				// Math.Max maps a SelectedIndex of -1 to "全部". The seven rzztItems entries line up
				// with the seven combo items; for example, index 4 matches both "11" and "12".
				sqlSelect.RZZT = rzztItems[Math.Max(0, comboBoxRZZT.SelectedIndex)];
				sqlSelect.UseKPRQ = checkBoxKPRQ.Checked;
				// Dates are filled even when UseKPRQ is false, so consumers must check the Use
				// flag before applying a range.
				sqlSelect.KPRQFrom = dateTimePickerKPRQFrom.Value.Date;
				sqlSelect.KPRQTo = dateTimePickerKPRQTo.Value.Date;
				sqlSelect.UseLRSJ = checkBoxLRSJ.Checked;
				sqlSelect.LRSJFrom = dateTimePickerLRSJFrom.Value.Date;
				sqlSelect.LRSJTo = dateTimePickerLRSJTo.Value.Date;
				sqlSelect.UseFSSJ = checkBoxFSSJ.Checked;
				sqlSelect.FSSJFrom = dateTimePickerFSSJFrom.Value.Date;
				sqlSelect.FSSJTo = dateTimePickerFSSJTo.Value.Date;
				// Trimmed, so blank input yields "".
				sqlSelect.FPDM = textBoxFPDM.Text.Trim();
				sqlSelect.FPHM = textBoxFPHM.Text.Trim();
				sqlSelect.XFSBH = textBoxXFSBH.Text.Trim();
				return sqlSelect;
			}
		}
	}
}
