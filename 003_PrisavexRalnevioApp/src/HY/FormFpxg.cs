/*
 * Runs a modal dialog that edits invoice rows reached through a BindingManagerBase: it copies the
 * current DataRow into the user control, shows a picture of the scanned invoice for the focused
 * field, and writes edits back to the row and through InvoiceData. TableName sets the mode: "DKL"
 * lets only rows with RZZT "11" and an unset XGBZ flag be edited, checks code, number and MW
 * changes, and saves one row at a time; "DKL_LR" lets only rows with error messages be edited and
 * saves the whole DataSet. Next and Previous first call BeforeNavigate, then skip to the nearest
 * editable row and reload it through UpdateFPSJ, which also resets change tracking and the title.
 * The picture area switches between cropped per-field bitmaps, built on demand and cached in
 * fields, and the full image in a scrolling panel moved to fixed per-field offsets. Closing asks
 * to save unsaved changes and can cancel the close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Data;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// FormFpxg 的摘要说明。
	/// </summary>
	public class FormFpxg : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.PictureBox pictureBox1;
		public System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Button buttonFormer;
		private System.Windows.Forms.Button buttonNext;
		public System.Windows.Forms.Button buttonOk;
		public System.Windows.Forms.Button buttonYes;
		public System.Windows.Forms.Button buttonCancel;
		public UserControlFP userControlSglr1;
		public System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxScrollPicture;
		/// <summary>
		/// Drag state: MouseDown sets these, MouseMove reads them to scroll the panel while scroll
		/// mode is on, and MouseUp clears isDown.
		/// </summary>
		private bool isDown = false;
		private int offSetX = 0;
		private int offSetY = 0;
		/// <summary>
		/// Name of the field last focused in the user control; it picks which crop or scroll offset
		/// is shown.
		/// </summary>
		private string currentField = string.Empty;
		private bool hzfw = false;

		//图片数据
		private Bitmap bpFPDM = null;
		/// <summary>
		/// Each field's crop, like bpFPDM above, is cut from fpImage by GetSubBitMap on first use
		/// and kept until ShowImage loads a new image file and resets them all to null.
		/// </summary>
		private Bitmap bpFPHM = null;
		private Bitmap bpGFSBH = null;
		private Bitmap bpXFSBH = null;
		private Bitmap bpKPRQ = null;
		private Bitmap bpJE = null;
		private Bitmap bpSE = null;
		private Bitmap bpMW = null;
		private Bitmap bitmapJQBH = null;
		private Bitmap bitmapSWJGDM = null;
		private Bitmap bitmapFPZL = null;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormFpxg()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			invoiceData = new Prisavex.Ralnevio.Manager.HY.InvoiceData();
			// FieldChanged is subscribed here, and UpdateFPSJ detaches it while loading a row so
			// that loading does not mark the title as changed.
			userControlSglr1.OnFieldSelectChanged += new EventHandler(userControlSglr1_OnFieldSelectChanged);
			userControlSglr1.FieldChanged += new EventHandler(userControlSglr1_FieldChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(FormFpxg_Closing);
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
			this.buttonFormer = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.userControlSglr1 = new Prisavex.Ralnevio.App.HY.UserControlFP();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.checkBoxScrollPicture = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonFormer
			// 
			this.buttonFormer.BackColor = System.Drawing.SystemColors.Control;
			this.buttonFormer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.buttonFormer.Location = new System.Drawing.Point(258, 668);
			this.buttonFormer.Name = "buttonFormer";
			this.buttonFormer.Size = new System.Drawing.Size(75, 24);
			this.buttonFormer.TabIndex = 5;
			this.buttonFormer.Text = "上一条(&B)";
			this.buttonFormer.Click += new System.EventHandler(this.buttonFormer_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.BackColor = System.Drawing.SystemColors.Control;
			this.buttonNext.ForeColor = System.Drawing.SystemColors.ControlText;
			this.buttonNext.Location = new System.Drawing.Point(354, 668);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(75, 24);
			this.buttonNext.TabIndex = 2;
			this.buttonNext.Text = "下一条(&F)";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOk.ForeColor = System.Drawing.SystemColors.ControlText;
			this.buttonOk.Location = new System.Drawing.Point(442, 554);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 24);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "确定(&O)";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonYes
			// 
			this.buttonYes.BackColor = System.Drawing.SystemColors.Control;
			this.buttonYes.ForeColor = System.Drawing.SystemColors.ControlText;
			this.buttonYes.Location = new System.Drawing.Point(538, 554);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(75, 24);
			this.buttonYes.TabIndex = 0;
			this.buttonYes.Text = "应用(&A)";
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.buttonCancel.Location = new System.Drawing.Point(626, 554);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "取消(&C)";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(152, 374);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(368, 40);
			this.label1.TabIndex = 9;
			this.label1.Text = "手工录入的发票,无图片;或图片已删除";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label1.Visible = false;
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Location = new System.Drawing.Point(6, 360);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(696, 170);
			this.panel1.TabIndex = 8;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(694, 168);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseHover += new System.EventHandler(this.pictureBox1_MouseHover);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// userControlSglr1
			// 
			this.userControlSglr1.BackColor = System.Drawing.Color.LightYellow;
			this.userControlSglr1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.userControlSglr1.FPDM = "3100051140";
			this.userControlSglr1.FPHM = "00000157";
			this.userControlSglr1.GFSBH = "310229134333142";
			this.userControlSglr1.GFSBHReadOnly = false;
			this.userControlSglr1.JE = new System.Decimal(new int[] {
			0,
			0,
			0,
			0});
			this.userControlSglr1.KPRQ = new System.DateTime(2005, 9, 5, 16, 19, 11, 499);
			this.userControlSglr1.Location = new System.Drawing.Point(8, 8);
			this.userControlSglr1.MW = "111111111122222222223111111111122222222223111111111122222222223111111111122222222223";
			this.userControlSglr1.Name = "userControlSglr1";
			this.userControlSglr1.SE = new System.Decimal(new int[] {
			0,
			0,
			0,
			0});
			this.userControlSglr1.Size = new System.Drawing.Size(692, 344);
			this.userControlSglr1.SY = "ABCDEFGHIJKLMNOP";
			this.userControlSglr1.TabIndex = 1;
			this.userControlSglr1.XFSBH = "310114759041959";
			// 
			// linkLabel1
			// 
			this.linkLabel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.linkLabel1.Location = new System.Drawing.Point(646, 536);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(56, 16);
			this.linkLabel1.TabIndex = 6;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "查看全图";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// checkBoxScrollPicture
			// 
			this.checkBoxScrollPicture.Location = new System.Drawing.Point(24, 536);
			this.checkBoxScrollPicture.Name = "checkBoxScrollPicture";
			this.checkBoxScrollPicture.Size = new System.Drawing.Size(96, 24);
			this.checkBoxScrollPicture.TabIndex = 7;
			this.checkBoxScrollPicture.Text = "滚动图片";
			this.checkBoxScrollPicture.CheckedChanged += new System.EventHandler(this.checkBoxScrollPicture_CheckedChanged);
			// 
			// FormFpxg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(714, 592);
			this.Controls.Add(this.checkBoxScrollPicture);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.buttonFormer);
			this.Controls.Add(this.userControlSglr1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFpxg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "发票修改";
			this.Load += new System.EventHandler(this.FormFpxg_Load);
			this.Closed += new System.EventHandler(this.FormFpxg_Closed);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fetches the shared Manager instance on every access; nothing is cached in the form.
		/// </summary>
		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}

		private void FormFpxg_Load(object sender, System.EventArgs e)
		{
			// Setting Checked here may fire CheckedChanged before any image is loaded; with
			// fpImage null and currentField empty, that call changes nothing, and UpdateFPSJ then
			// loads the current row and its picture.
			LocalSetting setting = Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().LocalSetting;
			if (setting.AutoScrollPic)
				checkBoxScrollPicture.Checked = true;
			else
				checkBoxScrollPicture.Checked = false;

			UpdateFPSJ();
		}

		/// <summary>
		/// Closing follows from the OK DialogResult; Save has already cleared HasChanges by then,
		/// so the Closing handler does not ask again.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if (CanSave())
			{
				Save();

				if (pictureBox1.Image != null)
					pictureBox1.Image.Dispose();
				this.DialogResult = DialogResult.OK;
			}
		}
		
		/// <summary>
		/// Selects the mode. Only "DKL" and "DKL_LR" are tested; any other value lets every row be
		/// edited, skips the DKL checks, and Save then writes only into the DataRow.
		/// </summary>
		public string TableName = "DKL";
		/// <summary>
		/// Returns false only in DKL_LR mode when the current values fail CanSave; there every
		/// navigation saves, changed or not. In other modes a save is offered only when HasChanges
		/// is set, and navigation goes on whether or not that save passed CanSave.
		/// </summary>
		private bool BeforeNavigate()
		{
			if (this.TableName == "DKL_LR")
				if (CanSave())
				{
					Save();
					return true;
				}
				else
					return false;

			if (userControlSglr1.HasChanges)
				if (MessageBox.Show(this, "发票已修改，要保存吗？", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (CanSave())
						Save();
				}
				else
				{
					if (this.TableName == "DKL_LR" && BM.Count > 0 && position >= 0)
					{
						DataRow dr = ((DataRowView)BM.Current).Row;
						dr.RejectChanges();
					}
				}
			return true;
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if (!BeforeNavigate())
				return;

			// Walks forward until CanEdit holds or the last row is reached. Example: five rows, at
			// position 1, rows 2 to 4 not editable: the loop stops at 4, CanEdit is false, so the
			// position goes back to 1 and Next is disabled. If already on the last row, the loop
			// does not run and an editable current row is simply reloaded.
			int oldPosition = BM.Position;
			while (BM.Position < BM.Count - 1)
			{
				BM.Position++;
				if (CanEdit)
					break;
			}

			if (!CanEdit)
			{
				BM.Position = oldPosition;
				buttonNext.Enabled = false;
			}
			else
				UpdateFPSJ();

			// OnNavigate is raised after every navigation attempt that got past BeforeNavigate,
			// including one that found no editable row.
			if (g != null)
				g(sender, e);
		}

		private void buttonFormer_Click(object sender, System.EventArgs e)
		{
			if (!BeforeNavigate())
				return;

			// Mirror of the Next search, walking toward position 0 and disabling Previous when
			// nothing editable is found.
			int oldPosition = BM.Position;
			while (BM.Position > 0)
			{
				BM.Position--;
				if (CanEdit)
					break;
			}

			if (!CanEdit)
			{
				BM.Position = oldPosition;
				buttonFormer.Enabled = false;
			}
			else
				UpdateFPSJ();

			if (g != null)
				g(sender, e);
		}

		/// <summary>
		/// Backing delegate for OnNavigate; both navigation handlers invoke it with the clicked
		/// button as sender.
		/// </summary>
		private EventHandler g;
		public event EventHandler OnNavigate
		{
			add
			{
				g += value;
			}
			remove
			{
				g -= value;
			}
		}

		/// <summary>
		/// The getter reads only the Previous button, while the setter shows or hides both buttons
		/// together; UpdateFPSJ updates their Enabled state only while they are visible.
		/// </summary>
		public Boolean AllowNavigate
		{
			get
			{
				return buttonFormer.Visible;
			}
			set
			{
				buttonFormer.Visible = value;
				buttonNext.Visible = value;
			}
		}

		public string RZZT
		{
			set	{ userControlSglr1.RZZT = value; }
		}
		
		public bool XGBZ
		{
			set	{ userControlSglr1.XGBZ = value; }
		}

		public string CWDM
		{
			set	{ userControlSglr1.CWDM = value; }
		}

		public string CWXX
		{
			set	{ userControlSglr1.CWXX = value; }
		}

		/// <summary>
		/// The caller must set BM before the form loads, and its Current must be a DataRowView;
		/// DataSet is used only by the DKL_LR save.
		/// </summary>
		public BindingManagerBase BM;
		public DataSet DataSet;
		public void UpdateFPSJ()
		{
			if (this.AllowNavigate)
			{
				// Example: Count 5 and Position 4 disable Next and enable Previous; Position 0
				// does the reverse.
				buttonNext.Enabled = BM.Position < BM.Count - 1;
				buttonFormer.Enabled = BM.Position > 0;
			}

			DataRow dr = ((DataRowView)BM.Current).Row;

			// Removing a new delegate instance works because delegates compare equal by target and
			// method; together with ClearValueChangedEvent this keeps the values loaded below from
			// counting as user edits.
			userControlSglr1.FieldChanged -= new EventHandler(userControlSglr1_FieldChanged);
			userControlSglr1.ClearValueChangedEvent();
			userControlSglr1.GFSBH = dr["GFSBH"] as string;
			userControlSglr1.XFSBH = dr["XFSBH"] as string;
			userControlSglr1.FPDM = dr["FPDM"] as string;
			userControlSglr1.FPHM = dr["FPHM"] as string;
			// JE, SE, KPRQ and SL are cast directly, so these columns must hold values, not
			// DBNull, in every row shown.
			userControlSglr1.JE = (decimal)dr["JE"];
			userControlSglr1.SE = (decimal)dr["SE"];
			userControlSglr1.KPRQ = (DateTime)dr["KPRQ"];
			userControlSglr1.SY = dr["SY"] as string;
			userControlSglr1.MW = dr["MW"] as string;
			userControlSglr1.SWJGDM = dr["SWJGDM"] as string;
			userControlSglr1.JQBH = dr["JQBH"] as string;
			userControlSglr1.SL = (decimal)dr["SL"];
			userControlSglr1.FPZLDM = dr["FPZLDM"] as string;
			userControlSglr1.DKDWDM = dr["DKDWDM"] as string;
			// Cleared after all fields are set, so a freshly loaded row starts as unchanged.
			userControlSglr1.HasChanges = false;
			userControlSglr1.ResumeValueChangedEvent();
			userControlSglr1.FieldChanged += new EventHandler(userControlSglr1_FieldChanged);

			// The position setter rewrites the title without the change mark, matching the cleared
			// HasChanges.
			position = BM.Position;

			// The previous full image is released before ShowImage loads this row's file.
			if (fpImage != null)
				fpImage.Dispose();
			ShowImage(dr["TPWJM"] as string);

			if (this.TableName == "DKL_LR")	// 手工录入发票
				userControlSglr1.DataRow = dr;		// 加载错误信息，用于发票验证

			// The first argument is true except in DKL mode.
			userControlSglr1.ValidateRow(!this.ValidateDKL, false, false);
		}

		/// <summary>
		/// Holds BM.Position as of the last load; every set rebuilds the title, for example 0 gives
		/// "修改发票（第1张）".
		/// </summary>
		private int position
		{
			get
			{
				return positionValue;
			}
			set
			{
				positionValue = value;
				this.Text = positionText;
			}
		}

		private int positionValue;
		private string positionText
		{
			get
			{
				return "修改发票（第" + (position + 1).ToString() + "张）";
			}
		}
		private Account account
		{
			get
			{
				return manager.CurrentAccount;
			}
		}

		GetSubBitMap getSubBitMap;
		Bitmap fpImage;
		/// <summary>
		/// A null, empty or missing file under the account's picture directory shows the
		/// placeholder label and turns off scroll mode and the full-image link; clearing
		/// getSubBitMap makes field-focus changes do nothing. Otherwise the image is loaded,
		/// portrait images are turned landscape, the cached crops are cleared because they came
		/// from the old image, and the FPDM crop is shown unless scroll mode redisplays the full
		/// image.
		/// </summary>
		private void ShowImage(string filename)
		{
			label1.Visible = false;
			if (filename == null || filename == string.Empty || !File.Exists(Path.Combine(account.PictureDirectory, filename)))
			{
				label1.Visible = true;
				pictureBox1.Image = null;
				getSubBitMap = null;
				checkBoxScrollPicture.Enabled = false;
				linkLabel1.Enabled = false;
			}
			else
			{
				label1.Visible = false;
				checkBoxScrollPicture.Enabled = true;
				linkLabel1.Enabled = true;
				fpImage = new Bitmap(Path.Combine(account.PictureDirectory, filename));

				//修改的图像需要进行旋转切把with和height交换一下值
				if (fpImage.Width < fpImage.Height)
					fpImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

				bpFPDM = null;
				bpFPHM = null;
				bpGFSBH = null;
				bpXFSBH = null;
				bpJE = null;
				bpSE = null;
				bpKPRQ = null;
				bpMW = null;
				bitmapJQBH = null;
				bitmapSWJGDM = null;
				bitmapFPZL = null;

				getSubBitMap = new GetSubBitMap(fpImage);
				// The cropper takes the invoice type code from the control, so UpdateFPSJ must set
				// FPZLDM before calling ShowImage, as it does.
				getSubBitMap.FPZLDM = userControlSglr1.FPZLDM;

				bpFPDM = getSubBitMap.SetBitmapFPDM();
				
				if (checkBoxScrollPicture.Checked)
					checkBoxScrollPicture_CheckedChanged(null,null);
				else if (bpFPDM != null)
					pictureBox1.Image = bpFPDM;
			}
		}

		/// <summary>
		/// Copies the control's values into the current row. In DKL mode a row with RZZT "11" gets
		/// XGBZ "Y" before it is written through UpdateDKLRow; DKL_LR writes the whole DataSet.
		/// Change tracking and the title mark are then cleared.
		/// </summary>
		private void Save()
		{
			DataRow dr = ((DataRowView)BM.Current).Row;

			dr["GFSBH"] = userControlSglr1.GFSBH;
			dr["XFSBH"] = userControlSglr1.XFSBH;
			dr["FPDM"] = userControlSglr1.FPDM;
			dr["FPHM"] = userControlSglr1.FPHM;
			dr["JE"] = userControlSglr1.JE;
			dr["SE"] = userControlSglr1.SE;
			dr["KPRQ"] = userControlSglr1.KPRQ;
			dr["MW"] = userControlSglr1.MW;
			dr["FPZLDM"] = userControlSglr1.FPZLDM;
			dr["DKDWDM"] = userControlSglr1.DKDWDM;
			dr["SWJGDM"] = userControlSglr1.SWJGDM;
			dr["SL"] = userControlSglr1.SL;
			dr["JQBH"] = userControlSglr1.JQBH;

			if (TableName == "DKL")
			{
				string rzzt = dr["RZZT"] as string;
				if (rzzt == "11")
					dr["XGBZ"] = "Y";
				invoiceData.UpdateDKLRow(dr);
			}
			else if (TableName == "DKL_LR")
				invoiceData.UpdateDKLLR(DataSet);
			
			userControlSglr1.HasChanges = false;
			userControlSglr1_FieldChanged(null, null);
		}


		private bool ValidateDKL
		{
			get
			{
				return this.TableName == "DKL";
			}
		}
		/// <summary>
		/// Reads BM.Current on every call, so the navigation loops re-test each row they move to.
		/// DKL rows are editable only with RZZT "11" and a false XGBZ flag; DKL_LR rows only with
		/// non-empty ERRORMESSAGES; other tables always.
		/// </summary>
		private bool CanEdit
		{
			get
			{
				if (this.TableName == "DKL")
				{
					DataRow dr = ((DataRowView)BM.Current).Row;
					string rzzt = dr["RZZT"] as string;
					// 修改认证
					if (rzzt == "11")
					{
						bool xgbz = manager.DataSetManager.DataTableDKL.GetXGBZ(dr["XGBZ"] as string);
						return !xgbz;
					}
					return false;
				}
				else if (this.TableName == "DKL_LR")
				{
					DataRow dr = ((DataRowView)BM.Current).Row;
					string cwxx = dr["ERRORMESSAGES"] as string;
					// 有错误信息，可修改
					if (cwxx == null || cwxx == string.Empty)
						return false;
					else
						return true;
				}
				else
					return true;
			}
		}
		/// <summary>
		/// In DKL mode compares the row's stored FPDM, FPHM and MW with the control. Example:
		/// editing only FPHM gives haschanged true and check false. It must run before Save, which
		/// overwrites the stored values compared here; outside DKL both flags stay false.
		/// </summary>
		private bool CanSave()
		{
			bool check = false, haschanged = false;
			if (this.ValidateDKL)
			{
				DataRow dr = ((DataRowView)BM.Current).Row;
				string fpdm = dr["FPDM"] as string;
				string fphm = dr["FPHM"] as string;
				string mw = dr["MW"] as string;

				// 发票代码、号码改变，要重新验证
				haschanged = (fpdm != userControlSglr1.FPDM || fphm != userControlSglr1.FPHM);
				check = (mw != userControlSglr1.MW);
			}

			return userControlSglr1.CanSave(!ValidateDKL, check, haschanged);
		}

		private InvoiceData invoiceData;
		/// <summary>
		/// Saves without closing, so the user can keep editing the same row.
		/// </summary>
		private void buttonYes_Click(object sender, System.EventArgs e)
		{
			if (CanSave())
				Save();
		}

		/// <summary>
		/// Shows the whole loaded image in a separate modal window.
		/// </summary>
		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			if (fpImage != null)
			{
				FormImageFullScreen fiFullScreen = new FormImageFullScreen(fpImage);
				fiFullScreen.ShowDialog(this);
			}
			else
				MessageBox.Show(this,"该发票为手工录入或图片已删除！");
		}

		//接收UserControl传来自己定义的事件
		private void userControlSglr1_OnFieldSelectChanged(object sender, System.EventArgs e) 
		{
			// The control passes the field name as the sender; a non-string sender gives null,
			// which matches no case.
			currentField = sender as string;
			
			// 显示图片滚动
			if (checkBoxScrollPicture.Checked)
				SetImageRect(currentField);
			else
			{
				// 如果该对象为空，则不进行操作
				// 弹出“修改发票”对话框的时候，关闭再弹出，然后移动光标要调用此方法
				// 解决办法是关闭Form的时候清空该对象
				// 发票类型修改后也要释放该对象
				if (getSubBitMap == null)
					return;

				// The type code is refreshed on each focus change because the user may edit it;
				// crops already cached are not rebuilt. GFMC and XFMC reuse the GFSBH and XFSBH
				// crops, and MW1 to MW4 share one crop.
				getSubBitMap.FPZLDM = userControlSglr1.FPZLDM;
				switch (currentField)
				{
					case "FPDM":
						if (bpFPDM == null)
							bpFPDM = getSubBitMap.SetBitmapFPDM();
						pictureBox1.Image = bpFPDM;
					
						break;

					case "FPHM":
						if (bpFPHM == null)
							bpFPHM = getSubBitMap.SetBitmapFPHM();
						pictureBox1.Image = bpFPHM;
					
						break;

					case "GFSBH":
					case "GFMC":
						if (bpGFSBH == null)
							bpGFSBH = getSubBitMap.SetBitmapGFSBH();

						pictureBox1.Image = bpGFSBH;
					
						break;

					case "XFSBH":
					case "XFMC":
						if (bpXFSBH == null)
							bpXFSBH = getSubBitMap.SetBitmapXFSBH();
						pictureBox1.Image = bpXFSBH;
					
						break;

					case "JE":
						if (bpJE == null)
							bpJE = getSubBitMap.SetBitmapJE();
						pictureBox1.Image = bpJE;

						break;

					case "SE":
						if (bpSE == null)
							bpSE = getSubBitMap.SetBitmapSE();
						pictureBox1.Image = bpSE;

						break;

					case "MW1":
					case "MW2":
					case "MW3":
					case "MW4":
						if (bpMW == null)
							bpMW = getSubBitMap.SetBitmapMW();
						pictureBox1.Image = bpMW;

						break;

					case "KPRQ":
						if (bpKPRQ == null)
							bpKPRQ = getSubBitMap.SetBitmapKPRQ();
						pictureBox1.Image = bpKPRQ;

						break;

					case "JQBH":
						if (bitmapJQBH == null)
							bitmapJQBH = getSubBitMap.SetBitmapJQBH();
						pictureBox1.Image = bitmapJQBH;

						break;
				
					case "SWJGDM":
						if (bitmapSWJGDM == null)
							bitmapSWJGDM = getSubBitMap.SetBitmapSWJGDM();
						pictureBox1.Image = bitmapSWJGDM;

						break;

					case "FPZLDM":
						if (bitmapFPZL == null)
							bitmapFPZL = getSubBitMap.SetBitmapFPZL();
						pictureBox1.Image = bitmapFPZL;

						break;

					default:
						break;
				}
			}
		}

		//UserControl的阴影画法
		private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Paints a 4-pixel gray shadow below and right of the control. Example: control at
			// (8,8) sized 692x344 gives a bottom strip at (16,352) of 688x4 and a right strip at
			// (700,16) of 4x340.
			int dsize = 4;
			e.Graphics.FillRectangle(Brushes.Gray, userControlSglr1.Left + 8, userControlSglr1.Bottom, userControlSglr1.Width - dsize, dsize);
			e.Graphics.FillRectangle(Brushes.Gray, userControlSglr1.Right, userControlSglr1.Top + 8, dsize, userControlSglr1.Height - dsize);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Enter pressed in any control other than the buttons and the link is turned into Tab
			// and swallowed, so focus moves to the next field; on those buttons and the link it is
			// left to the base handling.
			if (msg.WParam.ToInt32() == (int)Keys.Enter)
			{
				if (msg.HWnd != buttonOk.Handle
					&& msg.HWnd != buttonCancel.Handle
					&& msg.HWnd != buttonFormer.Handle
					&& msg.HWnd != buttonNext.Handle
					&& msg.HWnd != buttonYes.Handle
					&& msg.HWnd != linkLabel1.Handle)
				{
					System.Windows.Forms.SendKeys.Send("{Tab}");
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg,keyData);
		}

		/// <summary>
		/// Releases the full image; this runs after Closing has had its chance to save.
		/// </summary>
		private void FormFpxg_Closed(object sender, System.EventArgs e)
		{
			if (fpImage != null)
				fpImage.Dispose();
		}

		private void checkBoxScrollPicture_CheckedChanged(object sender, System.EventArgs e)
		{
			// Scroll mode shows the full image at its natural size inside the scrolling panel and
			// scrolls to the current field. With no image loaded this branch does nothing.
			if (checkBoxScrollPicture.Checked && fpImage != null)
			{
				panel1.AutoScroll = true;
				pictureBox1.Image = fpImage;
				pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
				pictureBox1.Location = new Point(0,0);

				//在指定地方显示详细图片
				SetImageRect(currentField);
			}
			// Leaving scroll mode puts back the current field's crop, stretched into the fixed
			// 694x168 box, and turns panel scrolling off.
			if (!checkBoxScrollPicture.Checked)
			{
				SetPicture();
				pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
				pictureBox1.Size = new Size(694,168);
				panel1.Size = new Size(696,170);
				panel1.AutoScroll = false;
				pictureBox1.Location = new Point(0,0);
			}
		}

		/// <summary>
		/// Covers fewer fields than the focus handler, and adds MW5; for any field not listed, the
		/// picture box keeps whatever image it already had.
		/// </summary>
		private void SetPicture()
		{
			switch (currentField)
			{
				case "GFSBH":
					if (bpGFSBH == null)
						bpGFSBH = getSubBitMap.SetBitmapGFSBH();
					pictureBox1.Image = bpGFSBH;

					break;

				case "XFSBH":
					if (bpXFSBH == null)
						bpXFSBH = getSubBitMap.SetBitmapXFSBH();
					pictureBox1.Image = bpXFSBH;

					break;

				case "FPDM":
					if (bpFPDM == null)
						bpFPDM = getSubBitMap.SetBitmapFPDM();
					pictureBox1.Image = bpFPDM;

					break;

				case "FPHM":
					if (bpFPHM == null)
						bpFPHM = getSubBitMap.SetBitmapFPHM();
					pictureBox1.Image = bpFPHM;
					
					break;

				case "JE":
					if (bpJE == null)
						bpJE = getSubBitMap.SetBitmapJE();
					pictureBox1.Image = bpJE;

					break;

				case "SE":
					if (bpSE == null)
						bpSE = getSubBitMap.SetBitmapSE();
					pictureBox1.Image = bpSE;

					break;

				case "KPRQ":
					if (bpKPRQ == null)
						bpKPRQ = getSubBitMap.SetBitmapKPRQ();
					pictureBox1.Image = bpKPRQ;

					break;

				case "MW1":
				case "MW2":
				case "MW3":
				case "MW4":
				case "MW5":
					if (bpMW == null)
						bpMW = getSubBitMap.SetBitmapMW();
					pictureBox1.Image = bpMW;
					
					break;

				default:
					break;
			}
		}

		//显示详细图片
		private void SetImageRect(string fieldName)
		{
			// Offsets are fixed image pixel positions per field for type code "02" or for
			// "08"/"09"; other codes or fields leave (0,0), the top-left corner. Example: FPDM
			// with code "02" scrolls to (1842,166). DKDWDM and MW5 have offsets only for "02".
			int xPoint = 0;
			int yPoint = 0;
			string userControlFPZLDM = userControlSglr1.FPZLDM;
			switch (fieldName)
			{
				case "FPDM":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1842;
						yPoint = 166;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 261;
						yPoint = 80;
					}
					break;

				case "FPHM":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1791;
						yPoint = 275;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1725;
						yPoint = 85;
					}
					break;

				case "KPRQ":
					if (userControlFPZLDM == "02")
					{
						xPoint = 97;
						yPoint = 281;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1853;
						yPoint = 221;
					}
					break;

				case "FPZLDM":
					if (userControlFPZLDM == "02")
					{
						xPoint = 718;
						yPoint = 101;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 838;
						yPoint = 47;
					}
					break;

				case "XFSBH":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1604;
						yPoint = 800;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 390;
						yPoint = 380;
					}
					break;

				case "GFSBH":
					if (userControlFPZLDM == "02")
					{
						xPoint = 379;
						yPoint = 999;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 390;
						yPoint = 560;
					}
					break;
				
				case "JE":
					if (userControlFPZLDM == "02")
					{
						xPoint = 358;
						yPoint = 1511;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 249;
						yPoint = 1410;
					}
					break;

				case "SE":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1485;
						yPoint = 1786;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1092;
						yPoint = 1410;
					}
					break;

				case "SWJGDM":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1438;
						yPoint = 989;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 368;
						yPoint = 1770;
					}
					break;

				case "DKDWDM":
					if (userControlFPZLDM == "02")
					{
						xPoint = 338;
						yPoint = 1803;
					}
					break;

				case "MW1":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1320;
						yPoint = 400;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1345;
						yPoint = 350;
					}
					break;

				case "MW2":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1320;
						yPoint = 451;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1345;
						yPoint = 433;
					}
					break;

				case "MW3":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1320;
						yPoint = 522;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1345;
						yPoint = 513;
					}
					break;

				case "MW4":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1320;
						yPoint = 578;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1345;
						yPoint = 593;
					}
					break;

				case "MW5":
					if (userControlFPZLDM == "02")
					{
						xPoint = 1320;
						yPoint = 632;
					}
					break;

				case "JQBH":
					if (userControlFPZLDM == "02")
					{
						xPoint = 281;
						yPoint = 597;
					}
					else if (userControlFPZLDM == "08" || userControlFPZLDM == "09")
					{
						xPoint = 1808;
						yPoint = 1410;
					}
					break;

				default:
					break;
			}
			// AutoScrollPosition is set with positive values, which scroll that image point to the
			// panel's top-left corner.
			panel1.AutoScrollPosition = new Point(xPoint,yPoint);
		}

		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isDown = true;
			// The grab point is kept in picture box coordinates, so the image follows the cursor
			// from where it was grabbed.
			offSetX = e.X;
			offSetY = e.Y;
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (checkBoxScrollPicture.Checked && isDown)
			{
				// The cursor in panel coordinates minus the grab point gives where the image
				// origin should be. Only a move up and left, with both values negative, scrolls,
				// and only while inside the scrollable range. Example: grab at (100,50), cursor at
				// (40,20) gives (-60,-30) and scrolls to (60,30), provided the image is over 60
				// pixels wider and over 30 taller than the panel.
				Point xy = panel1.PointToClient(MousePosition);
				xy.Offset(-offSetX,-offSetY);
				if (xy.X < 0 && xy.Y < 0)
				{
					int offSetClientX = Math.Abs(xy.X);
					int offSetClientY = Math.Abs(xy.Y);

					if (offSetClientX < pictureBox1.Size.Width - panel1.Size.Width)
						if (offSetClientY < pictureBox1.Size.Height - panel1.Size.Height)
							panel1.AutoScrollPosition = new Point(-xy.X,-xy.Y);
				}
			}
		}

		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			isDown = false;
		}

		private void pictureBox1_MouseHover(object sender, System.EventArgs e)
		{
			// The hand cursor appears only in scroll mode, where dragging works; MouseLeave
			// restores the default.
			if (checkBoxScrollPicture.Checked)
				this.Cursor = Cursors.Hand;
		}

		private void pictureBox1_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		//设置windows form 标题栏样式
		private void userControlSglr1_FieldChanged(object sender, System.EventArgs e)
		{
			// Adds "*" to the title while edits are unsaved; Save calls this with null arguments
			// to drop the mark.
			if (userControlSglr1.HasChanges)
				this.Text = positionText + "*";
			else
				this.Text = positionText;
		}

		private void FormFpxg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Yes with values that fail CanSave cancels the close so the user can correct them. No
			// in DKL_LR mode rolls back pending changes on the current row; in other modes the row
			// was never written, so it simply closes.
			if (userControlSglr1.HasChanges)
				if (MessageBox.Show(this, "发票已修改，要保存吗？", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (CanSave())
						Save();
					else
						e.Cancel = true;
				}
				else
				{
					if (this.TableName == "DKL_LR" && BM.Count > 0 && position >= 0)
					{
						DataRow dr = ((DataRowView)BM.Current).Row;
						dr.RejectChanges();
					}
				}
		}
	}
}
