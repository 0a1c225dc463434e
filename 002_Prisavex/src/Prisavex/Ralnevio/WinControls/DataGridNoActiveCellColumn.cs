/*
 * A text column whose Edit override does nothing, so the grid never opens its TextBox editor over
 * a cell; clicking only moves the selection.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// 不显示编辑框的文本列：单击单元格只选中行，不进入编辑状态（台帐表格都是只读的）。
	/// </summary>
	public class DataGridNoActiveCellColumn : DataGridTextBoxColumn
	{
		public DataGridNoActiveCellColumn()
		{
		}

		/// <summary>
		/// 不打开单元格的编辑框
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
		}
	}
}
