/*
 * Draws a black diagonal from the top-left to the bottom-right corner, and ResizeRedraw makes the
 * whole control repaint on resize so the line follows the new size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.Forms
{
	/// <summary>
	/// 斜线控件：从左上角到右下角画一条斜线（打印时 BasicFun 同样画出）
	/// </summary>
	public class UserControlSlash : UserControl
	{
		public UserControlSlash()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawLine(Pens.Black, 0, 0, Width - 1, Height - 1);
		}
	}
}
