// Stand-in for DevExpress.Utils: the alignment, format and view style types BasicFun reads from grids and editors.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum FormatType
    {
        None,
        Numeric
    }

    /// <summary>How a value is shown: FormatString applied to it.</summary>
    public class FormatInfo
    {
        public FormatType FormatType = FormatType.None;
        public string FormatString = "";

        internal string Format(object value)
        {
            if (value == null || value == System.DBNull.Value) return "";
            System.IFormattable f = value as System.IFormattable;
            return f != null && FormatString.Length > 0 ? f.ToString(FormatString, null) : value.ToString();
        }
    }

    /// <summary>Appearance of a grid row, header or editor: font and horizontal alignment.</summary>
    public class ViewStyle
    {
        public Font Font = System.Windows.Forms.Control.DefaultFont;
        public HorzAlignment HAlignment = HorzAlignment.Default;

        public StringAlignment HorzAlignmentToStringAlignment(HorzAlignment alignment)
        {
            if (alignment == HorzAlignment.Center) return StringAlignment.Center;
            if (alignment == HorzAlignment.Far) return StringAlignment.Far;
            return StringAlignment.Near;
        }
    }
}
