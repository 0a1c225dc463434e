using System.Drawing;

namespace Crownwood.Magic.Common
{
	/// <summary>
	/// Defines a static helper class for returning colors based upon passed colors.
	/// </summary>
	public class ColorHelper
	{
		/// <summary>
		/// Return a color for the tab background given a base color
		/// </summary>
		public static Color TabBackgroundFromBaseColor(Color backColor)
		{
			Color ret;

			// Check for the 16 color special case
			if ((backColor.R == 212) &&
				(backColor.G == 208) &&
				(backColor.B == 200))
			{
				ret = Color.FromArgb(247, 243, 233);
			}
				// Check for the 256 color special cast
			else if ((backColor.R == 236) &&
				(backColor.G == 233) &&
				(backColor.B == 216))
			{
				ret = Color.FromArgb(255, 251, 233);
			}
			else
			{
				// Moves each channel halfway toward white using integer division, e.g. R=100 gives
				// 255 - 155/2 = 178; results stay within 128..255, so FromArgb always accepts
				// them.
				int red = 255 - (255-backColor.R)/2;
				int green = 255 - (255-backColor.G)/2;
				int blue = 255 - (255-backColor.B)/2;
				ret = Color.FromArgb(red, green, blue);
			}

			return ret;
		}
	}
}
