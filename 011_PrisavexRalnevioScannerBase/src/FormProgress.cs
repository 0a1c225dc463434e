/*
 * Borderless, centred wait window that stays off the taskbar, with a panel holding an image and a
 * short wait label. A second label telling the user to press Esc to cancel exists but starts
 * hidden, and the key handlers do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.ScannerBase
{
	public class FormProgress : Form
	{
		private Panel panel1;

		private Label label1;

		private Label label2;

		private PictureBox pictureBox1;

		private Container components = null;

		public FormProgress()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void FormProgress_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		private void FormProgress_KeyUp(object sender, KeyEventArgs e)
		{
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormProgress));
			this.panel1 = new Panel();
			this.label2 = new Label();
			this.label1 = new Label();
			this.pictureBox1 = new PictureBox();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			this.panel1.BorderStyle = BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(192, 50);
			this.panel1.TabIndex = 0;
			this.label2.ForeColor = SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(100, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "按Esc取消";
			this.label2.Visible = false;
			this.label1.Font = new System.Drawing.Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.label1.Location = new System.Drawing.Point(32, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "请稍候...";
			this.pictureBox1.Dock = DockStyle.Fill;
			this.pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(190, 48);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			base.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = SystemColors.Control;
			base.ClientSize = new System.Drawing.Size(192, 50);
			base.Controls.Add(this.panel1);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "FormProgress";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "FormProgress";
			this.KeyPress += FormProgress_KeyPress;
			this.KeyUp += FormProgress_KeyUp;
			this.panel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private void label1_Click(object sender, EventArgs e)
		{
		}
	}
}
