/*
 * Paints each cell itself rather than through the base text column. For every cell it builds a
 * fresh DataGridFormatCellEventArgs carrying the row and the column's alignment, and lets
 * SetCellFormat handlers change the font, alignment or frame. It then fills the background and
 * draws the text from GetText on a single vertically centred line. Last, it draws the optional
 * frame. Because the args are new per cell, a handler's change to one cell never carries over to
 * the next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// 可按单元格设置格式的文本列：画每个单元格前触发 SetCellFormat，由处理程序决定字体、
	/// 对齐方式和是否画框。
	/// </summary>
	public class DataGridFormattableTextBoxColumn : DataGridNoActiveCellColumn
	{
		/// <summary>
		/// 该列在表格布局中的序号
		/// </summary>
		private int column;

		public event FormatCellEventHandler SetCellFormat;

		public DataGridFormattableTextBoxColumn(int column)
		{
			this.column = column;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			DataGridFormatCellEventArgs e = new DataGridFormatCellEventArgs(rowNum, ToStringAlignment(this.Alignment));
			if (SetCellFormat != null)
				SetCellFormat(this, e);

			g.FillRectangle(backBrush, bounds);
			string text = GetText(GetColumnValueAtRow(source, rowNum));
			Font font = e.TextFont;
			// Font falls back from the handler's choice to the grid's font, then to
			// Control.DefaultFont while the column is not yet attached to a grid.
			if (font == null)
				font = this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null
					? this.DataGridTableStyle.DataGrid.Font : Control.DefaultFont;
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Alignment = e.ContentAlignment;
				format.LineAlignment = StringAlignment.Center;
				if (alignToRight)
					format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				// Insets the text by 2 pixels on each side; Math.Max keeps the width at 0 for
				// cells narrower than 4 pixels.
				RectangleF textBounds = new RectangleF(bounds.X + 2, bounds.Y, Math.Max(0, bounds.Width - 4), bounds.Height);
				g.DrawString(text, font, foreBrush, textBounds, format);
			}
			if (e.PrintRect)
				using (Pen pen = new Pen(e.RectColor))
					g.DrawRectangle(pen, bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
		}

		/// <summary>
		/// 单元格的文字：空值为 NullText，可格式化的值按 Format 和 FormatInfo
		/// </summary>
		private string GetText(object value)
		{
			if (value == null || value == DBNull.Value)
				return this.NullText;
			IFormattable formattable = value as IFormattable;
			// An empty Format falls through to plain ToString; with Format "N2", a decimal 1234.5
			// is shown as 1,234.50 under an invariant-style FormatInfo.
			if (formattable != null && this.Format != null && this.Format.Length > 0)
				return formattable.ToString(this.Format, this.FormatInfo);
			return value.ToString();
		}

		private static StringAlignment ToStringAlignment(HorizontalAlignment alignment)
		{
			// Left, and any other value, maps to Near.
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					return StringAlignment.Center;
				case HorizontalAlignment.Right:
					return StringAlignment.Far;
				default:
					return StringAlignment.Near;
			}
		}
	}
}
