/*
 * Shows a bordered entry form of text boxes, two EditBox amount fields and a date picker, and
 * copies their values into one DataRow created by DataTableSMLR. Each field's Tag holds the column
 * prefix for that field. After a field validates, the matching DataTableSMLR check runs, and the
 * row's <Tag>ERROR and <Tag>ERRORMESSAGE columns set two ErrorProviders: "2" goes to
 * possibleErrorProvider and any other value goes to errorProvider. ValidateRow repeats this for
 * every field, and CanSave calls it before deciding whether to block, ask, or allow. Focus and
 * entry events are passed on through two events, and change events set isModified.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Validation.HY;
using System.Data;
using System.Resources;

namespace Prisavex.Ralnevio.App.HY
{
	public class UserControlSglr : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// This table creates the backing row and runs every validation, so the row must come from
		/// this instance for its error columns to exist.
		/// </summary>
		[Browsable(false)]
        public DataTableSMLR DataTableSMLR = new DataTableSMLR();
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        public DateTimePicker dateTimePicker1;
        public TextBox textBoxGfsbh;
        public TextBox textBoxXfsbh;
        public TextBox textBoxFpdm;
        public Prisavex.Ralnevio.Forms.EditBox textBoxJe;
        public TextBox textBoxFphm;
        public Prisavex.Ralnevio.Forms.EditBox textBoxSe;
        public TextBox textBoxMw1;
        public TextBox textBoxMw2;
        public TextBox textBoxMw3;
        public TextBox textBoxMw4;
        public ClassGroupBox groupBox1;
        private ErrorProvider errorProvider;
        private ErrorProvider possibleErrorProvider;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label19;
        public controlName controlName;
        /// <summary>
        /// The handlers in this class only set these flags to true; clearing them is left to
        /// callers.
        /// </summary>
        public bool isModified = false;
        public bool timeChanged = false;
        private System.ComponentModel.Container components = null;
	

		public UserControlSglr()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			// Every editable field shares one Enter handler, so a FieldChanged listener receives
			// the field control itself as sender.
			textBoxFpdm.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxFphm.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxGfsbh.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxXfsbh.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxJe.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxSe.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxMw1.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxMw2.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxMw3.Enter += new EventHandler(textBoxFpdm_Enter);
			textBoxMw4.Enter += new EventHandler(textBoxFpdm_Enter);

			// Each Tag must equal a column prefix in DataTableSMLR, because the validation code
			// reads "<Tag>ERROR" and "<Tag>ERRORMESSAGE" from the row by building those names.
			textBoxFpdm.Tag = "FPDM";
			textBoxFphm.Tag = "FPHM";
			textBoxGfsbh.Tag = "GFSBH";
			textBoxXfsbh.Tag = "XFSBH";

			textBoxJe.Tag = "JE";
			textBoxSe.Tag = "SE";
			textBoxMw1.Tag = "MW1";
			textBoxMw2.Tag = "MW2";
			textBoxMw3.Tag = "MW3";
			textBoxMw4.Tag = "MW4";

			dateTimePicker1.Tag = "KPRQ";


			
			// Validation is hooked to Validated, so it runs only after focus leaves a field and
			// its value is committed, and never cancels the focus change.
			textBoxFpdm.Validated += new EventHandler(textBoxFpdm_Validating);
			textBoxFphm.Validated += new EventHandler(textBoxFpdm_Validating);
			textBoxGfsbh.Validated += new EventHandler(textBoxFpdm_Validating);
			textBoxXfsbh.Validated += new EventHandler(textBoxFpdm_Validating);

			textBoxJe.Validated += new EventHandler(textBoxFpdm_Validating);
			textBoxSe.Validated += new EventHandler(textBoxFpdm_Validating);
			textBoxMw1.Validated+= new EventHandler(textBoxFpdm_Validating);
			textBoxMw2.Validated+= new EventHandler(textBoxFpdm_Validating);
			textBoxMw3.Validated+= new EventHandler(textBoxFpdm_Validating);
			textBoxMw4.Validated+= new EventHandler(textBoxFpdm_Validating);
			
			// The picker has no Validated hookup; each ValueChanged revalidates KPRQ immediately,
			// together with the designer's dateTimePicker1_ValueChanged handler.
			dateTimePicker1.ValueChanged += new EventHandler(textBoxFpdm_Validating);

			// GotFocus passes the Tag string, not the control, as sender to OnFieldSelectChanged.
			textBoxFpdm.GotFocus += new EventHandler(textBoxFPDM_GotFocus);
			textBoxFphm.GotFocus += new EventHandler(textBoxFPDM_GotFocus);
			textBoxGfsbh.GotFocus += new EventHandler(textBoxFPDM_GotFocus);
			textBoxXfsbh.GotFocus += new EventHandler(textBoxFPDM_GotFocus);

			textBoxJe.GotFocus += new EventHandler(textBoxFPDM_GotFocus);
			textBoxSe.GotFocus += new EventHandler(textBoxFPDM_GotFocus);
			textBoxMw1.GotFocus+= new EventHandler(textBoxFPDM_GotFocus);
			textBoxMw2.GotFocus+= new EventHandler(textBoxFPDM_GotFocus);
			textBoxMw3.GotFocus+= new EventHandler(textBoxFPDM_GotFocus);
			textBoxMw4.GotFocus+= new EventHandler(textBoxFPDM_GotFocus);
			
			dateTimePicker1.GotFocus += new EventHandler(textBoxFPDM_GotFocus);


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

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            ResourceManager resources = new ResourceManager(typeof(UserControlSglr));
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxGfsbh = new System.Windows.Forms.TextBox();
            this.textBoxXfsbh = new System.Windows.Forms.TextBox();
            this.textBoxFpdm = new System.Windows.Forms.TextBox();
            this.textBoxJe = new Prisavex.Ralnevio.Forms.EditBox();
            this.textBoxFphm = new System.Windows.Forms.TextBox();
            this.textBoxSe = new Prisavex.Ralnevio.Forms.EditBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.textBoxMw1 = new System.Windows.Forms.TextBox();
            this.textBoxMw2 = new System.Windows.Forms.TextBox();
            this.textBoxMw3 = new System.Windows.Forms.TextBox();
            this.textBoxMw4 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new ClassGroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.possibleErrorProvider = new System.Windows.Forms.ErrorProvider();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "购方纳税人识别号";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = " 发  票  代  码";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(336, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 3;
            this.label4.Text = "金       额";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(392, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 16);
            this.label5.TabIndex = 4;
            this.label5.Text = "开 票 日 期";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 162);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 16);
            this.label6.TabIndex = 5;
            this.label6.Text = "销方纳税人识别号";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(368, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 16);
            this.label7.TabIndex = 6;
            this.label7.Text = "发 票 号 码";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(496, 144);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 16);
            this.label8.TabIndex = 7;
            this.label8.Text = "税       额";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(404, 80);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(16, 48);
            this.label9.TabIndex = 8;
            this.label9.Text = "密码区";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxGfsbh
            // 
            this.textBoxGfsbh.AutoSize = false;
            this.textBoxGfsbh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxGfsbh.Location = new System.Drawing.Point(120, 80);
            this.textBoxGfsbh.MaxLength = 15;
            this.textBoxGfsbh.Name = "textBoxGfsbh";
            this.textBoxGfsbh.ReadOnly = true;
            this.textBoxGfsbh.Size = new System.Drawing.Size(136, 18);
            this.textBoxGfsbh.TabIndex = 3;
            this.textBoxGfsbh.Text = "";
            this.textBoxGfsbh.TextChanged += new System.EventHandler(this.textBoxGfsbh_TextChanged);
            // 
            // textBoxXfsbh
            // 
            this.textBoxXfsbh.AutoSize = false;
            this.textBoxXfsbh.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxXfsbh.Location = new System.Drawing.Point(120, 160);
            this.textBoxXfsbh.MaxLength = 20;
            this.textBoxXfsbh.Name = "textBoxXfsbh";
            this.textBoxXfsbh.Size = new System.Drawing.Size(136, 18);
            this.textBoxXfsbh.TabIndex = 8;
            this.textBoxXfsbh.Text = "";
            this.textBoxXfsbh.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxFpdm
            // 
            this.textBoxFpdm.AutoSize = false;
            this.textBoxFpdm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFpdm.Location = new System.Drawing.Point(120, 16);
            this.textBoxFpdm.MaxLength = 10;
            this.textBoxFpdm.Name = "textBoxFpdm";
            this.textBoxFpdm.Size = new System.Drawing.Size(136, 18);
            this.textBoxFpdm.TabIndex = 0;
            this.textBoxFpdm.Text = "1111111111";
            this.textBoxFpdm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFpdm_KeyPress);
            this.textBoxFpdm.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxJe
            // 
            this.textBoxJe.AutoSize = false;
            this.textBoxJe.IsModified = false;
            this.textBoxJe.Location = new System.Drawing.Point(312, 160);
            this.textBoxJe.Name = "textBoxJe";
            this.textBoxJe.NullIfZero = false;
            this.textBoxJe.Size = new System.Drawing.Size(120, 18);
            this.textBoxJe.TabIndex = 9;
            this.textBoxJe.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxFphm
            // 
            this.textBoxFphm.AutoSize = false;
            this.textBoxFphm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFphm.Location = new System.Drawing.Point(472, 16);
            this.textBoxFphm.MaxLength = 8;
            this.textBoxFphm.Name = "textBoxFphm";
            this.textBoxFphm.Size = new System.Drawing.Size(136, 18);
            this.textBoxFphm.TabIndex = 1;
            this.textBoxFphm.Text = "11111111";
            this.textBoxFphm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFphm_KeyPress);
            this.textBoxFphm.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxSe
            // 
            this.textBoxSe.AutoSize = false;
            this.textBoxSe.IsModified = false;
            this.textBoxSe.Location = new System.Drawing.Point(472, 160);
            this.textBoxSe.Name = "textBoxSe";
            this.textBoxSe.NullIfZero = false;
            this.textBoxSe.Size = new System.Drawing.Size(136, 18);
            this.textBoxSe.TabIndex = 10;
            this.textBoxSe.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "yyyy年MM月dd日";
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new System.Drawing.Point(472, 38);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(136, 21);
            this.dateTimePicker1.TabIndex = 2;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // textBoxMw1
            // 
            this.textBoxMw1.AutoSize = false;
            this.textBoxMw1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMw1.Location = new System.Drawing.Point(440, 67);
            this.textBoxMw1.MaxLength = 27;
            this.textBoxMw1.Name = "textBoxMw1";
            this.textBoxMw1.Size = new System.Drawing.Size(168, 18);
            this.textBoxMw1.TabIndex = 4;
            this.textBoxMw1.Text = "111111111122222222223333333";
            this.textBoxMw1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxMw2
            // 
            this.textBoxMw2.AutoSize = false;
            this.textBoxMw2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMw2.Location = new System.Drawing.Point(440, 84);
            this.textBoxMw2.MaxLength = 27;
            this.textBoxMw2.Name = "textBoxMw2";
            this.textBoxMw2.Size = new System.Drawing.Size(168, 18);
            this.textBoxMw2.TabIndex = 5;
            this.textBoxMw2.Text = "";
            this.textBoxMw2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxMw3
            // 
            this.textBoxMw3.AutoSize = false;
            this.textBoxMw3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMw3.Location = new System.Drawing.Point(440, 101);
            this.textBoxMw3.MaxLength = 27;
            this.textBoxMw3.Name = "textBoxMw3";
            this.textBoxMw3.Size = new System.Drawing.Size(168, 18);
            this.textBoxMw3.TabIndex = 6;
            this.textBoxMw3.Text = "";
            this.textBoxMw3.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBoxMw4
            // 
            this.textBoxMw4.AutoSize = false;
            this.textBoxMw4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMw4.Location = new System.Drawing.Point(440, 118);
            this.textBoxMw4.MaxLength = 27;
            this.textBoxMw4.Name = "textBoxMw4";
            this.textBoxMw4.Size = new System.Drawing.Size(168, 18);
            this.textBoxMw4.TabIndex = 7;
            this.textBoxMw4.Text = "";
            this.textBoxMw4.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBoxMw3);
            this.groupBox1.Controls.Add(this.textBoxMw1);
            this.groupBox1.Controls.Add(this.dateTimePicker1);
            this.groupBox1.Controls.Add(this.textBoxSe);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textBoxFphm);
            this.groupBox1.Controls.Add(this.textBoxGfsbh);
            this.groupBox1.Controls.Add(this.textBoxJe);
            this.groupBox1.Controls.Add(this.textBoxFpdm);
            this.groupBox1.Controls.Add(this.textBoxXfsbh);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBoxMw2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBoxMw4);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(632, 200);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            // 
            // label19
            // 
            this.label19.BackColor = System.Drawing.Color.Black;
            this.label19.Location = new System.Drawing.Point(400, 64);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(1, 77);
            this.label19.TabIndex = 21;
            this.label19.Text = "label19";
            // 
            // label18
            // 
            this.label18.BackColor = System.Drawing.Color.Black;
            this.label18.Location = new System.Drawing.Point(424, 64);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(1, 77);
            this.label18.TabIndex = 20;
            this.label18.Text = "label18";
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label17.Location = new System.Drawing.Point(292, 162);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(16, 16);
            this.label17.TabIndex = 19;
            this.label17.Text = "￥";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label16.Location = new System.Drawing.Point(450, 162);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(16, 16);
            this.label16.TabIndex = 18;
            this.label16.Text = "￥";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Black;
            this.label15.Location = new System.Drawing.Point(440, 141);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(1, 44);
            this.label15.TabIndex = 17;
            this.label15.Text = "label15";
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.Black;
            this.label14.Location = new System.Drawing.Point(280, 141);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(1, 44);
            this.label14.TabIndex = 16;
            this.label14.Text = "label14";
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Black;
            this.label13.Location = new System.Drawing.Point(8, 64);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(1, 121);
            this.label13.TabIndex = 15;
            this.label13.Text = "label13";
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(617, 64);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(1, 121);
            this.label12.TabIndex = 14;
            this.label12.Text = "label12";
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Black;
            this.label11.Location = new System.Drawing.Point(8, 140);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(610, 1);
            this.label11.TabIndex = 13;
            this.label11.Text = "label11";
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(8, 184);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(610, 1);
            this.label10.TabIndex = 12;
            this.label10.Text = "label10";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(8, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(610, 1);
            this.label1.TabIndex = 11;
            this.label1.Text = "label1";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider.Icon")));
            // 
            // possibleErrorProvider
            // 
            this.possibleErrorProvider.ContainerControl = this;
            this.possibleErrorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("possibleErrorProvider.Icon")));
            // 
            // UserControlSglr
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox1);
            this.Name = "UserControlSglr";
            this.Size = new System.Drawing.Size(632, 200);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			this.isModified =true;
		}

		/// <summary>
		/// timeChanged lets callers tell a date edit apart from other edits, which set only
		/// isModified.
		/// </summary>
		private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
		{
			this.timeChanged = true;
			this .isModified  = true ;
		}

		/// <summary>
		/// Setting Handled to true drops the keystroke, so only digits and backspace ('\b') reach
		/// the box. Char.IsDigit accepts any Unicode decimal digit, not only ASCII 0–9.
		/// </summary>
		private void textBoxFpdm_KeyPress(object sender, KeyPressEventArgs e)
		{
			if( Char.IsDigit(e.KeyChar) || e.KeyChar.Equals('\b'))
				e.Handled=false;
			else
				e.Handled = true;
		}
		private void textBoxFphm_KeyPress(object sender, KeyPressEventArgs e)
		{
			if( Char.IsDigit(e.KeyChar) || e.KeyChar.Equals('\b'))
				e.Handled=false;
			else
				e.Handled = true;		
		}

		private void textBoxGfsbh_TextChanged(object sender, EventArgs e)
		{
			isModified = true;
		}
	
		[Browsable(false)]
		public string GFSBH
		{
			get {return textBoxGfsbh.Text;}
			set {textBoxGfsbh.Text = value;}
		}

		[Browsable(false)]
		public string XFSBH
		{
			get {return textBoxXfsbh.Text;}
			set {textBoxXfsbh.Text = value;}
		}


		[Browsable(false)]
		public string FPDM
		{
			get {return textBoxFpdm.Text;}
			set {textBoxFpdm.Text = value;}
		}

		[Browsable(false)]
		public string FPHM
		{
			get {return textBoxFphm.Text;}
			set {textBoxFphm.Text = value;}
		}

		/// <summary>
		/// JE and SE read and write the EditBox Value as a decimal instead of its text.
		/// </summary>
		[Browsable(false)]
		public decimal JE
		{
			get {return textBoxJe.Value;}
			set {textBoxJe.Value = value;}
		}

		[Browsable(false)]
		public decimal SE
		{
			get {return textBoxSe.Value;}
			set {textBoxSe.Value = value;}
		}

		[Browsable(false)]
		public System.DateTime KPRQ
		{
			get {return dateTimePicker1.Value;}
			set {dateTimePicker1.Value = value;}
		}
		[Browsable(false)]
		public string MW1
		{
			get {return textBoxMw1.Text;}
		}
		[Browsable(false)]
		public string MW2
		{
			get {return textBoxMw2.Text;}
		}
		[Browsable(false)]
		public string MW3
		{
			get {return textBoxMw3.Text;}
		}
		[Browsable(false)]
		public string MW4
		{
			get {return textBoxMw4.Text;}
		}
		[Browsable(false)]
		public string MW
		{
			// The combined value is the four boxes joined in order, so the result is empty when
			// all four are empty.
			get 
			{
				return textBoxMw1.Text +textBoxMw2.Text +textBoxMw3.Text +textBoxMw4.Text;
			}
			set 
			{
				// Only lengths 84 and 108 are split, into four equal quarters. For example, 108
				// gives Substring(0,27), (27,27), (54,27) and (81,27), and 84 gives quarters of
				// 21. Any other length clears all four boxes. The value must not be null, because
				// Length is read first.
				if(value.Length==84||value.Length==108)
				{
					textBoxMw1.Text = value.Substring(0,value.Length/4);
					textBoxMw2.Text = value.Substring(value.Length/4,value.Length/4);
					textBoxMw3.Text = value.Substring(value.Length/2,value.Length/4);
					textBoxMw4.Text = value.Substring(value.Length*3/4,value.Length/4);
				}
				else
				{
					textBoxMw1.Text = String.Empty;
					textBoxMw2.Text = String.Empty;
					textBoxMw3.Text = String.Empty;
					textBoxMw4.Text = String.Empty;
				}
			}
		}
		/// <summary>
		/// Raised from the shared Enter handler with the entered control as sender.
		/// </summary>
		public event System.EventHandler FieldChanged;

		private void textBoxFpdm_Enter(object sender, EventArgs e)
		{
			if(FieldChanged != null)
				FieldChanged(sender,e);
		}

		/// <summary>
		/// Maps each field control to a fixed index from 1 to 11 by reference comparison. Any other
		/// object returns 0, and a null argument cannot be compared because Equals is called on it.
		/// </summary>
		public int GetImageRect( object fieldControl )
		{
			if( fieldControl.Equals(textBoxGfsbh) )
				return 1;

			else if( fieldControl.Equals(textBoxXfsbh) )
				return 2;

			else if( fieldControl.Equals(textBoxFpdm) )
				return 3;

			else if( fieldControl.Equals(textBoxFphm) )
				return 4;

			else if( fieldControl.Equals(textBoxJe) )
				return 5;

			else if( fieldControl.Equals(textBoxSe) )
				return 6;

			else if( fieldControl.Equals(dateTimePicker1) )
				return 7;

			else if( fieldControl.Equals(textBoxMw1) )
				return 8;

			else if( fieldControl.Equals(textBoxMw2) )
				return 9;

			else if( fieldControl.Equals(textBoxMw3) )
				return 10;

			else if( fieldControl.Equals(textBoxMw4) )
				return 11;

			else
				return 0;

		}
		private DataRow dataRow;
		[Browsable(false)]
		public DataRow DataRow
		{
			// Every read copies all current control values into the same row, so the row is always
			// fresh but each access overwrites any value written to those columns directly.
			get
			{
				// The row is created once and then reused; after the setter assigns a new row,
				// that row is refilled on the next read.
				if(dataRow==null)
					dataRow = this.DataTableSMLR.NewRow();
				
				// The null-conditional gives null for ZHH when there is no current account.
				dataRow["ZHH"]= Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().CurrentAccount?.Dzbszhh;
				dataRow["GFSBH"] = GFSBH;
				dataRow["XFSBH"] = XFSBH;
				
				dataRow["FPDM"] = FPDM;
				dataRow["FPHM"] = FPHM;
				
				dataRow["JE"] = JE ;
				dataRow["SE"] = SE;
				dataRow["KPRQ"] = KPRQ;
				
				dataRow["MW1"] = MW1;
				dataRow["MW2"] = MW2;
				dataRow["MW3"] = MW3;
				dataRow["MW4"] = MW4;
				dataRow["MW"] = MW;
				// LRSJ is set to today's date with no time, and it changes on every read.
				dataRow["LRSJ"] = System.DateTime.Today;
								
				return dataRow;
			}
			set
			{
				dataRow = value;
			}
		}

		/// <summary>
		/// Clears both providers for all eleven fields, so no error or possible-error icon remains.
		/// </summary>
		public void ClearError()
		{
			Control[] cs = {textBoxJe,textBoxMw1,textBoxMw2,textBoxMw3,textBoxMw4,
							   textBoxSe,textBoxXfsbh,textBoxGfsbh,textBoxFphm,
							   textBoxFpdm,dateTimePicker1};
			foreach(Control c in cs)
			{
				this.possibleErrorProvider.SetError(c,String.Empty);
				errorProvider.SetError(c,String.Empty);
			}
		}

		/// <summary>
		/// Both table validations run on a freshly filled row, and then each field's icon is set
		/// from its own error columns.
		/// </summary>
		public void ValidateRow(bool validateDatabase,bool validateDBMW,bool validateDBFPDMFPHM)
		{
			this.DataTableSMLR.ValidateData(this.DataRow);
			this.DataTableSMLR.ValidateDatabase(this.DataRow);
			


			Control[] cs = {textBoxJe,textBoxMw1,textBoxMw2,textBoxMw3,textBoxMw4,
							   textBoxSe,textBoxXfsbh,textBoxGfsbh,textBoxFphm,
							   textBoxFpdm,dateTimePicker1};
			foreach(Control c in cs)
			{
				// Each this.DataRow access refills the row; the error columns read here are not
				// among the copied columns, so they survive the refill.
				string error = this.DataRow[(c.Tag as String)+"ERROR"] as String;
				string errorMessage = this.DataRow[(c.Tag as String)+"ERRORMESSAGE"] as String;
				// "2" shows the message as a possible error and clears the hard error; any other
				// value does the opposite, so a field never shows both icons.
				if(error == "2")
				{
					this.possibleErrorProvider.SetError(c,errorMessage);
					this.errorProvider.SetError(c,String.Empty);
				}
				else
				{
					this.possibleErrorProvider.SetError(c,string.Empty);
					this.errorProvider.SetError(c,errorMessage);
				}
			}
		}

		/// <summary>
		/// Returns false when the row has hard errors, and asks Yes/No when it has only possible
		/// errors. No is the default button, so pressing Enter cancels.
		/// </summary>
		public bool CanSave(bool validateDatabase,bool validateDBMW,bool validateDBFPDMFPHM)
		{
			this.ValidateRow(validateDatabase,validateDBMW,validateDBFPDMFPHM);
			// This uses the dataRow field directly; ValidateRow has already created it through the
			// DataRow getter, so it is not null here.
			if(this.DataTableSMLR.IsRowError(this.dataRow))
			{
				string error = "发票信息错误！\r";
				foreach(string msg in this.DataTableSMLR.GetRowErrorList(this.dataRow))
					error += "\r" + msg;
				// Table-level RowError text is added after the per-column messages when it is
				// non-empty.
				if(dataRow.RowError !=String.Empty)
					error += "\r" + dataRow.RowError;
				MessageBox.Show(this,error,Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			else if(this.DataTableSMLR.IsRowPossibleError(this.dataRow))
			{
				string error = "发票信息可能存在错误！\r";
				foreach(string msg in this.DataTableSMLR.GetRowPossibleErrorList(this.dataRow))
					error += "\r" + msg;
				error += "\r\r是否继续？";
				if(MessageBox.Show(this,error,Application.ProductName,
					MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.No)
					return false;
				else
					return true;
			}
			else
				return true;
		}

		/// <summary>
		/// Runs only the check for the sender's Tag and then updates that field's two icons by the
		/// same "2" rule as ValidateRow.
		/// </summary>
		private void textBoxFpdm_Validating(object sender, System.EventArgs e)
		{
			Control textBox = sender as Control;
			#region 常规错误
			switch(textBox.Tag as String)
			{
				case "FPDM":
					this.DataTableSMLR.ValidateFPDM(this.DataRow);
					break;
				case "FPHM":
					this.DataTableSMLR.ValidateFPHM(this.DataRow);
					break;
				case "GFSBH":
					this.DataTableSMLR.ValidateGFSBH(this.DataRow);
					break;
				case "XFSBH":
					this.DataTableSMLR.ValidateXFSBH(this.DataRow);
					break;
				case "JE":
					this.DataTableSMLR.ValidateJE(this.DataRow);
					break;
				// SE validation also reruns the JE check, so the JE box's icons are refreshed here
				// as well as the SE box's.
				case "SE":
					this.DataTableSMLR.ValidateJE(this.DataRow);
					this.DataTableSMLR.ValidateSE(this.DataRow);
					string jeError = this.DataRow["JEERROR"] as String;
					string jeErrorMessage = this.DataRow["JEERRORMESSAGE"] as String;
					if(jeError == "2")
					{
						this.possibleErrorProvider.SetError(this.textBoxJe,jeErrorMessage);
						this.errorProvider.SetError(this.textBoxJe,String.Empty);
					}
					else
					{
						this.possibleErrorProvider.SetError(this.textBoxJe,string.Empty);
						this.errorProvider.SetError(this.textBoxJe,jeErrorMessage);
					}
					break;
				case "MW1":
				case "MW2":
				case "MW3":
				case "MW4":
				case "MW":
					this.DataTableSMLR.ValidateMW(this.DataRow);
					break;
				case "KPRQ":
					this.DataTableSMLR.ValidateKPRQ(this.DataRow);
					break;
				case "FPZLDM":
					this.DataTableSMLR.ValidateFPZL(this.DataRow);
					break;
			}
			#endregion
			// The shared block after the switch applies to every Tag, including JE, KPRQ and the
			// four MW boxes.
			string error = this.DataRow[(textBox.Tag as string) + "ERROR"] as String;
			string errorMessage = this.DataRow[(textBox.Tag as string ) + "ERRORMESSAGE"] as String;
			if(error == "2")
			{
				this.possibleErrorProvider.SetError((Control)textBox,errorMessage);
				this.errorProvider.SetError((Control)textBox,String.Empty);
			}
			else
			{
				this.possibleErrorProvider.SetError((Control)textBox,String.Empty);
				this.errorProvider.SetError(textBox,errorMessage);
			}
		}

		/// <summary>
		/// Takes a zero-based index and shows it one-based in the caption; for example, 0 gives
		/// "第1张".
		/// </summary>
		public int Position
		{
			set
			{
				this.groupBox1.Text = "第" + (value+1).ToString()+"张";
			}
		}

		/// <summary>
		/// The Tag is sent as sender so listeners get the column prefix, such as "FPDM", instead of
		/// a control.
		/// </summary>
		private void textBoxFPDM_GotFocus(object sender, System.EventArgs e)
		{
			if(OnFieldSelectChanged != null)
				OnFieldSelectChanged(((Control)sender).Tag,e);
		}

		public event EventHandler OnFieldSelectChanged;
	}
}
