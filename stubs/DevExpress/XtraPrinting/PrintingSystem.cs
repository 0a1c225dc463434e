// Stand-in for DevExpress XtraPrinting's PrintingSystem: keeps the bricks drawn on its Graph, lays them out on pages of its PageSettings, previews, prints (System.Drawing.Printing) and exports them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// The document: bricks go in between Begin and End, End lays them out on pages. Bricks are in
    /// millimetres. ReportHeader bricks open the first page, DetailHeader bricks head every page
    /// that carries detail, Detail bricks flow over the pages (breaking only between bricks, a union
    /// kept whole where it fits), ReportFooter bricks follow the last detail.
    /// </summary>
    public class PrintingSystem : Component, ISupportInitialize
    {
        private readonly XtraPageSettings pageSettings = new XtraPageSettings();
        private readonly BrickGraphics graph;
        private readonly List<Brick> bricks = new List<Brick>();
        private List<Page> pages = new List<Page>();
        private PrintPreviewForm previewForm;

        /// <summary>页码（预览栏的页眉页脚按钮切换）</summary>
        internal bool PageNumbers;
        /// <summary>纸张背景色（预览栏的背景按钮）</summary>
        internal Color PageBackColor = Color.White;

        public PrintingSystem()
        {
            graph = new BrickGraphics(bricks);
        }

        public PrintingSystem(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public XtraPageSettings PageSettings { get { return pageSettings; } }

        public BrickGraphics Graph { get { return graph; } }

        /// <summary>The pages of the last End (or of a new layout after the page settings changed).</summary>
        public List<Page> Pages { get { return pages; } }

        public PrintPreviewForm PreviewForm
        {
            get
            {
                if (previewForm == null || previewForm.IsDisposed)
                    previewForm = new PrintPreviewForm(this);
                return previewForm;
            }
        }

        public void Begin()
        {
            bricks.Clear();
            pages = new List<Page>();
            graph.Reset();
        }

        public void End()
        {
            graph.EndUnion();
            Layout();
        }

        /// <summary>Shows the print dialog and prints the pages on the printer chosen there.</summary>
        public void PrintDlg()
        {
            using (PrintDocument doc = CreatePrintDocument())
            using (PrintDialog dlg = new PrintDialog())
            {
                dlg.Document = doc;
                dlg.UseEXDialog = true;
                // This stub's print dialog offers no choice of a page range, unlike DevExpress,
                // which lets a range of pages be printed.
                dlg.AllowSomePages = false;
                if (dlg.ShowDialog() == DialogResult.OK)
                    doc.Print();
            }
        }

        /// <summary>Prints the pages on the default printer, without a dialog.</summary>
        internal void PrintDirect()
        {
            using (PrintDocument doc = CreatePrintDocument())
                doc.Print();
        }

        /// <summary>Writes the pages as a PDF, one 150 dpi JPEG image per page.</summary>
        public void ExportToPdf(Stream stream)
        {
            // In this stub each page goes into the PDF as a 150 dpi JPEG picture, so its text
            // cannot be selected or searched. DevExpress writes text and lines as PDF content.
            const int dpi = 150;
            SizeF size = pageSettings.PageSizeMM;
            List<long> offsets = new List<long>();
            MemoryStream pdf = new MemoryStream();
            Action<string> write = s => { byte[] b = Encoding.ASCII.GetBytes(s); pdf.Write(b, 0, b.Length); };
            write("%PDF-1.4\n");
            int n = pages.Count;
            // objects: 1 catalog, 2 pages, then per page: page, contents, image
            offsets.Add(pdf.Position); write("1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n");
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < n; i++) kids.Append(3 + i * 3).Append(" 0 R ");
            float wpt = size.Width / 25.4f * 72, hpt = size.Height / 25.4f * 72;
            offsets.Add(pdf.Position);
            write("2 0 obj<</Type/Pages/Kids[" + kids + "]/Count " + n + "/MediaBox[0 0 " + F(wpt) + " " + F(hpt) + "]>>endobj\n");
            for (int i = 0; i < n; i++)
            {
                int obj = 3 + i * 3;
                byte[] jpeg;
                using (Bitmap bmp = RenderPage(i, dpi))
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Jpeg);
                    jpeg = ms.ToArray();
                    string content = "q " + F(wpt) + " 0 0 " + F(hpt) + " 0 0 cm /Im0 Do Q";
                    offsets.Add(pdf.Position);
                    write(obj + " 0 obj<</Type/Page/Parent 2 0 R/Resources<</XObject<</Im0 " + (obj + 2) + " 0 R>>>>/Contents " + (obj + 1) + " 0 R>>endobj\n");
                    offsets.Add(pdf.Position);
                    write((obj + 1) + " 0 obj<</Length " + content.Length + ">>stream\n" + content + "\nendstream endobj\n");
                    offsets.Add(pdf.Position);
                    write((obj + 2) + " 0 obj<</Type/XObject/Subtype/Image/Width " + bmp.Width + "/Height " + bmp.Height +
                        "/ColorSpace/DeviceRGB/BitsPerComponent 8/Filter/DCTDecode/Length " + jpeg.Length + ">>stream\n");
                    pdf.Write(jpeg, 0, jpeg.Length);
                    write("\nendstream endobj\n");
                }
            }
            long xref = pdf.Position;
            StringBuilder x = new StringBuilder("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long o in offsets) x.Append(o.ToString("0000000000")).Append(" 00000 n \n");
            x.Append("trailer<</Size " + (offsets.Count + 1) + "/Root 1 0 R>>\nstartxref\n" + xref + "\n%%EOF\n");
            write(x.ToString());
            pdf.WriteTo(stream);
        }

        /// <summary>Writes the pages as one HTML file, each brick a box placed in millimetres.</summary>
        public void ExportToHtml(string fileName, string encoding)
        {
            SizeF size = pageSettings.PageSizeMM;
            RectangleF area = pageSettings.UsefulAreaMM;
            StringBuilder html = new StringBuilder();
            html.Append("<html><head><meta charset=\"" + encoding + "\"></head><body style=\"background:#888\">\n");
            foreach (Page page in pages)
            {
                html.Append("<div style=\"position:relative;background:white;margin:4mm auto;width:" + F(size.Width) + "mm;height:" + F(size.Height) + "mm\">\n");
                foreach (Brick b in page.Bricks)
                {
                    if (b.Text == null) continue;
                    string align = b.Format.Alignment == StringAlignment.Far ? "right" : b.Format.Alignment == StringAlignment.Center ? "center" : "left";
                    html.Append("<div style=\"position:absolute;overflow:hidden;left:" + F(area.X + b.Rect.X) + "mm;top:" + F(area.Y + b.Rect.Y) +
                        "mm;width:" + F(b.Rect.Width) + "mm;height:" + F(b.Rect.Height) + "mm;text-align:" + align +
                        ";font:" + F(b.Font.SizeInPoints) + "pt '" + b.Font.Name + "'" + Borders(b.Sides) + "\">" +
                        System.Net.WebUtility.HtmlEncode(b.Text) + "</div>\n");
                }
                html.Append("</div>\n");
            }
            html.Append("</body></html>\n");
            File.WriteAllText(fileName, html.ToString(), Encoding.GetEncoding(encoding));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && previewForm != null) previewForm.Dispose();
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        /// <summary>Lays the bricks out on pages of the current page settings.</summary>
        internal void Layout()
        {
            float pageHeight = pageSettings.UsefulAreaMM.Height;
            List<Brick> header = Area(BrickModifier.ReportHeader), detailHeader = Area(BrickModifier.DetailHeader);
            List<Brick> detail = Area(BrickModifier.Detail), footer = Area(BrickModifier.ReportFooter);
            float headerHeight = Bottom(header), detailHeaderHeight = Bottom(detailHeader);
            float detailEnd = Bottom(detail), footerHeight = Bottom(footer);
            List<RectangleF> blocks = Blocks(detail);

            pages = new List<Page>();
            float done = 0;
            while (true)
            {
                Page page = new Page(pages.Count);
                pages.Add(page);
                float top = 0;
                if (pages.Count == 1)
                {
                    page.Place(header, 0);
                    top += headerHeight;
                }
                if (done < detailEnd)
                {
                    page.Place(detailHeader, top);
                    top += detailHeaderHeight;
                    float cut = Break(blocks, done, done + Math.Max(pageHeight - top, 1));
                    if (cut > detailEnd) cut = detailEnd;
                    foreach (Brick b in detail)
                        if (b.Rect.Top >= done - 0.01f && b.Rect.Top < cut - 0.01f)
                            page.Bricks.Add(b.Offset(top - done));
                    top += cut - done;
                    done = cut;
                    if (done < detailEnd) continue;
                }
                if (footer.Count > 0)
                {
                    if (top + footerHeight > pageHeight + 0.01f && top > 0)
                    {
                        page = new Page(pages.Count);
                        pages.Add(page);
                        top = 0;
                    }
                    page.Place(footer, top);
                }
                break;
            }
        }

        private List<Brick> Area(BrickModifier modifier)
        {
            return bricks.FindAll(b => b.Modifier == modifier);
        }

        private static float Bottom(List<Brick> area)
        {
            float bottom = 0;
            foreach (Brick b in area) bottom = Math.Max(bottom, b.Rect.Bottom);
            return bottom;
        }

        /// <summary>Each brick on its own, or the bounds of the bricks of one union.</summary>
        private static List<RectangleF> Blocks(List<Brick> area)
        {
            List<RectangleF> blocks = new List<RectangleF>();
            Dictionary<int, RectangleF> unions = new Dictionary<int, RectangleF>();
            foreach (Brick b in area)
            {
                if (b.Union == 0) blocks.Add(b.Rect);
                else unions[b.Union] = unions.ContainsKey(b.Union) ? RectangleF.Union(unions[b.Union], b.Rect) : b.Rect;
            }
            blocks.AddRange(unions.Values);
            return blocks;
        }

        /// <summary>
        /// The lowest y up to limit at which no block is cut; a block that starts at start and is
        /// taller than the page is cut at limit.
        /// </summary>
        private static float Break(List<RectangleF> blocks, float start, float limit)
        {
            float cut = limit;
            bool moved = true;
            while (moved)
            {
                moved = false;
                foreach (RectangleF r in blocks)
                    if (r.Top > start + 0.01f && r.Top < cut - 0.01f && r.Bottom > cut + 0.01f)
                    {
                        cut = r.Top;
                        moved = true;
                    }
            }
            return cut;
        }

        /// <summary>A document printing the pages with the page settings (size, orientation, margins).</summary>
        internal PrintDocument CreatePrintDocument()
        {
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = "Prisavex";
            doc.PrintController = new StandardPrintController();
            pageSettings.ApplyTo(doc.DefaultPageSettings);
            int next = 0;
            doc.BeginPrint += delegate { next = 0; };
            doc.QueryPageSettings += delegate(object s, QueryPageSettingsEventArgs e) { pageSettings.ApplyTo(e.PageSettings); };
            doc.PrintPage += delegate(object s, PrintPageEventArgs e)
            {
                if (next < pages.Count)
                {
                    // The page as a picture, drawn over the paper (page units: 1/100 inch).
                    SizeF size = pageSettings.PageSizeMM;
                    e.Graphics.PageUnit = GraphicsUnit.Display;
                    // In this stub each page reaches the printer as a 200 dpi picture, whereas
                    // DevExpress draws the bricks straight onto the printer's graphics.
                    using (Bitmap page = RenderPage(next, 200))
                        e.Graphics.DrawImage(page, new RectangleF(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY, size.Width / 0.254f, size.Height / 0.254f));
                }
                next++;
                e.HasMorePages = next < pages.Count;
            };
            return doc;
        }

        /// <summary>One page as a bitmap at dpi dots per inch.</summary>
        internal Bitmap RenderPage(int index, int dpi)
        {
            float k = dpi / 25.4f;
            SizeF size = pageSettings.PageSizeMM;
            RectangleF area = pageSettings.UsefulAreaMM;
            Bitmap bmp = new Bitmap((int)(size.Width * k), (int)(size.Height * k));
            bmp.SetResolution(dpi, dpi);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(PageBackColor);
                g.PageUnit = GraphicsUnit.Pixel;
                g.SetClip(new RectangleF(area.X * k, area.Y * k, area.Width * k, area.Height * k));
                foreach (Brick b in pages[index].Bricks)
                    b.Draw(g, k, new PointF(area.X * k, area.Y * k));
                g.ResetClip();
                if (PageNumbers)
                {
                    using (Font font = new Font(Control.DefaultFont.FontFamily, 9f / 72 * dpi, GraphicsUnit.Pixel))
                    using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString("第 " + (index + 1) + " 页 共 " + pages.Count + " 页", font, Brushes.Black,
                            new RectangleF(0, area.Bottom * k, bmp.Width, bmp.Height - area.Bottom * k), format);
                }
            }
            return bmp;
        }

        private static string F(float v)
        {
            return v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string Borders(BorderSide sides)
        {
            string css = "";
            if ((sides & BorderSide.Left) != 0) css += ";border-left:1px solid black";
            if ((sides & BorderSide.Top) != 0) css += ";border-top:1px solid black";
            if ((sides & BorderSide.Right) != 0) css += ";border-right:1px solid black";
            if ((sides & BorderSide.Bottom) != 0) css += ";border-bottom:1px solid black";
            return css;
        }
    }

    /// <summary>One laid-out page: its bricks in millimetres from the useful area's corner.</summary>
    public class Page
    {
        public readonly int Index;
        public readonly List<Brick> Bricks = new List<Brick>();

        internal Page(int index)
        {
            Index = index;
        }

        internal void Place(List<Brick> area, float top)
        {
            foreach (Brick b in area) Bricks.Add(b.Offset(top));
        }
    }
}
