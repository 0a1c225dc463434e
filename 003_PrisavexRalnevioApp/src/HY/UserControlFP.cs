/*
 * An entry panel for editing one invoice. The face fields live in the embedded UserControlSglr and
 * are reached through pass-through properties, while the type, rate, machine number and code
 * fields are kept here. Every tracked control sends its edits to field_ValueChanged, which sets
 * the change flag and raises FieldChanged unless loading is suspended. Focus on a local field
 * raises OnFieldSelectChanged with the field name taken from its Tag, and the inner control's
 * events are passed on. Callers load data between ClearValueChangedEvent and
 * ResumeValueChangedEvent, and must set DataRow before calling ValidateRow or CanSave.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// 发票修改窗口的录入面板：上面是发票票面（UserControlSglr），下面是发票种类、税率、机器编号、
	/// 税务机关代码、代开单位代码、索引码和认证结果。认证未通过的发票，错误代码 CWDM 标出的字段
	/// 以红底显示。
	/// </summary>
	public class UserControlFP : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// comboBoxFPZL 各项的发票种类代码
		/// </summary>
		private static readonly string[] fpzldmList = new string[] { "08", "09", "01", "02", "04" };

		private UserControlSglr userControlSglr;
		private System.Windows.Forms.GroupBox groupBoxQT;
		private System.Windows.Forms.Label labelFPZL;
		private System.Windows.Forms.ComboBox comboBoxFPZL;
		private System.Windows.Forms.Label labelSL;
		private Prisavex.Ralnevio.Forms.EditBox textBoxSL;
		private System.Windows.Forms.Label labelJQBH;
		private System.Windows.Forms.TextBox textBoxJQBH;
		private System.Windows.Forms.Label labelSWJGDM;
		private System.Windows.Forms.TextBox textBoxSWJGDM;
		private System.Windows.Forms.Label labelDKDWDM;
		private System.Windows.Forms.TextBox textBoxDKDWDM;
		private System.Windows.Forms.Label labelSY;
		private System.Windows.Forms.Label labelSYValue;
		private System.Windows.Forms.Label labelRZZT;
		private System.Windows.Forms.Label labelCWXX;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// ClearValueChangedEvent 到 ResumeValueChangedEvent 之间载入数据，不算修改
		/// </summary>
		private bool valueChangedSuspended;
		private bool hasChanges;
		private bool xgbz;
		private string rzzt;
		/// <summary>
		/// The first 11 entries line up with the field names in the CWDM setter, so their order
		/// must not change. The remaining entries only get change tracking.
		/// </summary>
		private Control[] fieldControls;

		/// <summary>
		/// 选中的字段变了，sender 是字段名（如 "FPDM"）
		/// </summary>
		public event EventHandler OnFieldSelectChanged;

		/// <summary>
		/// 进入某个字段或改了字段的值
		/// </summary>
		public event EventHandler FieldChanged;

		public UserControlFP()
		{
			InitializeComponent();

			fieldControls = new Control[] {
				userControlSglr.textBoxFpdm, userControlSglr.textBoxFphm, userControlSglr.textBoxGfsbh, userControlSglr.textBoxXfsbh,
				userControlSglr.textBoxJe, userControlSglr.textBoxSe, userControlSglr.dateTimePicker1,
				userControlSglr.textBoxMw1, userControlSglr.textBoxMw2, userControlSglr.textBoxMw3, userControlSglr.textBoxMw4,
				comboBoxFPZL, textBoxSL, textBoxJQBH, textBoxSWJGDM, textBoxDKDWDM };
			foreach (Control control in fieldControls)
			{
				// Each kind of control reports edits through a different event: ValueChanged for
				// the date picker, SelectedIndexChanged for the combo box, and TextChanged for
				// text boxes.
				if (control is DateTimePicker)
					((DateTimePicker)control).ValueChanged += new EventHandler(field_ValueChanged);
				else if (control is ComboBox)
					((ComboBox)control).SelectedIndexChanged += new EventHandler(field_ValueChanged);
				else
					control.TextChanged += new EventHandler(field_ValueChanged);
			}
			// field_GotFocus sends this Tag as the sender of OnFieldSelectChanged.
			textBoxSL.Tag = "SL";
			textBoxJQBH.Tag = "JQBH";
			textBoxSWJGDM.Tag = "SWJGDM";
			textBoxDKDWDM.Tag = "DKDWDM";
			comboBoxFPZL.Tag = "FPZLDM";
			foreach (Control control in new Control[] { comboBoxFPZL, textBoxSL, textBoxJQBH, textBoxSWJGDM, textBoxDKDWDM })
				control.GotFocus += new EventHandler(field_GotFocus);
			userControlSglr.OnFieldSelectChanged += new EventHandler(userControlSglr_OnFieldSelectChanged);
			userControlSglr.FieldChanged += new EventHandler(userControlSglr_FieldChanged);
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

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.userControlSglr = new Prisavex.Ralnevio.App.HY.UserControlSglr();
			this.groupBoxQT = new System.Windows.Forms.GroupBox();
			this.labelFPZL = new System.Windows.Forms.Label();
			this.comboBoxFPZL = new System.Windows.Forms.ComboBox();
			this.labelSL = new System.Windows.Forms.Label();
			this.textBoxSL = new Prisavex.Ralnevio.Forms.EditBox();
			this.labelJQBH = new System.Windows.Forms.Label();
			this.textBoxJQBH = new System.Windows.Forms.TextBox();
			this.labelSWJGDM = new System.Windows.Forms.Label();
			this.textBoxSWJGDM = new System.Windows.Forms.TextBox();
			this.labelDKDWDM = new System.Windows.Forms.Label();
			this.textBoxDKDWDM = new System.Windows.Forms.TextBox();
			this.labelSY = new System.Windows.Forms.Label();
			this.labelSYValue = new System.Windows.Forms.Label();
			this.labelRZZT = new System.Windows.Forms.Label();
			this.labelCWXX = new System.Windows.Forms.Label();
			this.groupBoxQT.SuspendLayout();
			this.SuspendLayout();
			// 
			// userControlSglr
			// 
			this.userControlSglr.Location = new System.Drawing.Point(28, 4);
			this.userControlSglr.Name = "userControlSglr";
			this.userControlSglr.Size = new System.Drawing.Size(632, 200);
			this.userControlSglr.TabIndex = 0;
			// 
			// groupBoxQT
			// 
			this.groupBoxQT.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.labelFPZL,
																					 this.comboBoxFPZL,
																					 this.labelSL,
																					 this.textBoxSL,
																					 this.labelJQBH,
																					 this.textBoxJQBH,
																					 this.labelSWJGDM,
																					 this.textBoxSWJGDM,
																					 this.labelDKDWDM,
																					 this.textBoxDKDWDM,
																					 this.labelSY,
																					 this.labelSYValue,
																					 this.labelRZZT,
																					 this.labelCWXX});
			this.groupBoxQT.Location = new System.Drawing.Point(28, 208);
			this.groupBoxQT.Name = "groupBoxQT";
			this.groupBoxQT.Size = new System.Drawing.Size(632, 128);
			this.groupBoxQT.TabIndex = 1;
			this.groupBoxQT.TabStop = false;
			// 
			// labelFPZL
			// 
			this.labelFPZL.Location = new System.Drawing.Point(12, 18);
			this.labelFPZL.Name = "labelFPZL";
			this.labelFPZL.Size = new System.Drawing.Size(88, 20);
			this.labelFPZL.Text = "发 票 种 类";
			this.labelFPZL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxFPZL
			// 
			this.comboBoxFPZL.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFPZL.Items.AddRange(new object[] {
															  "货物运输业增值税专用发票",
															  "货物运输业增值税专用发票(代开)",
															  "公路、内河货物运输业统一发票",
															  "公路、内河货物运输业统一发票(代开)",
															  "机动车销售统一发票"});
			this.comboBoxFPZL.Location = new System.Drawing.Point(104, 18);
			this.comboBoxFPZL.Name = "comboBoxFPZL";
			this.comboBoxFPZL.Size = new System.Drawing.Size(232, 20);
			this.comboBoxFPZL.TabIndex = 0;
			// 
			// labelSL
			// 
			this.labelSL.Location = new System.Drawing.Point(360, 18);
			this.labelSL.Name = "labelSL";
			this.labelSL.Size = new System.Drawing.Size(104, 20);
			this.labelSL.Text = "税       率";
			this.labelSL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxSL
			// 
			this.textBoxSL.Location = new System.Drawing.Point(472, 18);
			this.textBoxSL.Name = "textBoxSL";
			this.textBoxSL.NullIfZero = false;
			this.textBoxSL.Size = new System.Drawing.Size(136, 21);
			this.textBoxSL.TabIndex = 1;
			// 
			// labelJQBH
			// 
			this.labelJQBH.Location = new System.Drawing.Point(12, 44);
			this.labelJQBH.Name = "labelJQBH";
			this.labelJQBH.Size = new System.Drawing.Size(88, 20);
			this.labelJQBH.Text = "机 器 编 号";
			this.labelJQBH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxJQBH
			// 
			this.textBoxJQBH.Location = new System.Drawing.Point(104, 44);
			this.textBoxJQBH.MaxLength = 12;
			this.textBoxJQBH.Name = "textBoxJQBH";
			this.textBoxJQBH.Size = new System.Drawing.Size(136, 21);
			this.textBoxJQBH.TabIndex = 2;
			// 
			// labelSWJGDM
			// 
			this.labelSWJGDM.Location = new System.Drawing.Point(360, 44);
			this.labelSWJGDM.Name = "labelSWJGDM";
			this.labelSWJGDM.Size = new System.Drawing.Size(104, 20);
			this.labelSWJGDM.Text = "税务机关代码";
			this.labelSWJGDM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxSWJGDM
			// 
			this.textBoxSWJGDM.Location = new System.Drawing.Point(472, 44);
			this.textBoxSWJGDM.MaxLength = 20;
			this.textBoxSWJGDM.Name = "textBoxSWJGDM";
			this.textBoxSWJGDM.Size = new System.Drawing.Size(136, 21);
			this.textBoxSWJGDM.TabIndex = 3;
			// 
			// labelDKDWDM
			// 
			this.labelDKDWDM.Location = new System.Drawing.Point(12, 70);
			this.labelDKDWDM.Name = "labelDKDWDM";
			this.labelDKDWDM.Size = new System.Drawing.Size(88, 20);
			this.labelDKDWDM.Text = "代开单位代码";
			this.labelDKDWDM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxDKDWDM
			// 
			this.textBoxDKDWDM.Location = new System.Drawing.Point(104, 70);
			this.textBoxDKDWDM.MaxLength = 20;
			this.textBoxDKDWDM.Name = "textBoxDKDWDM";
			this.textBoxDKDWDM.Size = new System.Drawing.Size(136, 21);
			this.textBoxDKDWDM.TabIndex = 4;
			// 
			// labelSY
			// 
			this.labelSY.Location = new System.Drawing.Point(360, 70);
			this.labelSY.Name = "labelSY";
			this.labelSY.Size = new System.Drawing.Size(104, 20);
			this.labelSY.Text = "索  引  码";
			this.labelSY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSYValue
			// 
			this.labelSYValue.Location = new System.Drawing.Point(472, 70);
			this.labelSYValue.Name = "labelSYValue";
			this.labelSYValue.Size = new System.Drawing.Size(136, 20);
			this.labelSYValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelRZZT
			// 
			this.labelRZZT.Location = new System.Drawing.Point(12, 98);
			this.labelRZZT.Name = "labelRZZT";
			this.labelRZZT.Size = new System.Drawing.Size(228, 20);
			this.labelRZZT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelCWXX
			// 
			this.labelCWXX.ForeColor = System.Drawing.Color.Red;
			this.labelCWXX.Location = new System.Drawing.Point(248, 98);
			this.labelCWXX.Name = "labelCWXX";
			this.labelCWXX.Size = new System.Drawing.Size(376, 20);
			this.labelCWXX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// UserControlFP
			// 
			this.Controls.Add(this.userControlSglr);
			this.Controls.Add(this.groupBoxQT);
			this.Name = "UserControlFP";
			this.Size = new System.Drawing.Size(692, 344);
			this.groupBoxQT.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region 票面字段
		[Browsable(false)]
		public string GFSBH
		{
			get { return userControlSglr.GFSBH; }
			set { userControlSglr.GFSBH = value; }
		}

		[Browsable(false)]
		public string XFSBH
		{
			get { return userControlSglr.XFSBH; }
			set { userControlSglr.XFSBH = value; }
		}

		[Browsable(false)]
		public string FPDM
		{
			get { return userControlSglr.FPDM; }
			set { userControlSglr.FPDM = value; }
		}

		[Browsable(false)]
		public string FPHM
		{
			get { return userControlSglr.FPHM; }
			set { userControlSglr.FPHM = value; }
		}

		[Browsable(false)]
		public decimal JE
		{
			get { return userControlSglr.JE; }
			set { userControlSglr.JE = value; }
		}

		[Browsable(false)]
		public decimal SE
		{
			get { return userControlSglr.SE; }
			set { userControlSglr.SE = value; }
		}

		[Browsable(false)]
		public DateTime KPRQ
		{
			get { return userControlSglr.KPRQ; }
			set { userControlSglr.KPRQ = value; }
		}

		[Browsable(false)]
		public string MW
		{
			get { return userControlSglr.MW; }
			// A null cipher text is stored as an empty string.
			set { userControlSglr.MW = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// 购方识别号是否只读（录入面板默认只读）
		/// </summary>
		[Browsable(false)]
		public bool GFSBHReadOnly
		{
			set { userControlSglr.textBoxGfsbh.ReadOnly = value; }
		}
		#endregion

		#region 其它字段
		/// <summary>
		/// 发票种类代码；不在列表中的代码不选任何一项，读出为空串
		/// </summary>
		[Browsable(false)]
		public string FPZLDM
		{
			// Maps the selected item back to its code; for example, index 3 gives "02".
			get { return comboBoxFPZL.SelectedIndex < 0 ? string.Empty : fpzldmList[comboBoxFPZL.SelectedIndex]; }
			// IndexOf returns -1 for an unknown code, which clears the selection. The change
			// raises SelectedIndexChanged, so it counts as an edit unless changes are suspended.
			set { comboBoxFPZL.SelectedIndex = Array.IndexOf(fpzldmList, value); }
		}

		[Browsable(false)]
		public decimal SL
		{
			get { return textBoxSL.Value; }
			set { textBoxSL.Value = value; }
		}

		[Browsable(false)]
		public string JQBH
		{
			get { return textBoxJQBH.Text; }
			set { textBoxJQBH.Text = value; }
		}

		[Browsable(false)]
		public string SWJGDM
		{
			get { return textBoxSWJGDM.Text; }
			set { textBoxSWJGDM.Text = value; }
		}

		[Browsable(false)]
		public string DKDWDM
		{
			get { return textBoxDKDWDM.Text; }
			set { textBoxDKDWDM.Text = value; }
		}

		/// <summary>
		/// 索引码，只显示；校验重号时不算同一索引码的发票
		/// </summary>
		[Browsable(false)]
		public string SY
		{
			set { labelSYValue.Text = value; }
		}
		#endregion

		#region 认证结果
		[Browsable(false)]
		public string RZZT
		{
			set
			{
				rzzt = value;
				// Both RZZT and XGBZ redraw the status, so they can be set in either order.
				ShowRZJG();
			}
		}

		[Browsable(false)]
		public bool XGBZ
		{
			set
			{
				xgbz = value;
				ShowRZJG();
			}
		}

		/// <summary>
		/// 错误代码：标出的字段以红底显示
		/// </summary>
		[Browsable(false)]
		public string CWDM
		{
			set
			{
				// The four MW entries map to textBoxMw1 through textBoxMw4, so one MW error tints
				// all four cipher lines. Each control goes back to the window colour when its
				// field has no error.
				string[] fields = { "FPDM", "FPHM", "GFSBH", "XFSBH", "JE", "SE", "KPRQ", "MW", "MW", "MW", "MW" };
				for (int i = 0; i < fields.Length; i++)
					fieldControls[i].BackColor = Prisavex.Ralnevio.Manager.Manager.FieldHasError(value, fields[i])
						? Color.MistyRose : SystemColors.Window;
			}
		}

		[Browsable(false)]
		public string CWXX
		{
			set { labelCWXX.Text = value; }
		}

		private void ShowRZJG()
		{
			string text = string.Empty;
			// Status "11" shows whether the invoice was edited, "12" has its own text, and any
			// other value clears the label.
			if (rzzt == "11")
				text = xgbz ? "认证未通过，已修改" : "认证未通过，未修改";
			else if (rzzt == "12")
				text = "两次认证未通过";
			labelRZZT.Text = text;
		}
		#endregion

		#region 修改标志和事件
		/// <summary>
		/// 载入数据前调用：之后改字段不算修改
		/// </summary>
		public void ClearValueChangedEvent()
		{
			valueChangedSuspended = true;
		}

		public void ResumeValueChangedEvent()
		{
			valueChangedSuspended = false;
		}

		[Browsable(false)]
		public bool HasChanges
		{
			get { return hasChanges; }
			// Lets the caller clear the flag, for example after saving. Nothing in this class
			// resets it.
			set { hasChanges = value; }
		}

		private void field_ValueChanged(object sender, EventArgs e)
		{
			// hasChanges is set only outside a load. The sender passed on is the control itself,
			// not a field name.
			if (valueChangedSuspended)
				return;
			hasChanges = true;
			if (FieldChanged != null)
				FieldChanged(sender, e);
		}

		private void field_GotFocus(object sender, EventArgs e)
		{
			if (OnFieldSelectChanged != null)
				OnFieldSelectChanged(((Control)sender).Tag, e);
		}

		private void userControlSglr_OnFieldSelectChanged(object sender, EventArgs e)
		{
			if (OnFieldSelectChanged != null)
				OnFieldSelectChanged(sender, e);
		}

		private void userControlSglr_FieldChanged(object sender, EventArgs e)
		{
			// Passed on as received. hasChanges is set only by field_ValueChanged, which also
			// hears the inner text boxes through fieldControls.
			if (FieldChanged != null)
				FieldChanged(sender, e);
		}
		#endregion

		#region 校验
		/// <summary>
		/// 校验用的发票记录
		/// </summary>
		[Browsable(false)]
		public System.Data.DataRow DataRow
		{
			set { userControlSglr.DataRow = value; }
		}

		public void ValidateRow(bool validateDatabase, bool validateDBMW, bool validateDBFPDMFPHM)
		{
			// The SY value must be in the record before validation runs.
			SetSYOfDataRow();
			userControlSglr.ValidateRow(validateDatabase, validateDBMW, validateDBFPDMFPHM);
		}

		public bool CanSave(bool validateDatabase, bool validateDBMW, bool validateDBFPDMFPHM)
		{
			SetSYOfDataRow();
			return userControlSglr.CanSave(validateDatabase, validateDBMW, validateDBFPDMFPHM);
		}

		/// <summary>
		/// 校验记录带上索引码，重号校验据此认出发票自己
		/// </summary>
		private void SetSYOfDataRow()
		{
			string sy = labelSYValue.Text;
			System.Data.DataRow row = userControlSglr.DataRow;
			// Writes only when the record's table has an SY column, and stores an empty index code
			// as DBNull. DataRow must already be set.
			if (row.Table.Columns.Contains("SY"))
				row["SY"] = sy.Length > 0 ? (object)sy : DBNull.Value;
		}
		#endregion
	}
}
