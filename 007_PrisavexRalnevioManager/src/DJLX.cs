/*
 * Numbers the pending-invoice grid columns in order, LXFPDM as 0 through LXRZZTMC as 11.
 */
namespace Prisavex.Ralnevio.Manager
{
	/// <summary>
	/// 底账列：待发送发票表格各列的序号（DataGridFormattableTextBoxColumn 的列号）
	/// </summary>
	public enum DJLX
	{
		LXFPDM,
		LXFPHM,
		LXXFSBH,
		LXKPRQ,
		LXJE,
		LXSE,
		LXMW,
		LXSY,
		LXSMPC,
		LXLRSJ,
		LXGFSBH,
		LXRZZTMC
	}
}
