/*
 * Cuts the area of one invoice field out of a scanned invoice image. Field positions come from one
 * of two fixed tables, chosen by FPZLDM. They are measured on a 2500×1900 page and scaled to the
 * real image size. Each public SetBitmap method calls Crop with its field's key, and SetBitmapMW
 * works out a taller crop from the MW and MWEND rows. FPZLDM is read on every call, so set it
 * before cropping.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Prisavex.Ralnevio.App.HY
{
	/// <summary>
	/// 从发票全图上截取某个字段所在的一块，供发票修改窗口对照。字段的位置按发票种类 FPZLDM
	/// 取（与 FormFpxg 滚动全图时用的位置相同），量在 2500×1900 的扫描图上，按实际图的大小折算。
	/// </summary>
	public class GetSubBitMap
	{
		private const float PageWidth = 2500f;
		private const float PageHeight = 1900f;

		/// <summary>
		/// 截下的一块宽为全图的 0.3，高宽比与修改窗口的图片框一样（694×168）
		/// </summary>
		private const float CropWidth = 0.3f;
		private const float CropAspect = 168f / 694f;

		/// <summary>
		/// 公路、内河货物运输业统一发票(代开) 的字段位置
		/// </summary>
		private static readonly Hashtable layout02 = Layout(new object[] {
			"FPDM", 1842, 166, "FPHM", 1791, 275, "KPRQ", 97, 281, "FPZL", 718, 101,
			"XFSBH", 1604, 800, "GFSBH", 379, 999, "JE", 358, 1511, "SE", 1485, 1786,
			"SWJGDM", 1438, 989, "MW", 1320, 400, "MWEND", 1320, 632, "JQBH", 281, 597 });

		/// <summary>
		/// 货物运输业增值税专用发票的字段位置，其它种类也用它
		/// </summary>
		private static readonly Hashtable layout08 = Layout(new object[] {
			"FPDM", 261, 80, "FPHM", 1725, 85, "KPRQ", 1853, 221, "FPZL", 838, 47,
			"XFSBH", 390, 380, "GFSBH", 390, 560, "JE", 249, 1410, "SE", 1092, 1410,
			"SWJGDM", 368, 1770, "MW", 1345, 350, "MWEND", 1345, 593, "JQBH", 1808, 1410 });

		private Bitmap image;

		/// <summary>
		/// 发票种类代码，决定字段的位置
		/// </summary>
		public string FPZLDM;

		public GetSubBitMap(Bitmap image)
		{
			this.image = image;
		}

		/// <summary>
		/// Reads the array as name, x, y triples. The coordinates must be boxed ints, because they
		/// are unboxed with (int).
		/// </summary>
		private static Hashtable Layout(object[] points)
		{
			Hashtable layout = new Hashtable();
			for (int i = 0; i < points.Length; i += 3)
				layout[points[i]] = new Point((int)points[i + 1], (int)points[i + 2]);
			return layout;
		}

		private Hashtable layout
		{
			// Only "02" selects layout02. Any other code, including null, uses layout08.
			get { return FPZLDM == "02" ? layout02 : layout08; }
		}

		/// <summary>
		/// 从字段 field 的位置起截一块；height 为 0 时按图片框的高宽比
		/// </summary>
		private Bitmap Crop(string field, float height)
		{
			if (image == null)
				return null;
			Point point = (Point)layout[field];
			// Page coordinates are scaled in proportion to the image. For example, on a 1250×950
			// image, FPDM in layout08 at (261, 80) starts at (130, 40), the width is 375, and the
			// default height is (int)(375 × 168/694) = 90.
			int width = (int)(image.Width * CropWidth);
			Rectangle rect = new Rectangle((int)(point.X / PageWidth * image.Width), (int)(point.Y / PageHeight * image.Height),
				width, height > 0 ? (int)(height / PageHeight * image.Height) : (int)(width * CropAspect));
			// Clips the rectangle to the image so Clone never gets an area outside it. For
			// example, SE in layout02 sits at y 1786 on a 2500×1900 image with a height of 181, so
			// it is cut to 114 rows. An empty intersection returns null.
			rect.Intersect(new Rectangle(0, 0, image.Width, image.Height));
			if (rect.Width <= 0 || rect.Height <= 0)
				return null;
			return image.Clone(rect, image.PixelFormat);
		}

		public Bitmap SetBitmapFPDM() { return Crop("FPDM", 0); }
		public Bitmap SetBitmapFPHM() { return Crop("FPHM", 0); }
		public Bitmap SetBitmapGFSBH() { return Crop("GFSBH", 0); }
		public Bitmap SetBitmapXFSBH() { return Crop("XFSBH", 0); }
		public Bitmap SetBitmapJE() { return Crop("JE", 0); }
		public Bitmap SetBitmapSE() { return Crop("SE", 0); }
		public Bitmap SetBitmapKPRQ() { return Crop("KPRQ", 0); }
		public Bitmap SetBitmapJQBH() { return Crop("JQBH", 0); }
		public Bitmap SetBitmapSWJGDM() { return Crop("SWJGDM", 0); }
		public Bitmap SetBitmapFPZL() { return Crop("FPZL", 0); }

		/// <summary>
		/// 密文区：从第一行到最后一行之下
		/// </summary>
		public Bitmap SetBitmapMW()
		{
			Point first = (Point)layout["MW"];
			Point last = (Point)layout["MWEND"];
			// The height runs from MW to MWEND plus 80 page units. In layout08 that is 593 − 350 +
			// 80 = 323, which Crop then scales by the image height.
			return Crop("MW", last.Y - first.Y + 80);
		}
	}
}
