// Stand-in for DevExpress XtraGrid's GridControl, GridView, BandedGridView, their columns and bands: the members BasicFun prints, the rows read from the control's DataSource.
using System.Collections;
using System.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace DevExpress.XtraGrid
{
    public class GridControl : System.Windows.Forms.Control
    {
        public BaseView MainView;
        /// <summary>A DataTable, DataView or list whose rows the views show.</summary>
        public object DataSource;

        internal IList Rows
        {
            get
            {
                DataTable table = DataSource as DataTable;
                if (table != null) return table.DefaultView;
                return DataSource as IList ?? new object[0];
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView
    {
        public GridControl GridControl;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Caption = "";
        /// <summary>The data field shown.</summary>
        public string FieldName = "";
        public int VisibleIndex;
        public int VisibleWidth = 75;
        public ViewStyle Style;
        public ViewStyle HeaderStyle;
        public string ColumnEditName = "";
        public string SummaryText = "";
        public FormatInfo DisplayFormat = new FormatInfo();
    }

    public class GridColumnCollection : CollectionBase
    {
        public GridColumn this[int index] { get { return (GridColumn)List[index]; } }

        public void Add(GridColumn column) { List.Add(column); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewStylesInfo
    {
        public ViewStyle Row = new ViewStyle();
        public ViewStyle HeaderPanel = new ViewStyle();
    }

    public class GridOptionsView
    {
        public bool ShowColumnHeaders = true;
    }

    public class GridView : BaseView
    {
        private readonly GridOptionsView optionsView;

        public readonly GridViewStylesInfo ViewStylesInfo = new GridViewStylesInfo();
        public readonly GridColumnCollection Columns = new GridColumnCollection();
        public int ColumnPanelRowHeight = -1;
        public int RowHeight = -1;

        public GridView()
        {
            optionsView = CreateOptionsView();
        }

        protected virtual GridOptionsView CreateOptionsView() { return new GridOptionsView(); }

        public GridOptionsView OptionsView { get { return optionsView; } }

        /// <summary>
        /// In this stub DataRowCount counts every row of DataSource (for a DataTable, every row of
        /// its DefaultView). In XtraGrid, by contrast, it counts only the rows the view itself
        /// shows after its own filter.
        /// </summary>
        public int DataRowCount { get { return GridControl == null ? 0 : GridControl.Rows.Count; } }

        /// <summary>The row's value of the column's field, in the column's display format.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            // The stub treats rowHandle as a plain index into DataSource's rows in source order.
            // XtraGrid's row handles, by contrast, follow the view's own sorting and filtering.
            object row = GridControl.Rows[rowHandle];
            DataRowView view = row as DataRowView;
            object value = view != null ? view[column.FieldName]
                : System.ComponentModel.TypeDescriptor.GetProperties(row)[column.FieldName].GetValue(row);
            return column.DisplayFormat.Format(value);
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridOptionsView : DevExpress.XtraGrid.Views.Grid.GridOptionsView
    {
        public bool ShowBands = true;
    }

    public class BandedGridColumn : GridColumn
    {
    }

    public class GridBand
    {
        internal GridBand Parent;
        public string Caption = "";
        public int RowCount = 1;
        /// <summary>Width of a band without children; a parent is as wide as its children.</summary>
        public int Width = 75;
        public ViewStyle HeaderStyle = new ViewStyle();
        public readonly GridBandCollection Children;

        public GridBand()
        {
            Children = new GridBandCollection(this);
        }

        public bool HasChildren { get { return Children.Count > 0; } }

        public int BandLevel { get { return Parent == null ? 0 : Parent.BandLevel + 1; } }

        public int VisibleWidth
        {
            get
            {
                if (!HasChildren) return Width;
                int width = 0;
                for (int i = 0; i < Children.Count; i++) width += Children[i].VisibleWidth;
                return width;
            }
        }
    }

    public class GridBandCollection : CollectionBase
    {
        private readonly GridBand owner;

        public GridBandCollection() { }

        internal GridBandCollection(GridBand owner) { this.owner = owner; }

        public GridBand this[int index] { get { return (GridBand)List[index]; } }

        public void Add(GridBand band)
        {
            band.Parent = owner;
            List.Add(band);
        }
    }

    public class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        public readonly GridBandCollection Bands = new GridBandCollection();
        public int BandPanelRowHeight = -1;

        protected override DevExpress.XtraGrid.Views.Grid.GridOptionsView CreateOptionsView() { return new BandedGridOptionsView(); }

        public new BandedGridOptionsView OptionsView { get { return (BandedGridOptionsView)base.OptionsView; } }
    }
}
