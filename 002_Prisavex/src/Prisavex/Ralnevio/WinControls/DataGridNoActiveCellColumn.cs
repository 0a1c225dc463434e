using System.Drawing;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// 不显示活动单元格的文本列：单击单元格时不进入编辑框，整行保持只读显示。
	/// </summary>
	public class DataGridNoActiveCellColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
		}
	}
}
