// Stand-in for the Crownwood Magic TabControl and TabPage, over the WinForms TabControl. The pages
// are kept in part 002's TabPageCollection; adding a page there adds it to the WinForms control.
using System;
using System.Drawing;
using Crownwood.Magic.Collections;

namespace Crownwood.Magic.Controls
{
    public class TabPage : System.Windows.Forms.TabPage
    {
        /// <summary>
        /// The page's caption on its tab.
        /// </summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        private bool selected;

        /// <summary>
        /// Setting it selects the page once it is on a tab control.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                TabControl owner = Parent as TabControl;
                if (value && owner != null) owner.SelectedTab = this;
            }
        }
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
        private readonly Crownwood.Magic.Collections.TabPageCollection tabPages = new Crownwood.Magic.Collections.TabPageCollection();

        public TabControl()
        {
            tabPages.Inserted += new CollectionChange(OnPageInserted);
            tabPages.Removed += new CollectionChange(OnPageRemoved);
            SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
        }

        public event EventHandler SelectionChanged;

        public new Crownwood.Magic.Collections.TabPageCollection TabPages
        {
            get { return tabPages; }
        }

        public Color ButtonActiveColor { get; set; }

        public int ControlTopOffset { get; set; }

        private readonly DockPaddingEdges dockPadding = new DockPaddingEdges();

        /// <summary>
        /// Space the Crownwood control keeps free along its edges; the WinForms tab control lays
        /// out its own tabs, so the value is only kept.
        /// </summary>
        public DockPaddingEdges DockPadding
        {
            get { return dockPadding; }
        }

        public class DockPaddingEdges
        {
            public int Top { get; set; }
        }

        /// <summary>
        /// Tabs above the pages when true, below when false.
        /// </summary>
        public bool PositionTop
        {
            get { return Alignment == System.Windows.Forms.TabAlignment.Top; }
            set { Alignment = value ? System.Windows.Forms.TabAlignment.Top : System.Windows.Forms.TabAlignment.Bottom; }
        }

        public new TabPage SelectedTab
        {
            get { return base.SelectedTab as TabPage; }
            set
            {
                if (value != null && !base.TabPages.Contains(value)) tabPages.Add(value);
                base.SelectedTab = value;
            }
        }

        private void OnPageInserted(int index, object value)
        {
            TabPage page = (TabPage)value;
            if (!base.TabPages.Contains(page)) base.TabPages.Insert(Math.Min(index, base.TabPages.Count), page);
            if (page.Selected) base.SelectedTab = page;
        }

        private void OnPageRemoved(int index, object value)
        {
            base.TabPages.Remove((TabPage)value);
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null) SelectionChanged(this, e);
        }
    }
}
