/*
 * Checks printing and export on a shown form that holds a three-column invoice grid with head and
 * foot panels, built by GridForm. DataGridLink is given a PrintingSystem and the grid and builds
 * the document. The pages' bricks are then checked for titles, repeated column heads, every
 * invoice number once and in order, and a totals line. Page setup is saved through FormPrintSetUp
 * into LocalSetting.xml, read back, applied by PrintSetUp, and the file is restored afterwards.
 * Excel export runs under WithDialogs, a timer that answers the save dialog, and the .xls file is
 * read back with NPOI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.InputAndOutPut;
using Prisavex.Ralnevio.Print;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Parts 008 and 005 with 003's page setup: a grid printed as a list over pages, page setup
    /// reaching the printing system, and a grid exported to .xls.
    /// </summary>
    public class PrintAndExportTests
    {
        /// <summary>
        /// Used for its ConfigDirectory, where the page setup file lives.
        /// </summary>
        private readonly Manager.Manager manager = TestLayout.Manager();

        /// <summary>A shown form holding a read-only grid of invoices (FPHM, JE) and a head and a foot panel.</summary>
        private sealed class GridForm : Form
        {
            /// <summary>
            /// The table name matches the style's MappingName, so the column styles, with their
            /// headers, widths and formats, apply when the grid shows this table.
            /// </summary>
            public readonly DataTable Table = new DataTable("TableDKL");
            public readonly DataGrid Grid = new DataGrid();
            public readonly Panel Head = new Panel();
            public readonly Panel Foot = new Panel();

            /// <summary>
            /// Row i gets invoice number i as eight digits and the amount 100.5 + i, so row 2 holds
            /// "00000002" and 102.5; the dates cycle through 28 days. The head and foot sit below
            /// the grid, each 320 px wide. The form is shown and its messages pumped before any
            /// test measures or prints the grid.
            /// </summary>
            public GridForm(int rows)
            {
                Table.Columns.Add("FPHM");
                Table.Columns.Add("JE", typeof(decimal));
                Table.Columns.Add("KPRQ", typeof(DateTime));
                for (int i = 0; i < rows; i++)
                    Table.Rows.Add(i.ToString("00000000"), 100.5m + i, new DateTime(2026, 4, 1).AddDays(i % 28));
                DataGridTableStyle style = new DataGridTableStyle();
                style.MappingName = "TableDKL";
                style.RowHeadersVisible = false;
                style.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "FPHM", HeaderText = "发票号码", Width = 120 });
                style.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "JE", HeaderText = "金额", Width = 100, Format = "0.00" });
                style.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "KPRQ", HeaderText = "开票日期", Width = 100, Format = "yyyy-MM-dd" });
                Grid.TableStyles.Add(style);
                Grid.ReadOnly = true;
                Grid.RowHeadersVisible = false;
                Grid.CaptionText = "纳税人名称：测试公司";
                Grid.SetBounds(0, 0, 400, 300);
                Grid.DataSource = Table;
                Head.Controls.Add(new Label { Text = "发票认证结果通知书", Bounds = new Rectangle(0, 0, 320, 30) });
                Foot.Controls.Add(new Label { Text = "合计: " + rows + " 份", Bounds = new Rectangle(0, 0, 320, 20) });
                Head.SetBounds(0, 310, 320, 40);
                Foot.SetBounds(0, 360, 320, 40);
                Controls.AddRange(new Control[] { Grid, Head, Foot });
                Show();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// True when any brick on the page has exactly this text.
        /// </summary>
        private static bool Has(Page page, string text)
        {
            return page.Bricks.Any(b => b.Text == text);
        }

        [Fact]
        public void DataGridLinkLaysManyRowsOnTheExpectedPagesWithHeadFirstAndFootLast()
        {
            using (GridForm form = new GridForm(150))
            {
                PrintingSystem ps = new PrintingSystem();
                DataGridLink link = new DataGridLink(ps, form.Grid, "认 证 结 果 清 单");
                link.HeadContainer = form.Head;
                link.FootContainer = form.Foot;
                link.CreateDocument();

                // The grid (320 px) fits the page at the largest scale, 1/3.5 mm a pixel. The first
                // page holds the title (to 85 px) and the head (30 px); each page the caption and the
                // column heads; every row is one cell high.
                float zoom = 1 / 3.5f;
                // All sizes are in millimetres: pixel sizes are multiplied by the zoom, and the
                // useful page height, in hundredths of an inch, is multiplied by 0.254.
                float rowHeight = form.Grid.GetCellBounds(0, 0).Height * zoom;
                float pageHeight = ps.PageSettings.UsefulPageSize.Height * 0.254f;
                float columnHead = (form.Grid.CaptionFont.Height + 4) * zoom + rowHeight;
                // firstRows is what fits after the title, head and column heads; rows is what fits
                // on a later page. The ceiling division counts pages: with firstRows 40 and rows
                // 48, fullPages = 1 + (110 + 47) / 48 = 4 and lastRows = 150 - 40 - 2 * 48 = 14.
                // When the 20 px foot does not fit under those rows, an extra page holds it.
                int firstRows = (int)((pageHeight - (85 + 30) * zoom - columnHead) / rowHeight);
                int rows = (int)((pageHeight - columnHead) / rowHeight);
                int fullPages = 1 + (150 - firstRows + rows - 1) / rows;
                int lastRows = 150 - firstRows - (fullPages - 2) * rows;
                bool footFits = columnHead + lastRows * rowHeight + 20 * zoom <= pageHeight;
                Assert.Equal(footFits ? fullPages : fullPages + 1, ps.Pages.Count);
                Assert.True(ps.Pages.Count > 2);

                // Collects the eight-digit, all-digit texts, which are the invoice numbers, page
                // by page. Until all 150 are seen, each page must repeat the column head and
                // caption, and every brick must end within the page, with 0.01 mm of slack.
                List<string> printed = new List<string>();
                foreach (Page page in ps.Pages)
                {
                    Assert.Equal(page.Index == 0, Has(page, "发票认证结果通知书") && Has(page, "认 证 结 果 清 单"));
                    Assert.Equal(page.Index == ps.Pages.Count - 1, Has(page, "合计: 150 份"));
                    Assert.True(page.Bricks.All(b => b.Rect.Bottom <= pageHeight + 0.01f));
                    printed.AddRange(page.Bricks.Where(b => b.Text != null && b.Text.Length == 8 && b.Text.All(char.IsDigit)).Select(b => b.Text));
                    if (printed.Count < 150) Assert.True(Has(page, "发票号码") && Has(page, "纳税人名称：测试公司"));
                }
                // Every invoice number must appear exactly once and in table order, and the first
                // page must show the amount in the 0.00 format.
                Assert.Equal(form.Table.Rows.Cast<DataRow>().Select(r => (string)r["FPHM"]), printed);
                Assert.Contains(ps.Pages[0].Bricks, b => b.Text == "100.50");
            }
        }

        [Fact]
        public void DataGridLinkWithTotalsPutsTheTotalsLineAfterTheLastRow()
        {
            using (GridForm form = new GridForm(3))
            {
                PrintingSystem ps = new PrintingSystem();
                // The extra strings are the totals; 304.50 is 100.5 + 101.5 + 102.5 for the three
                // rows.
                DataGridLink link = new DataGridLink(ps, form.Grid, "认 证 结 果 清 单", "金额：304.50", "税额：51.77", "份数：3 张");
                link.CreateDocument();

                Page page = Assert.Single(ps.Pages);
                Brick lastRow = page.Bricks.Single(b => b.Text == "00000002");
                Brick totals = page.Bricks.Single(b => b.Text != null && b.Text.StartsWith("合计"));
                Assert.Contains("金额：304.50", totals.Text);
                Assert.Contains("税额：51.77", totals.Text);
                // The totals line must start where the last row ends, to two decimals, so it
                // follows directly with no gap.
                Assert.Equal(lastRow.Rect.Bottom, totals.Rect.Top, 2);
                Assert.True(Has(page, "金额单位：元"));
            }
        }

        [Fact]
        public void PageSetupSavedByTheDialogReachesThePrintingSystem()
        {
            // The setup file is shared with the rest of the program, so its text is kept here and
            // written back in finally, whatever the outcome.
            string file = Path.Combine(manager.ConfigDirectory, "LocalSetting.xml");
            string saved = File.ReadAllText(file);
            try
            {
                using (FormPrintSetUp form = new FormPrintSetUp())
                {
                    form.Show();
                    ((ComboBox)form.Controls.Find("comboBoxPrintPaper", true)[0]).SelectedItem = "A3Extra";
                    ((RadioButton)form.Controls.Find("radioButtonHorizon", true)[0]).Checked = true;
                    foreach (string margin in new string[] { "textBoxTop", "textBoxBottom", "textBoxLeft", "textBoxRight" })
                        form.Controls.Find(margin, true)[0].Text = "2";
                    ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
                }

                LocalSetting setting;
                LocalSetting.DeSerial(file, out setting);
                PrintingSystem ps = new PrintingSystem();
                // The settings take the same path a print would: the dialog saves them to the
                // file, DeSerial reads them back and PagerSetUp applies them.
                new PrintSetUp().PagerSetUp(ref ps, ref setting);

                Assert.Equal(PaperKind.A3Extra, ps.PageSettings.PaperKind);
                Assert.True(ps.PageSettings.Landscape);
                // 2 cm is 0.787 inch, or 78.7 hundredths, which is stored as 79.
                Assert.Equal(79, ps.PageSettings.LeftMargin);
                Assert.Equal(79, ps.PageSettings.BottomMargin);
                // A3 Extra turned: 445 x 322 mm less 2 cm on each side.
                Assert.Equal(405, ps.PageSettings.UsefulPageSize.Width * 0.254f, 0);
                Assert.Equal(282, ps.PageSettings.UsefulPageSize.Height * 0.254f, 0);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        /// <summary>Answers the dialogs that open while action runs: the save dialog gets file, a message box OK.</summary>
        private static void WithDialogs(string file, Action action)
        {
            // Mono's file dialog opens on the Desktop folder and only complains when it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            // Forms that are already open are remembered, so only dialogs opened by the action are
            // answered.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while the action
            // runs a modal dialog's message loop. It stops when the using block ends after the
            // action returns.
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToArray())
                    {
                        Control[] all = dialog.Controls.Cast<Control>().ToArray();
                        // The editable combo box is taken as the file name field, and the first
                        // Save, OK or Yes button is then clicked. A dialog still open on the next
                        // tick is answered again.
                        ComboBox name = all.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (name != null) name.Text = file;
                        Button ok = all.OfType<Button>().FirstOrDefault(b => b.Text == "Save" || b.Text == "OK" || b.Text == "Yes");
                        // After the tick returns, so that a message box the click opens is answered too.
                        if (ok != null) dialog.BeginInvoke(new MethodInvoker(ok.PerformClick));
                    }
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void GridExportedToExcelReadsBackWithHeadersAndCells()
        {
            // A fresh name in the temp folder keeps runs apart, and finally deletes the file even
            // when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            try
            {
                using (GridForm form = new GridForm(3))
                    WithDialogs(file, () => new ClassDCEXCEL().DCEXCEL(form.Table, form.Grid, form));

                using (FileStream stream = File.OpenRead(file))
                {
                    ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                    Assert.Equal(new string[] { "发票号码", "金额", "开票日期" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                    // Row 0 holds the headers, so sheet row 3 is table row 2. LastRowNum 3 means
                    // the header plus three rows, counted from zero.
                    IRow row = sheet.GetRow(3);
                    // Text stays text (leading zeros kept), the amount is a number, the date a date.
                    Assert.Equal("00000002", row.GetCell(0).StringCellValue);
                    Assert.Equal(102.5, row.GetCell(1).NumericCellValue);
                    Assert.Equal(new DateTime(2026, 4, 3), row.GetCell(2).DateCellValue);
                    Assert.Equal(3, sheet.LastRowNum);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
