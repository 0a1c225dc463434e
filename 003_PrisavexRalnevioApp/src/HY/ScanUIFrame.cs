/*
 * Holds the data used while reading scanned images. MarkLabel carries one set of flags and an
 * error text per instance, and DMHM holds two strings. Every Point struct and RectLocation has
 * only static x, y, w and h fields. Each of them is therefore one rectangle shared by the whole
 * process, and a new instance carries no values. DrawRedrect is likewise one process-wide set of
 * flags. All coordinates start at zero and all flags start false until some code assigns them.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Prisavex.Ralnevio.Validation;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Util;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.App.HY
{ 
    /// <summary>
    /// 以下几个class，都是扫描图像识别中的。
    /// </summary>
    public class MarkLabel
    { 
        public int rn;//报税表行数
        /// <summary>
        /// Each new MarkLabel starts with every flag false and error null.
        /// </summary>
        public bool row = false;
        public bool gfsbh = false;
        public bool xfsbh = false;
        public bool fpdm = false;
        public bool fphm = false;
        public bool je = false;
        public bool se = false;
        public bool kprq = false;
        public bool mw = false;
        public bool cw = false;
        public string error;
    
    }
   
    /// <summary>
    /// Two plain strings with no checks; both are null on creation.
    /// </summary>
    public class DMHM
    { 
        public string fpdm;
        public string fphm;
    }


    #region //坐标
    /// <summary>
    /// Values are read and written as PointGfsbh.x and so on. Writing through one place changes
    /// what every reader sees, because no instance holds its own copy.
    /// </summary>
    public struct PointGfsbh
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }

    public struct PointXfsbh
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    public struct PointFpdm
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    public struct PointFphm
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    public struct PointJe
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    public struct PointSe
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    public struct PointKprq
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    public struct PointMw
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }

    /// <summary>
    /// Same static x, y, w and h layout as the Point structs, and also shared by all code.
    /// </summary>
    public struct RectLocation
    {
        public static int x = 0;
        public static int y = 0;
        public static int w = 0;//宽
        public static int h = 0;//高
    }
    #endregion

    /// <summary>
    /// Same flag names as MarkLabel, except that it has no cw, but these are static. There is one
    /// set for the whole application instead of one per MarkLabel.
    /// </summary>
    public class DrawRedrect
    {
        public static bool row = false;
        public static bool gfsbh = false;
        public static bool xfsbh = false;
        public static bool fpdm = false;
        public static bool fphm = false;
        public static bool je = false;
        public static bool se = false;
        public static bool kprq = false;
        public static bool mw = false;
    
    }
}
