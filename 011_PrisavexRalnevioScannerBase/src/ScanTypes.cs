namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 识别引擎；扫描设置项的 OcrType 是它的名称
    /// </summary>
    public enum ScanOCR
    {
        WenTongOCR,
        HuaYangOCR
    }

    /// <summary>
    /// 扫描仪编号（本地设置的 ScannerType、扫描设置项的 ID）
    /// </summary>
    public enum ScanTypes
    {
        /// <summary>
        /// 税星扫描仪：在 FormTaxStar2K 中扫描
        /// </summary>
        TaxStar = 3
    }

    /// <summary>
    /// 文通识别引擎支持的扫描仪；值是扫描设置项的 ID
    /// </summary>
    public enum WenTongScannerType
    {
        Twain = 0,
        MicroTek = 1,
        Samsung = 2,
        TaxStar = 3,
        Epson = 4
    }
}
