/*
 * Checks several program classes through their public members: a LocalSetting is written to a
 * temporary file and read back, loading an absent file is checked, and the rounding and text of an
 * EditBox are tested. It also tests page selection and the SelectionChanged count of the
 * TabControl, and the memory string of MachineInfo. Each test builds its own objects, and the
 * class holds no fields, so the tests share no state and can run in any order.
 */
using System;
using System.IO;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Forms;
using Prisavex.Ralnevio.ScannerBase;
using Prisavex.Ralnevio.Util;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Parts 001 and 002: local settings, the amount box, the tab control and the machine information.
    /// </summary>
    public class DataAndControlsTests
    {
        [Fact]
        public void LocalSettingKeepsScannerItemAndPrintSettingThroughSaveAndLoad()
        {
            LocalSetting setting = new LocalSetting();
            setting.AutoStop = true;
            ScanSettingItem item = new ScanSettingItem();
            item.ID = "7";
            item.FlatSetting = new ScanSettingItemSetting();
            item.FlatSetting.Brightness = "128";
            setting.Item = new ScanSettingItem[] { item };
            LocalSettingPrintSetting print = new LocalSettingPrintSetting();
            print.PageSize = "A4";
            print.Landscape = true;
            print.LeftMargin = "1.5";
            setting.PrintSetting = new LocalSettingPrintSetting[] { print };
            LocalSettingScannerSetting scanner = new LocalSettingScannerSetting();
            scanner.ScannerParamType = ScannerParamType.字迹较淡;
            setting.ScannerSetting = new LocalSettingScannerSetting[] { scanner };

            // GetTempFileName creates an empty file that Serial then overwrites; the file is
            // deleted before the asserts run, so a failed assertion still leaves no file behind.
            string file = Path.GetTempFileName();
            setting.Serial(file);
            LocalSetting loaded;
            LocalSetting.DeSerial(file, out loaded);
            File.Delete(file);

            Assert.True(loaded.AutoStop);
            Assert.Equal("7", loaded.Item[0].ID);
            Assert.Equal("128", loaded.Item[0].FlatSetting.Brightness);
            Assert.Equal("A4", loaded.PrintSetting[0].PageSize);
            Assert.True(loaded.PrintSetting[0].Landscape);
            Assert.Equal("1.5", loaded.PrintSetting[0].LeftMargin);
            Assert.Equal(ScannerParamType.字迹较淡, loaded.ScannerSetting[0].ScannerParamType);
        }

        [Fact]
        public void LocalSettingLoadOfMissingFileThrows()
        {
            LocalSetting loaded;
            // A new Guid in the name means the path cannot already exist; the test expects
            // DeSerial to let FileNotFoundException escape rather than return an empty setting
            // through the out argument.
            Assert.Throws<FileNotFoundException>(() => LocalSetting.DeSerial(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), out loaded));
        }

        [Fact]
        public void EditBoxRoundsAndFormatsItsValue()
        {
            using (EditBox box = new EditBox())
            {
                // The value is stored rounded to two places here, 1234.567 becoming 1234.57, and
                // the text adds a thousands separator and always shows two decimals, as 0.50 below
                // does.
                box.Value = 1234.567m;
                Assert.Equal(1234.57m, box.Value);
                Assert.Equal("1,234.57", box.Text);

                box.Value = 0.5m;
                Assert.Equal("0.50", box.Text);

                // With NullIfZero left at its default, a zero value leaves the text empty rather
                // than showing 0.00.
                box.Value = 0m;
                Assert.Equal("", box.Text);

                box.NullIfZero = false;
                box.DecimalRound = 0;
                // With DecimalRound 0, 2.5 gives 3, so the midpoint rounds away from zero;
                // banker's rounding would give 2.
                box.Value = 2.5m;
                Assert.Equal(3m, box.Value);
            }
        }

        [Fact]
        public void TabControlSwitchesPagesAndTellsOfIt()
        {
            using (Crownwood.Magic.Controls.TabControl tabs = new Crownwood.Magic.Controls.TabControl())
            {
                Crownwood.Magic.Controls.TabPage first = new Crownwood.Magic.Controls.TabPage();
                first.Title = "尚未发送";
                Crownwood.Magic.Controls.TabPage second = new Crownwood.Magic.Controls.TabPage();
                second.Title = "认证通过";
                tabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] { first, second });
                tabs.CreateControl();
                int changes = 0;
                // The handler is attached only after the pages are added, so changes counts just
                // the two selections made below.
                tabs.SelectionChanged += delegate { changes++; };

                tabs.SelectedIndex = 1;
                Assert.Same(second, tabs.SelectedTab);
                // The string indexer of TabPages finds a page by its Title.
                Assert.Same(second, tabs.TabPages["认证通过"]);

                // Setting a page's Selected property moves SelectedIndex too and raises
                // SelectionChanged, which gives the second count after SelectedIndex = 1 gave the
                // first.
                first.Selected = true;
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.Equal(2, changes);

                tabs.TabPages.Remove(second);
                Assert.Equal(1, tabs.TabCount);
            }
        }

        [Fact]
        public void MachineInfoReportsMemoryInKilobytes()
        {
            string memory = new MachineInfo().GetMemory();
            Assert.EndsWith(" KB", memory);
            // The number may contain group separators, so they are removed before parsing; the
            // test only requires a positive amount.
            Assert.True(decimal.Parse(memory.Replace(" KB", "").Replace(",", "")) > 0);
        }
    }
}
