/*
 * A borderless, maximized black form shows a caller-supplied bitmap in a docked PictureBox. Zoom
 * mode scales it to fit without distortion. Clicking the picture or pressing any key closes the
 * form. KeyPreview lets key presses reach the form even while the picture box has focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// 全屏查看发票全图：图片按屏幕大小缩放（不变形）；单击或按任意键关闭。
	/// </summary>
	public class FormImageFullScreen : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 所看图片的文件（调用者据此判断图片是否还在）
		/// </summary>
		public string theFileImageName;

		public FormImageFullScreen(Bitmap image)
		{
			InitializeComponent();
			// The form holds the caller's bitmap, so the caller must keep it undisposed while the
			// form is shown.
			this.pictureBox1.Image = image;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// 图片属于调用者，由调用者释放
				this.pictureBox1.Image = null;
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
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Black;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(640, 480);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// FormImageFullScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "FormImageFullScreen";
			this.ShowInTaskbar = false;
			this.Text = "发票全图";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormImageFullScreen_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FormImageFullScreen_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key, including a lone modifier such as Shift, closes the form.
			this.Close();
		}
	}
}
