/*
 * Drives a scan-and-recognize engine one page at a time and hands each page's result to
 * AfterScanOnePage subscribers. It scans once from the flatbed, or repeatedly from the document
 * feeder. The feeder is used only when the current setting item has an ADF setting and
 * IsScanOnePageOnly is false, and GetCurrentItemSetting picks the matching setting by the same
 * test. BatScanOcr first points the working directory at the startup folder. It then initializes
 * the engine chosen by the item's OcrType if that engine is not initialized yet, and then loops
 * over pages.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 一步扫描：文通（或华阳）识别引擎按 simple.cfg 驱动扫描仪并识别
    /// </summary>
    public class WTScanner : Scanner, IScanner
    {
        /// <summary>
        /// Defaults to false, so an item with a feeder setting keeps scanning until the feeder is
        /// empty unless a caller sets IsScanOnePageOnly.
        /// </summary>
        private bool isScanOnePageOnly = false;

        public event EventHandler AfterScanOnePage;

        /// <summary>
        /// 设置项有进纸器设置且不只扫一张时用进纸器
        /// </summary>
        private bool UseFeeder
        {
            get { return currentItem.ADFSetting != null && !isScanOnePageOnly; }
        }

        public ScanSettingItemSetting GetCurrentItemSetting
        {
            get { return UseFeeder ? currentItem.ADFSetting : currentItem.FlatSetting; }
        }

        public bool IsScanOnePageOnly
        {
            get { return isScanOnePageOnly; }
            set { isScanOnePageOnly = value; }
        }

        /// <summary>
        /// 扫描、识别，每张激发 AfterScanOnePage；进纸器扫到没有纸为止
        /// </summary>
        public void BatScanOcr(IntPtr handle)
        {
            // 引擎在当前目录读 simple.cfg
            Environment.CurrentDirectory = Application.StartupPath;
            WenTongScannerType type = GetWtIDByID(currentItem.ID);
            if (currentItem.OcrType == ScanOCR.HuaYangOCR.ToString())
            {
                if (!WTHYOCRInitialed)
                    WTHYInit(type);
            }
            else if (!WTOCRInitialed)
                WTInit(type);

            // Captured once before the loop, so changing IsScanOnePageOnly from an
            // AfterScanOnePage handler does not stop a batch already running.
            bool feeder = UseFeeder;
            int pages = 0;
            do
            {
                string fileName = GetFileNameBeforeScan();
                ScanRecord.HWHYFP fp = new ScanRecord.HWHYFP();
                fp.FILENAME = fileName;
                // The structure is copied into unmanaged memory for the engine call. The finally
                // block frees it on every path, including the early return and the thrown
                // ScannerException.
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ScanRecord.HWHYFP)));
                FpInfo fpInfo;
                try
                {
                    Marshal.StructureToPtr(fp, ptr, false);
                    // With the feeder, code 6 after at least one page ends the loop without error;
                    // for example, a third call returning 6 with pages = 2 returns. The same code
                    // on the first call, or without the feeder, reaches the error check below and
                    // throws.
                    int result = ScanRecord.WTScan(ptr, feeder ? 1 : 0);
                    // 进纸器扫完最后一张
                    if (result == 6 && feeder && pages > 0)
                        return;
                    // 扫描失败；不能识别（2）和复印件（17、18）仍给出图片
                    if (result != 0 && result != 2 && result != 17 && result != 18)
                        throw new ScannerException(GetOcrErrorMessage(result));
                    // GetFpInfo gets the pointer before it is freed, so anything it needs from the
                    // unmanaged block has to be read here.
                    fpInfo = GetFpInfo(fileName, ptr, result);
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }
                // Counts only pages that passed the result checks; it serves to tell an empty
                // feeder at the start from the end of a batch.
                pages++;
                // The handler receives the FpInfo as the sender argument and null as the event
                // arguments.
                if (AfterScanOnePage != null)
                    AfterScanOnePage(fpInfo, null);
            }
            while (feeder);
        }
    }
}
