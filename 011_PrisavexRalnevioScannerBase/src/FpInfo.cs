/*
 * Holds one scanned invoice: the image file name, the recognised face fields as strings, a copy
 * flag and the engine's message. The face fields are filled from one of two engine results.
 * Assigning HYFP copies ScanRecord.HWHYFP field by field. SetFpByEpson copies from
 * EPSONTagInvoiceData and EPSONInvoiceExtData, and lets the barcode replace the invoice code and
 * number.
 */
namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 一张扫描的发票：图片文件和识别出的票面内容（开票日期为 yyMMdd）
    /// </summary>
    public class FpInfo
    {
        public string FileName;
        public string Fpdm;
        public string Fphm;
        public string Kprq;
        public string Je;
        public string Se;
        public string Gfnsrsbm;
        public string Xfnsrsbm;
        public string Mw1;
        public string Mw2;
        public string Mw3;
        public string Mw4;

        /// <summary>
        /// 复印件（识别引擎返回 17、18）
        /// </summary>
        public bool isFyj;

        /// <summary>
        /// 识别引擎的提示；识别成功时为 null
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Backing field of HYFP; it keeps the raw struct alongside the values copied out of it.
        /// </summary>
        private ScanRecord.HWHYFP hyfp;

        /// <summary>
        /// 汉王/华阳识别的结果；设置时票面内容随之更新
        /// </summary>
        public ScanRecord.HWHYFP HYFP
        {
            get { return hyfp; }
            set
            {
                hyfp = value;
                // Assigning null clears only the stored struct; the copied fields keep whatever
                // values they had before.
                if (value == null)
                    return;
                Fpdm = value.FPDM;
                Fphm = value.FPHM;
                Kprq = value.KPRQ;
                Je = value.JE;
                Se = value.SE;
                Gfnsrsbm = value.GFSBH;
                Xfnsrsbm = value.XFSBH;
                Mw1 = value.MW1;
                Mw2 = value.MW2;
                Mw3 = value.MW3;
                Mw4 = value.MW4;
            }
        }

        /// <summary>
        /// EPSON 识别的结果；读出条码时发票代码、号码以条码为准
        /// </summary>
        public void SetFpByEpson(ScanRecord.EPSONTagInvoiceData data, ScanRecord.EPSONInvoiceExtData extData, ScanRecord.EPSONTagBarCode barCode)
        {
            Fpdm = data.Fpdm;
            Fphm = data.Fphm;
            Kprq = data.Kprq;
            Je = data.Je;
            Se = data.Se;
            Gfnsrsbm = data.Gfsbh;
            Xfnsrsbm = data.Xfsbh;
            Mw1 = extData.Mw1;
            Mw2 = extData.Mw2;
            Mw3 = extData.Mw3;
            Mw4 = extData.Mw4;
            // 条码是 10 位代码接 8 位号码
            if (barCode.Code != null && barCode.Code.Length == 18)
            {
                // Example: an 18-character code gives its first 10 characters as Fpdm and the
                // remaining 8 as Fphm. A null code or any other length leaves the values copied
                // from data.
                Fpdm = barCode.Code.Substring(0, 10);
                Fphm = barCode.Code.Substring(10);
            }
        }
    }
}
