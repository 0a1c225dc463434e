/*
 * Declares nine enum members whose implicit values run zero through eight in declaration order.
 */
namespace Prisavex.Ralnevio.App
{
	public enum controlName
	{
		Xfsbh,
		Fpdm,
		Fphm,
		Je,
		Se,
		Mw1,
		Mw2,
		Mw3,
		Mw4	
	}
}
