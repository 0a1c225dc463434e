/*
 * Loads icons, bitmaps and image strips from the manifest resources of the assembly that defines
 * the given type, so the name must be the full manifest resource name. The public overloads
 * forward to two protected workers and pass a flag that says whether to make one colour
 * transparent. When the flag is false, the Point(0,0) they pass is never read.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Crownwood.Magic.Common
{
	public class ResourceHelper
	{
		public static Icon LoadIcon(Type assemblyType, string iconName)
		{
			Assembly assembly = Assembly.GetAssembly(assemblyType);
			Stream manifestResourceStream = assembly.GetManifestResourceStream(iconName);
			
			return new Icon(manifestResourceStream);
		}

		/// <summary>
		/// The icon is loaded whole, then a new Icon of the requested size is built from it, which
		/// picks the closest-sized image the icon holds.
		/// </summary>
		public static Icon LoadIcon(Type assemblyType, string iconName, Size iconSize)
		{
			Icon icon = LoadIcon(assemblyType, iconName);
			return new Icon(icon, iconSize);
		}

		public static Bitmap LoadBitmap(Type assemblyType, string imageName) 
		{
			return LoadBitmap(assemblyType, imageName, false, new Point(0,0));
		}
		
		public static Bitmap LoadBitmap(Type assemblyType, string imageName, Point transparentPixel) 
		{
			return LoadBitmap(assemblyType, imageName, true, transparentPixel);
		}
		
		public static ImageList LoadBitmapStrip(Type assemblyType, string imageName, Size imageSize)
		{
			return LoadBitmapStrip(assemblyType, imageName, imageSize, false, new Point(0,0));
		}
		
		public static ImageList LoadBitmapStrip(Type assemblyType, string imageName, Size imageSize, Point transparentPixel)
		{
			return LoadBitmapStrip(assemblyType, imageName, imageSize, true, transparentPixel);
		}
		
		protected static Bitmap LoadBitmap(Type assemblyType, string imageName, 
											bool makeTransparent, Point transparentPixel)
		{
			Assembly assembly = Assembly.GetAssembly(assemblyType);
			Stream manifestResourceStream = assembly.GetManifestResourceStream(imageName);

			Bitmap bitmap = new Bitmap(manifestResourceStream);

			if(makeTransparent == true)
			{
				// The colour found at transparentPixel becomes transparent everywhere in the
				// bitmap. The point must lie inside the bitmap, or GetPixel throws.
				Color pixel = bitmap.GetPixel(transparentPixel.X, transparentPixel.Y);
				bitmap.MakeTransparent(pixel);
			}

			return bitmap;
		}
		
		protected static ImageList LoadBitmapStrip(Type assemblyType, string imageName, Size imageSize,
													bool makeTransparent, Point transparentPixel)
		{
			ImageList imageList = new ImageList();
			// ImageSize is set before AddStrip because AddStrip cuts the bitmap into images of
			// this width; for example, a 64x16 strip with a 16x16 size gives 4 images.
			imageList.ImageSize = imageSize;

			Assembly assembly = Assembly.GetAssembly(assemblyType);
			Stream manifestResourceStream = assembly.GetManifestResourceStream(imageName);

			Bitmap bitmap = new Bitmap(manifestResourceStream);

			if(makeTransparent == true)
			{
				Color pixel = bitmap.GetPixel(transparentPixel.X, transparentPixel.Y);
				bitmap.MakeTransparent(pixel);
			}

			imageList.Images.AddStrip(bitmap);

			return imageList;
		}
	}
}
