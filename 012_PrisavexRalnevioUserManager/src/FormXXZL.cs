/*
 * Dialog that edits one operator and the accounts it may work on, calling InvoiceData instead of
 * issuing SQL itself. The constructor builds an empty CZYSQ table bound to the grid. In edit mode,
 * Load fills the boxes from CZYDataRow, ticks roles from GetCZYJS and loads the authorized
 * accounts. Adding and deleting accounts only change rows of that table in memory. OK validates,
 * writes BH, XM and MM into CZYDataRow, inserts or updates it, replaces the roles, saves the table
 * and sets HS, so CZYDataRow has to be set before OK is pressed.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UserManager
{
	/// <summary>
	/// 操作员详细资料：编号、姓名、密码、权限（1 扫描录入、2 发送、3 收取回执、4 帐户管理）和可操作的帐户。
	/// 编号为空时添加操作员。调用者先给出 CZYDataRow（操作员列表的行，确定后写回其 BH、XM、MM、HS），
	/// 确定后再从 QXList 取选中的权限代码。数据经 InvoiceData 写表 CZY、CZY_JS、CZY_SQ。
	/// </summary>
	public class FormXXZL : System.Windows.Forms.Form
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
		private System.Windows.Forms.GroupBox groupBoxZH;
		private Prisavex.Ralnevio.App.TZDataGridBase dataGridSQ;
		private System.Windows.Forms.DataGridTableStyle czysq;
		private WinControls.DataGridNoActiveCellColumn SH;
		private WinControls.DataGridNoActiveCellColumn MC;
		private WinControls.DataGridNoActiveCellColumn ZM;
		private System.Windows.Forms.Button buttonAddZH;
		private System.Windows.Forms.Button buttonDeleteZH;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Null or empty means add mode; it is set once in the constructor.
		/// </summary>
		private string czybh;
		private OleDbConnection dbConnection;
		private DataRow czyDataRow;
		/// <summary>
		/// Reads and writes of operator data go through this object; dbConnection is only passed on
		/// to FormYHGL.
		/// </summary>
		private InvoiceData invoiceData = new InvoiceData();
		/// <summary>
		/// Holds the single CZYSQ table; its row states record the additions and deletions made in
		/// this dialog until OK passes the set to UpdateCZYSQ.
		/// </summary>
		private DataSet dataSetSQ = new DataSet();

		public FormXXZL(string czybh, OleDbConnection dbconn)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			this.czybh = czybh;
			dbConnection = dbconn;

			// 授权表的列与 InvoiceData.LoadCZYSQ 读出的一致，新操作员没有读库也能添加帐户。
			DataTable tableSQ = dataSetSQ.Tables.Add("CZYSQ");
			foreach (string column in new string[] { "BH", "ZH", "NSRSBH", "NSRMC", "ZM" })
				tableSQ.Columns.Add(column, typeof(string));
			// Binding to the dataSetSQ/"CZYSQ" pair lets buttonDeleteZH find the grid's current
			// row through the same pair.
			dataGridSQ.SetDataBinding(dataSetSQ, "CZYSQ");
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
			this.groupBoxZH = new System.Windows.Forms.GroupBox();
			this.dataGridSQ = new Prisavex.Ralnevio.App.TZDataGridBase();
			this.czysq = new System.Windows.Forms.DataGridTableStyle();
			this.SH = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.MC = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.ZM = new Prisavex.Ralnevio.WinControls.DataGridNoActiveCellColumn();
			this.buttonAddZH = new System.Windows.Forms.Button();
			this.buttonDeleteZH = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxQX.SuspendLayout();
			this.groupBoxZH.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridSQ)).BeginInit();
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
			this.textBoxBH.Size = new System.Drawing.Size(144, 21);
			this.textBoxBH.TabIndex = 1;
			this.textBoxBH.Text = "";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(256, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "姓名：";
			// 
			// textBoxXM
			// 
			this.textBoxXM.Location = new System.Drawing.Point(328, 16);
			this.textBoxXM.MaxLength = 50;
			this.textBoxXM.Name = "textBoxXM";
			this.textBoxXM.Size = new System.Drawing.Size(144, 21);
			this.textBoxXM.TabIndex = 3;
			this.textBoxXM.Text = "";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 52);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "密码：";
			// 
			// textBoxMM
			// 
			this.textBoxMM.Location = new System.Drawing.Point(88, 48);
			this.textBoxMM.MaxLength = 100;
			this.textBoxMM.Name = "textBoxMM";
			this.textBoxMM.PasswordChar = '*';
			this.textBoxMM.Size = new System.Drawing.Size(144, 21);
			this.textBoxMM.TabIndex = 5;
			this.textBoxMM.Text = "";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(256, 52);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 17);
			this.label4.TabIndex = 6;
			this.label4.Text = "确认密码：";
			// 
			// textBoxQRMM
			// 
			this.textBoxQRMM.Location = new System.Drawing.Point(328, 48);
			this.textBoxQRMM.MaxLength = 100;
			this.textBoxQRMM.Name = "textBoxQRMM";
			this.textBoxQRMM.PasswordChar = '*';
			this.textBoxQRMM.Size = new System.Drawing.Size(144, 21);
			this.textBoxQRMM.TabIndex = 7;
			this.textBoxQRMM.Text = "";
			// 
			// groupBoxQX
			// 
			this.groupBoxQX.Controls.Add(this.checkBoxSMLR);
			this.groupBoxQX.Controls.Add(this.checkBoxFS);
			this.groupBoxQX.Controls.Add(this.checkBoxSQHZ);
			this.groupBoxQX.Controls.Add(this.checkBoxZHGL);
			this.groupBoxQX.Location = new System.Drawing.Point(16, 80);
			this.groupBoxQX.Name = "groupBoxQX";
			this.groupBoxQX.Size = new System.Drawing.Size(456, 48);
			this.groupBoxQX.TabIndex = 8;
			this.groupBoxQX.TabStop = false;
			this.groupBoxQX.Text = "权限";
			// 
			// checkBoxSMLR
			// 
			this.checkBoxSMLR.Location = new System.Drawing.Point(16, 18);
			this.checkBoxSMLR.Name = "checkBoxSMLR";
			this.checkBoxSMLR.Size = new System.Drawing.Size(96, 24);
			this.checkBoxSMLR.TabIndex = 0;
			this.checkBoxSMLR.Text = "扫描录入";
			// 
			// checkBoxFS
			// 
			this.checkBoxFS.Location = new System.Drawing.Point(128, 18);
			this.checkBoxFS.Name = "checkBoxFS";
			this.checkBoxFS.Size = new System.Drawing.Size(96, 24);
			this.checkBoxFS.TabIndex = 1;
			this.checkBoxFS.Text = "发送";
			// 
			// checkBoxSQHZ
			// 
			this.checkBoxSQHZ.Location = new System.Drawing.Point(240, 18);
			this.checkBoxSQHZ.Name = "checkBoxSQHZ";
			this.checkBoxSQHZ.Size = new System.Drawing.Size(96, 24);
			this.checkBoxSQHZ.TabIndex = 2;
			this.checkBoxSQHZ.Text = "收取回执";
			// 
			// checkBoxZHGL
			// 
			this.checkBoxZHGL.Location = new System.Drawing.Point(352, 18);
			this.checkBoxZHGL.Name = "checkBoxZHGL";
			this.checkBoxZHGL.Size = new System.Drawing.Size(96, 24);
			this.checkBoxZHGL.TabIndex = 3;
			this.checkBoxZHGL.Text = "帐户管理";
			// 
			// groupBoxZH
			// 
			this.groupBoxZH.Controls.Add(this.dataGridSQ);
			this.groupBoxZH.Controls.Add(this.buttonAddZH);
			this.groupBoxZH.Controls.Add(this.buttonDeleteZH);
			this.groupBoxZH.Location = new System.Drawing.Point(16, 136);
			this.groupBoxZH.Name = "groupBoxZH";
			this.groupBoxZH.Size = new System.Drawing.Size(456, 200);
			this.groupBoxZH.TabIndex = 9;
			this.groupBoxZH.TabStop = false;
			this.groupBoxZH.Text = "可操作帐户";
			// 
			// dataGridSQ
			// 
			this.dataGridSQ.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.dataGridSQ.CaptionVisible = false;
			this.dataGridSQ.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridSQ.Location = new System.Drawing.Point(8, 20);
			this.dataGridSQ.Name = "dataGridSQ";
			this.dataGridSQ.ReadOnly = true;
			this.dataGridSQ.RowHeadersVisible = false;
			this.dataGridSQ.Size = new System.Drawing.Size(440, 140);
			this.dataGridSQ.TabIndex = 0;
			this.dataGridSQ.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
			this.czysq});
			// 
			// czysq
			// 
			this.czysq.DataGrid = this.dataGridSQ;
			this.czysq.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
			this.SH,
			this.MC,
			this.ZM});
			this.czysq.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.czysq.MappingName = "CZYSQ";
			this.czysq.RowHeadersVisible = false;
			// 
			// SH
			// 
			this.SH.Format = "";
			this.SH.FormatInfo = null;
			this.SH.HeaderText = "纳税人识别号";
			this.SH.MappingName = "NSRSBH";
			this.SH.NullText = "";
			this.SH.Width = 120;
			// 
			// MC
			// 
			this.MC.Format = "";
			this.MC.FormatInfo = null;
			this.MC.HeaderText = "纳税人名称";
			this.MC.MappingName = "NSRMC";
			this.MC.NullText = "";
			this.MC.Width = 200;
			// 
			// ZM
			// 
			this.ZM.Format = "";
			this.ZM.FormatInfo = null;
			this.ZM.HeaderText = "所在组";
			this.ZM.MappingName = "ZM";
			this.ZM.NullText = "";
			this.ZM.Width = 100;
			// 
			// buttonAddZH
			// 
			this.buttonAddZH.Location = new System.Drawing.Point(272, 168);
			this.buttonAddZH.Name = "buttonAddZH";
			this.buttonAddZH.Size = new System.Drawing.Size(80, 24);
			this.buttonAddZH.TabIndex = 1;
			this.buttonAddZH.Text = "添加帐户(&T)";
			this.buttonAddZH.Click += new System.EventHandler(this.buttonAddZH_Click);
			// 
			// buttonDeleteZH
			// 
			this.buttonDeleteZH.Location = new System.Drawing.Point(360, 168);
			this.buttonDeleteZH.Name = "buttonDeleteZH";
			this.buttonDeleteZH.Size = new System.Drawing.Size(80, 24);
			this.buttonDeleteZH.TabIndex = 2;
			this.buttonDeleteZH.Text = "删除帐户(&R)";
			this.buttonDeleteZH.Click += new System.EventHandler(this.buttonDeleteZH_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(312, 348);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "确定(&O)";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(400, 348);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "取消(&C)";
			// 
			// FormXXZL
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(488, 384);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxZH);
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
			this.Name = "FormXXZL";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "操作员详细资料";
			this.Load += new System.EventHandler(this.FormXXZL_Load);
			this.groupBoxQX.ResumeLayout(false);
			this.groupBoxZH.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridSQ)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 操作员列表中的行：打开时从中读姓名和密码，确定后写回。
		/// </summary>
		public DataRow CZYDataRow
		{
			get { return czyDataRow; }
			set { czyDataRow = value; }
		}

		/// <summary>
		/// 选中的权限代码 "1" 至 "4"。
		/// </summary>
		public ArrayList QXList
		{
			get
			{
				// The order follows RoleBoxes; for example, ticking send and account management
				// gives "2", "4".
				ArrayList qxList = new ArrayList();
				for (int i = 0; i < RoleBoxes.Length; i++)
					if (RoleBoxes[i].Checked)
						qxList.Add((i + 1).ToString());
				return qxList;
			}
		}

		/// <summary>
		/// Index i maps to code i + 1 in both Load and QXList.
		/// </summary>
		private CheckBox[] RoleBoxes
		{
			get { return new CheckBox[] { checkBoxSMLR, checkBoxFS, checkBoxSQHZ, checkBoxZHGL }; }
		}

		private DataTable TableSQ
		{
			get { return dataSetSQ.Tables["CZYSQ"]; }
		}

		private void FormXXZL_Load(object sender, System.EventArgs e)
		{
			if (czybh == null || czybh == "")
			{
				this.Text = "添加操作员";
				return;
			}
			this.Text = "修改操作员";
			textBoxBH.Text = czybh;
			textBoxBH.ReadOnly = true;
			// If CZYDataRow was not set, the name and password boxes stay empty in edit mode.
			if (czyDataRow != null)
			{
				textBoxXM.Text = czyDataRow["XM"].ToString();
				textBoxMM.Text = czyDataRow["MM"].ToString();
				textBoxQRMM.Text = textBoxMM.Text;
			}
			foreach (object js in invoiceData.GetCZYJS(czybh))
			{
				int code;
				if (int.TryParse(js.ToString(), out code) && code >= 1 && code <= 4)
					RoleBoxes[code - 1].Checked = true;
			}
			invoiceData.LoadCZYSQ(dataSetSQ, "CZYSQ", czybh);
		}

		/// <summary>
		/// 从 FormYHGL 选中的帐户加入授权表；已授权的不重复加入，本次删去的恢复。
		/// </summary>
		private void buttonAddZH_Click(object sender, System.EventArgs e)
		{
			FormYHGL fYHGL = new FormYHGL(dbConnection);
			if (fYHGL.ShowDialog(this) != DialogResult.OK)
				return;
			// Only rows whose XZBZ is true are taken.
			foreach (DataSet20.YHGLRow row in fYHGL.YHGLDataTable.Rows)
			{
				if (!row.XZBZ)
					continue;
				string zh = row["ZH"].ToString();
				DataRow found = null;
				// A full scan where the last match wins. Deleted rows can only be read through
				// their Original version, and reading Current would throw.
				foreach (DataRow sqRow in TableSQ.Rows)
				{
					DataRowVersion version = sqRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
					if (sqRow["ZH", version].ToString() == zh)
						found = sqRow;
				}
				// Not listed: a new Added row. Deleted earlier in this dialog: RejectChanges
				// restores it. Already listed and not deleted: nothing happens.
				if (found == null)
				{
					DataRow newRow = TableSQ.NewRow();
					// czybh is empty for a new operator; buttonOK_Click fills BH of the Added rows
					// later.
					newRow["BH"] = czybh;
					newRow["ZH"] = zh;
					newRow["NSRSBH"] = row["NSRSBH"];
					newRow["NSRMC"] = row["NSRMC"];
					// Every row added in one pass gets the single group name selected in FormYHGL.
					newRow["ZM"] = fYHGL.SelectedGroupName;
					TableSQ.Rows.Add(newRow);
				}
				else if (found.RowState == DataRowState.Deleted)
					found.RejectChanges();
			}
		}

		private void buttonDeleteZH_Click(object sender, System.EventArgs e)
		{
			BindingManagerBase cm = this.dataGridSQ.BindingContext[dataSetSQ, "CZYSQ"];
			// No current position or an empty table means there is nothing to delete.
			if (cm.Position < 0 || cm.Count == 0)
			{
				MessageBox.Show(this, "请选择要删除的帐户！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			((DataRowView)cm.Current).Row.Delete();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			bool isNew = czybh == null || czybh == "";
			string bh = textBoxBH.Text.Trim();
			if (bh == "")
			{
				MessageBox.Show(this, "请输入编号！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxBH.Focus();
				return;
			}
			if (textBoxMM.Text != textBoxQRMM.Text)
			{
				MessageBox.Show(this, "两次输入的密码不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxQRMM.Focus();
				return;
			}
			// 管理员 manager 也在表 CZY 中，所以同样不能再用它的编号。
			if (isNew && invoiceData.ExistCZY(bh))
			{
				MessageBox.Show(this, "编号 " + bh + " 已经存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxBH.Focus();
				return;
			}

			// Throws if CZYDataRow is null; the row is written before the role and account saves.
			czyDataRow["BH"] = bh;
			czyDataRow["XM"] = textBoxXM.Text;
			czyDataRow["MM"] = textBoxMM.Text;
			if (isNew)
				invoiceData.InsertCZY(czyDataRow);
			else
				invoiceData.UpdateCZY(czyDataRow);
			// Roles and accounts are saved after the operator row, each through its own
			// InvoiceData call.
			invoiceData.UpdateCZYJS(bh, QXList);

			// Added rows of a new operator carry the empty czybh from buttonAddZH_Click, so BH is
			// filled here before saving; when editing, the same number is written again.
			foreach (DataRow sqRow in TableSQ.Rows)
				if (sqRow.RowState == DataRowState.Added)
					sqRow["BH"] = bh;
			invoiceData.UpdateCZYSQ(dataSetSQ, "CZYSQ");
			// HS takes the table's row count after UpdateCZYSQ returns.
			czyDataRow["HS"] = TableSQ.Rows.Count;

			// The caller sees OK only after every save returned without throwing.
			this.DialogResult = DialogResult.OK;
		}
	}
}
