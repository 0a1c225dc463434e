using System.Windows.Forms;

namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// 可格式化的文本列：记住自己在表格样式中的列号
	/// </summary>
	public class DataGridFormattableTextBoxColumn : DataGridTextBoxColumn
	{
		private int column;

		public DataGridFormattableTextBoxColumn(int column)
		{
			this.column = column;
		}
	}
}
