// Stand-in for DevExpress XtraEditors' TextEdit, LookUpEdit, MRUEdit and CalcEdit: text boxes with the Properties (style, display format) and border style BasicFun prints.
using System.Globalization;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit
    {
        public ViewStyle Style = new ViewStyle();
        public FormatInfo DisplayFormat = new FormatInfo();
    }
}

namespace DevExpress.XtraEditors
{
    public class TextEdit : System.Windows.Forms.TextBox
    {
        public readonly RepositoryItemTextEdit Properties = new RepositoryItemTextEdit();
        public new BorderStyles BorderStyle = BorderStyles.Default;
    }

    public class LookUpEdit : TextEdit
    {
    }

    public class MRUEdit : TextEdit
    {
    }

    /// <summary>A number box: Value is the text read as a decimal.</summary>
    public class CalcEdit : TextEdit
    {
        public decimal Value
        {
            get
            {
                decimal value;
                return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0m;
            }
        }
    }
}
