/*
 * Supplies the program icon from an icon embedded in this assembly's manifest resources; each read
 * of AppIcon builds a new Icon from a fresh stream.
 */
using System.Drawing;

namespace Prisavex.Ralnevio.Data.Resources
{
    /// <summary>
    /// 界面资源
    /// </summary>
    public class UIResource
    {
        /// <summary>
        /// 程序图标（嵌入的 AppIcon.ico，空白的占位图）
        /// </summary>
        public static Icon AppIcon
        {
            get { return new Icon(typeof(UIResource).Assembly.GetManifestResourceStream("Prisavex.Ralnevio.Data.Resources.AppIcon.ico")); }
        }
    }
}
