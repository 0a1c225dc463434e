/*
 * A WinForms Label that can either draw only the leading characters of its text that fit its
 * bounds, or shrink its font so the text fits its width. When IsDisplayCutted is true, OnPaint
 * measures the fitting prefix and draws it itself; otherwise the base Label paints. When IsScaled
 * is true, assigning Text recomputes the font from the font captured in init, never going below
 * MinFontSize. Both constructors reach init through InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Prisavex.Ralnevio.Forms{
	[ToolboxBitmap(typeof(ScaleLabel),"app.bmp")]
	public class ScaleLabel:System.Windows.Forms.Label{
		/// <summary>
		/// Baseline font that every scaling step starts from, so repeated shrinking does not
		/// compound.
		/// </summary>
		private System.Drawing.Font initFont;
		private float minFontSize;
		private Mask masked;
		private bool isScaled;
		private bool isDisplayCutted;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// This overload does not make the SetStyle call that the parameterless constructor makes.
        /// </summary>
        public ScaleLabel(System.ComponentModel.IContainer container){
            ///
            /// 必需的设计器支持
            ///
          container.Add(this);
			InitializeComponent();
		}
		public ScaleLabel(){
			SetStyle(ControlStyles.DoubleBuffer |
				ControlStyles.CacheText |
				ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint, true);
			///
			/// 必需的设计器支持
			///
			InitializeComponent();
		}


		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing){
			if( disposing ){
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			init();
		}
		#endregion
        [Description("是否根据长度缩小。"),DefaultValue(false)]
        public bool IsScaled{
            get{return isScaled;}
            set{isScaled=value;}
        }        
		[DefaultValue(true),Description("是否根据长度截断显示的字符串。注意，Text不会变化。")]
        public bool IsDisplayCutted
        {
            get { return isDisplayCutted; }
            set { isDisplayCutted = value; }
        }
		protected override void OnPaint(PaintEventArgs e){
            if (IsDisplayCutted)
            {
                SolidBrush b = new SolidBrush(ForeColor);

               RectangleF rect = new RectangleF();
                rect.Location = new Point(-1, -1);
                rect.Width = Width+5;
                rect.Height = Height;

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;

                int charCount;
                int lineFilled;
                SizeF layoutArea = new SizeF();
                layoutArea.Width = rect.Width;
                // Rounds the layout height down to whole text lines, so a partly visible line is
                // not counted: Height 23 with Font.Height 15 gives 15.
                layoutArea.Height = ((int)Math.Floor(rect.Height) / Font.Height) * Font.Height;
                SizeF s = new SizeF();
                // charCount is how many characters of Text fit the layout area with this format;
                // only that prefix is drawn, and Text itself is left unchanged.
                s = e.Graphics.MeasureString(Text, Font, layoutArea, format, out charCount, out lineFilled);
                string txt = Text.Substring(0, charCount);//显示的字符数
                e.Graphics.DrawString(txt, Font, b, rect, format);
            }
            else
            {
                base.OnPaint(e);
            }
		}
        [DefaultValue(Mask.Default),Description("设置显示类型")]
        public Mask Masked{
            get{return masked;}
            set{
                    masked=value;
            }
        }
        /// <summary>
        /// Declared with new, so scaling runs only when Text is set through a ScaleLabel-typed
        /// reference.
        /// </summary>
        [DefaultValue("")]
        public new string Text{
            get{return base.Text;}
            set{
                base.Text=value;

                if(this.IsScaled)
                    SetLabelFont();
            }
        }
        [DefaultValue(7f)]
		public float MinFontSize {
			get{ return minFontSize; }
			set{ minFontSize=value; }
		}
        private void SetLabelFont()
        {
            IntPtr hdc;
            hdc = Handle;
            Graphics g = Graphics.FromHwnd(hdc);


            // Measures with the captured font rather than the current font, so the ratio below is
            // always relative to the original size.
            SizeF size = g.MeasureString(Text, this.initFont);
            int txtWidth = (int)(size.Width);
            if (txtWidth > this.Width)
            {
                // Scales the size by the available width, with a 3.01-pixel margin: size 12, Width
                // 100 and text width 150 give 12 × 96.99 / 150, rounded to 7.759.
                float fontSize = (float)Math.Round(this.initFont.Size * ((this.Width - 3.01) / txtWidth), 3);
                if (fontSize > this.minFontSize)
                    this.Font = new Font(this.Font.FontFamily, fontSize);
                else
                    this.Font = new Font(this.Font.FontFamily, this.minFontSize);
            }
            else
            {
                // Restores the captured font when the text already fits.
                this.Font = initFont;
            }
        }
		private void init(){
			// Captures whatever Font the control has when init runs; later changes to Font do not
			// update this baseline.
			this.initFont= Font;
		    this.MinFontSize=7;
			this.Masked=Mask.Default;
            this.IsScaled = false;
            this.IsDisplayCutted = true;
		}

    }

}
