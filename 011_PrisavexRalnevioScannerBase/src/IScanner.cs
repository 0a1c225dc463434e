using System;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 一种扫描仪：扫描、识别，每张识别后以 FpInfo 为 sender 激发 AfterScanOnePage
    /// </summary>
    public interface IScanner
    {
        event EventHandler AfterScanOnePage;

        /// <summary>
        /// 当前使用的扫描参数组（进纸器扫描时为 ScanSettingItemADFSetting）
        /// </summary>
        ScanSettingItemSetting GetCurrentItemSetting { get; }

        bool IsScanOnePageOnly { get; set; }

        void BatScanOcr(IntPtr handle);
    }
}
