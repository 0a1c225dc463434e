/*
 * Declares nine enum members with explicit values zero through eight, in declaration order.
 */
#pragma warning disable 1591

namespace Prisavex.Ralnevio.App.HY {
	public enum controlName {
			Xfsbh=0,
			Fpdm=1,
			Fphm=2,
			Je=3,
			Se=4,
			Mw1=5,
			Mw2=6,
			Mw3=7,
			Mw4=8,
	}
}
