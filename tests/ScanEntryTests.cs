using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Prisavex.Ralnevio.ScannerBase;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Scan entry: part 011's scanners over the native stand-ins (stubs/Scanner), and 003's scan dialog.
    /// </summary>
    public class ScanEntryTests : IDisposable
    {
        private readonly string source = Path.Combine(Path.GetTempPath(), "scan-source-" + Guid.NewGuid().ToString("N"));

        public ScanEntryTests()
        {
            TestLayout.Manager();
            Directory.CreateDirectory(source);
            // The stand-in scanners take their sheets from here instead of ScanSource beside them.
            Environment.SetEnvironmentVariable("PRISAVEX_SCAN_SOURCE", source);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PRISAVEX_SCAN_SOURCE", null);
            Directory.Delete(source, true);
        }

        /// <summary>
        /// Lays a sheet in the stand-in scanner: the sample invoice image with the given fields as its text.
        /// </summary>
        private void AddSheet(string name, string fields)
        {
            File.Copy(Path.Combine(Application.StartupPath, "ScanSource", "invoice1.png"), Path.Combine(source, name + ".png"));
            File.WriteAllText(Path.Combine(source, name + ".txt"), fields);
        }

        private static List<FpInfo> Scan(ScanSettingItem item)
        {
            List<FpInfo> pages = new List<FpInfo>();
            Scanner scanner = new Scanner();
            scanner.SetScannerType(item);
            scanner.GetScanner().AfterScanOnePage += (sender, e) => pages.Add((FpInfo)sender);
            scanner.GetScanner().BatScanOcr(IntPtr.Zero);
            return pages;
        }

        private static ScanSettingItem Item(string id)
        {
            ScanSetting.GetInstance(ScannerParamType.常规.ToString());
            return (ScanSettingItem)ScanSetting.GetSettingItemByID(id).Clone();
        }

        [Fact]
        public void ScanGivesTheImageWithTheFieldsOfItsText()
        {
            AddSheet("a", "FPDM=3100262130\nFPHM=0045127\nKPRQ=261120\nJE=12500.00\nSE=1625.00\nGFSBH=310101123456789\n"
                + "XFSBH=320102987654321\nMW1=0324<6*+81-/9>>42017*3<+564\n");

            List<FpInfo> pages = Scan(TestLayout.Manager().LocalSetting.Item[0]);

            FpInfo fp = Assert.Single(pages);
            Assert.True(File.Exists(fp.FileName));
            Assert.Equal("3100262130", fp.Fpdm);
            Assert.Equal("0045127", fp.Fphm);
            Assert.Equal("261120", fp.Kprq);
            Assert.Equal("12500.00", fp.Je);
            Assert.Equal("1625.00", fp.Se);
            Assert.Equal("310101123456789", fp.Gfnsrsbm);
            Assert.Equal("320102987654321", fp.Xfnsrsbm);
            Assert.Equal("0324<6*+81-/9>>42017*3<+564", fp.Mw1);
            Assert.Equal("", fp.Mw2);
            Assert.Null(fp.ErrorMessage);
        }

        [Fact]
        public void FlatbedWithoutPaperFailsWithTheScannersMessage()
        {
            ScannerException error = Assert.Throws<ScannerException>(() => Scan(Item("2")));
            Assert.Equal(SAScanner.GetScanErrorMessage(2), error.Message);
        }

        [Fact]
        public void FeederScansEverySheetAndStopsWhenEmpty()
        {
            AddSheet("a", "FPHM=00000001\n");
            AddSheet("b", "FPHM=00000002\n");
            ScanSettingItem epson = Item("4");
            epson.ADFSetting = new ScanSettingItemADFSetting();
            epson.ADFSetting.Rotate = "0";
            epson.ADFSetting.Right = "2100";

            List<FpInfo> pages = Scan(epson);

            Assert.Equal(new string[] { "00000001", "00000002" }, pages.ConvertAll(p => p.Fphm).ToArray());
        }

        [Fact]
        public void CopyIsRecognisedButMarked()
        {
            AddSheet("a", "FPHM=00000001\nFYJ=1\n");

            FpInfo fp = Assert.Single(Scan(Item("1")));

            Assert.True(fp.isFyj);
            Assert.Equal("00000001", fp.Fphm);
            Assert.Equal(Scanner.GetOcrErrorMessage(17), fp.ErrorMessage);
        }

        [Fact]
        public void WenTongEngineScansWithItsSettingsFileAndKeepsItPerScanner()
        {
            AddSheet("a", "FPHM=00000003\n");
            WTScanSetting faint = WTScanSetting.GetDefaultScan(WenTongScannerType.Twain, ScannerParamType.字迹较淡);
            WTScanSetting.Save(faint);

            FpInfo fp = Assert.Single(Scan(Item("0")));

            Assert.Equal("00000003", fp.Fphm);
            Assert.Equal(faint.ScanImageBright, WTScanSetting.GetCurrentScan(WenTongScannerType.Twain).ScanImageBright);
            Assert.Equal(0, WTScanSetting.GetCurrentScan(WenTongScannerType.Epson).ScanImageBright);
            Scanner.ScannerTernimate();
        }
    }
}
