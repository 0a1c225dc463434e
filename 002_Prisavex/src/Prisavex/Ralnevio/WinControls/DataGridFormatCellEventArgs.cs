using System;
using System.Drawing;

namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// 单元格格式：事件处理程序可改字体、对齐方式，或要求在单元格四周画框。
	/// </summary>
	public class DataGridFormatCellEventArgs : EventArgs
	{
		private int row;

		/// <summary>
		/// 字体；为 null 时用表格的字体
		/// </summary>
		public Font TextFont;

		/// <summary>
		/// 文字的水平对齐；初值取自列的 Alignment
		/// </summary>
		public StringAlignment ContentAlignment;

		/// <summary>
		/// 为 true 时在单元格四周画 RectColor 颜色的框
		/// </summary>
		public bool PrintRect;

		public Color RectColor = Color.Red;

		public DataGridFormatCellEventArgs(int row, StringAlignment contentAlignment)
		{
			this.row = row;
			this.ContentAlignment = contentAlignment;
		}

		/// <summary>
		/// 要画的行（数据源中的行号）
		/// </summary>
		public int Row
		{
			get { return row; }
		}
	}
}
