// Stand-in for DevExpress XtraPrinting's preview window and its toolbar (PrintPreviewBar): shows the PrintingSystem's pages, rendered by it, in a scrolled pane.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public class PrintPreviewForm : Form
    {
        private readonly PrintingSystem printingSystem;
        private readonly PreviewPane pane;

        public readonly PrintPreviewBar PrintPreviewBar = new PrintPreviewBar();

        internal PrintPreviewForm(PrintingSystem printingSystem)
        {
            this.printingSystem = printingSystem;
            pane = new PreviewPane(printingSystem);
            Text = "Preview";
            Size = new Size(900, 700);
            StartPosition = FormStartPosition.CenterScreen;
            pane.Dock = DockStyle.Fill;
            Controls.Add(pane);
            Controls.Add(PrintPreviewBar);
            PrintPreviewBar.ButtonClick += OnButtonClick;
        }

        /// <summary>The pages are taken afresh each time the window is shown.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible) return;
            pane.Reload();
            pane.Focus();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            pane.Clear();
        }

        private void OnButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            PrintPreviewBar bar = PrintPreviewBar;
            int last = Math.Max(0, printingSystem.Pages.Count - 1);
            // In this stub, Multiple Pages only switches between one and two columns, and
            // Header/Footer only switches a page-number line below the useful area on or off.
            // DevExpress opens a picker for how many pages to show and an editor for page headers
            // and footers.
            if (e.Button == bar.btnPrint) printingSystem.PrintDlg();
            else if (e.Button == bar.btnPrintDirect) printingSystem.PrintDirect();
            else if (e.Button == bar.btnClosePreview) Close();
            else if (e.Button == bar.btnZoomIn) pane.SetZoom(pane.Zoom * 1.25f);
            else if (e.Button == bar.btnZoomOut) pane.SetZoom(pane.Zoom / 1.25f);
            else if (e.Button == bar.btnZoom) pane.SetZoom(1);
            else if (e.Button == bar.btnMagnifier) pane.SetZoom(pane.Zoom < 1 ? 1 : pane.WholePageZoom);
            else if (e.Button == bar.btnFirstPage) pane.ShowPage(0);
            else if (e.Button == bar.btnPrevPage) pane.ShowPage(Math.Max(0, pane.TopPage - 1));
            else if (e.Button == bar.btnNextPage) pane.ShowPage(Math.Min(last, pane.TopPage + 1));
            else if (e.Button == bar.btnLastPage) pane.ShowPage(last);
            else if (e.Button == bar.btnMultiplePage) { pane.Columns = pane.Columns == 1 ? 2 : 1; pane.Reload(); }
            else if (e.Button == bar.btnHeaderFooter) { printingSystem.PageNumbers = !printingSystem.PageNumbers; pane.Reload(); }
            else if (e.Button == bar.btnBackgr)
            {
                using (ColorDialog dlg = new ColorDialog())
                {
                    dlg.Color = printingSystem.PageBackColor;
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    printingSystem.PageBackColor = dlg.Color;
                }
                pane.Reload();
            }
            else if (e.Button == bar.btnPageSetup)
            {
                using (PrintDocument document = printingSystem.CreatePrintDocument())
                using (PageSetupDialog dlg = new PageSetupDialog())
                {
                    dlg.Document = document;
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    printingSystem.PageSettings.TakeFrom(document.DefaultPageSettings);
                }
                printingSystem.Layout();
                pane.Reload();
            }
        }
    }

    /// <summary>The pages one under another (or two side by side) on grey, scrolled, at a zoom (1 = 96 dpi).</summary>
    internal class PreviewPane : ScrollableControl
    {
        private const int Gap = 12;
        private readonly PrintingSystem printingSystem;
        private readonly Dictionary<int, Bitmap> cache = new Dictionary<int, Bitmap>();

        public float Zoom = 1;
        public int Columns = 1;

        public PreviewPane(PrintingSystem printingSystem)
        {
            this.printingSystem = printingSystem;
            AutoScroll = true;
            BackColor = Color.Gray;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        private Size PageSize
        {
            get
            {
                SizeF mm = printingSystem.PageSettings.PageSizeMM;
                return new Size((int)(mm.Width / 25.4f * 96 * Zoom), (int)(mm.Height / 25.4f * 96 * Zoom));
            }
        }

        /// <summary>The zoom at which a whole page fits the window.</summary>
        public float WholePageZoom
        {
            get
            {
                Size page = PageSize;
                return Zoom * Math.Min((ClientSize.Width - 2f * Gap) / page.Width, (ClientSize.Height - 2f * Gap) / page.Height);
            }
        }

        public int TopPage
        {
            get { return -AutoScrollPosition.Y / (PageSize.Height + Gap) * Columns; }
        }

        public void SetZoom(float zoom)
        {
            Zoom = Math.Max(0.1f, Math.Min(zoom, 5));
            Reload();
        }

        public void ShowPage(int index)
        {
            AutoScrollPosition = new Point(-AutoScrollPosition.X, index / Columns * (PageSize.Height + Gap));
            Invalidate();
        }

        public void Clear()
        {
            foreach (Bitmap b in cache.Values) b.Dispose();
            cache.Clear();
        }

        public void Reload()
        {
            Clear();
            Size page = PageSize;
            int rows = (printingSystem.Pages.Count + Columns - 1) / Columns;
            AutoScrollMinSize = new Size(Columns * (page.Width + Gap) + Gap, rows * (page.Height + Gap) + Gap);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            AutoScrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y - e.Delta);
            Invalidate();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            Size page = PageSize;
            int left = Math.Max(Gap, (ClientSize.Width - Columns * (page.Width + Gap) + Gap) / 2);
            for (int i = 0; i < printingSystem.Pages.Count; i++)
            {
                Rectangle r = new Rectangle(AutoScrollPosition.X + left + i % Columns * (page.Width + Gap),
                    AutoScrollPosition.Y + Gap + i / Columns * (page.Height + Gap), page.Width, page.Height);
                if (!r.IntersectsWith(e.ClipRectangle)) continue;
                Bitmap bmp;
                if (!cache.TryGetValue(i, out bmp))
                    cache[i] = bmp = printingSystem.RenderPage(i, (int)(96 * Zoom));
                e.Graphics.FillRectangle(Brushes.DimGray, r.X + 3, r.Y + 3, r.Width, r.Height);
                e.Graphics.DrawImage(bmp, r);
            }
        }
    }

    /// <summary>The preview's toolbar.</summary>
    public class PrintPreviewBar : ToolBar
    {
        public readonly ToolBarButton btnPrint = Button("Print");
        public readonly ToolBarButton btnPrintDirect = Button("Quick Print");
        public readonly ToolBarButton btnPageSetup = Button("Page Setup");
        public readonly ToolBarButton btnHeaderFooter = Button("Header/Footer");
        public readonly ToolBarButton btnSeparator2 = new ToolBarButton { Style = ToolBarButtonStyle.Separator };
        public readonly ToolBarButton btnMagnifier = Button("Magnifier");
        public readonly ToolBarButton btnZoomOut = Button("Zoom Out");
        public readonly ToolBarButton btnZoom = Button("100%");
        public readonly ToolBarButton btnZoomIn = Button("Zoom In");
        public readonly ToolBarButton btnFirstPage = Button("|<");
        public readonly ToolBarButton btnPrevPage = Button("<");
        public readonly ToolBarButton btnNextPage = Button(">");
        public readonly ToolBarButton btnLastPage = Button(">|");
        public readonly ToolBarButton btnMultiplePage = Button("Multiple Pages");
        public readonly ToolBarButton btnBackgr = Button("Background");
        public readonly ToolBarButton btnClosePreview = Button("Close");

        public PrintPreviewBar()
        {
            Appearance = ToolBarAppearance.Flat;
            TextAlign = ToolBarTextAlign.Right;
            Buttons.AddRange(new ToolBarButton[] { btnPrint, btnPrintDirect, btnPageSetup, btnHeaderFooter, btnSeparator2,
                btnMagnifier, btnZoomOut, btnZoom, btnZoomIn, btnFirstPage, btnPrevPage, btnNextPage, btnLastPage,
                btnMultiplePage, btnBackgr, btnClosePreview });
        }

        private static ToolBarButton Button(string text)
        {
            return new ToolBarButton(text) { ToolTipText = text };
        }
    }
}
