using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// 扩展Form基类(可显示背景渐变颜色)
	/// </summary>
	public class GradientForm : System.Windows.Forms.Form
	{
		private LinearGradientBrush backGroundBrush;
		private System.ComponentModel.Container components = null;
		private System.Drawing.Color highColor=SystemColors.Control;
		private System.Drawing.Color lowColor=SystemColors.Control;

		public GradientForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, ResizeRedraw
			// repaints the whole form on resize, and double buffering keeps the gradient from
			// flickering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			UpdateStyles();

			//Create the background brush.
			CreateGradientBrush();			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "GradientForm";
		}
		#endregion

		[Description("窗体渐变颜色High")]
		[Browsable(true)]
		public Color HighColor
		{
			get{return highColor;}
			set{
				highColor=value;
				CreateGradientBrush();
				Invalidate();
			}
		}

		[Browsable(true),Description("窗体渐变颜色Low")]
		public Color LowColor
		{
			get { return lowColor; }
			set{
				lowColor=value;
				CreateGradientBrush();
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			//Draw the background brush.
			e.Graphics.FillRectangle(backGroundBrush,DisplayRectangle);
			// The gradient is filled first so Paint handlers draw on top of it.
			base.OnPaint(e);
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			CreateGradientBrush();
		}

		protected void CreateGradientBrush()
		{
			//Check for no width or heights.
			if((DisplayRectangle.Width==0) || (DisplayRectangle.Height==0)) return;

			// Each resize or colour change builds a new brush, so the old one is released here.
			if(backGroundBrush != null) backGroundBrush.Dispose();

			backGroundBrush=new LinearGradientBrush(
				DisplayRectangle,
				HighColor,
				LowColor,LinearGradientMode.ForwardDiagonal);
		}

	}//End of Class
}//End nameSpace
