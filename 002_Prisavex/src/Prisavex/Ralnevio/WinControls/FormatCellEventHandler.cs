namespace Prisavex.Ralnevio.WinControls
{
	/// <summary>
	/// DataGridFormattableTextBoxColumn 画每个单元格之前调用，sender 是该列。
	/// </summary>
	public delegate void FormatCellEventHandler(object sender, DataGridFormatCellEventArgs e);
}
