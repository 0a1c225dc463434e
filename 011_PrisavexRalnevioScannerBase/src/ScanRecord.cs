/*
 * Declares the P/Invoke surface of FpOcr.dll. Sequential ANSI classes use ByValTStr fields as
 * fixed-size inline character buffers, and static extern entry points take them as unmanaged
 * pointers. A caller allocates Marshal.SizeOf bytes, copies a filled instance in with
 * StructureToPtr and calls the entry point. It then reads the result back with PtrToStructure, as
 * Scanner.HWOcr and Scanner.GetFpInfo do. The WT* functions are internal, so other assemblies
 * reach the engine through Scanner's wrappers, which also track the initialised flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 发票识别引擎（FpOcr.dll）的接口：汉王/华阳识别、EPSON 识别，以及自己驱动扫描仪的文通引擎
    /// （扫描参数读自程序目录下的 simple.cfg）。返回代码见 Scanner.GetOcrErrorMessage
    /// </summary>
    public class ScanRecord
    {
        /// <summary>
        /// One constant, so that every DllImport below names the same library.
        /// </summary>
        private const string OcrDll = "FpOcr.dll";

        /// <summary>
        /// 识别一张图片：FILENAME 传入，其余为识别结果（开票日期为 yyMMdd）
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class HWHYFP
        {
            /// <summary>
            /// SizeConst 260 reserves a 260-character inline buffer. A longer path is cut so the
            /// last position can hold the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string FILENAME;
            /// <summary>
            /// Field order and sizes must match the native layout exactly, since the engine writes
            /// into the same buffer. Reordering or resizing one field shifts every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string FPDM;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string FPHM;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string KPRQ;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string JE;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string SE;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string GFSBH;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string XFSBH;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string MW1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string MW2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string MW3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string MW4;
        }

        /// <summary>
        /// EPSON 识别：FpImage 传入，其余为识别的票面内容
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class EPSONTagInvoiceData
        {
            /// <summary>
            /// Same 260-character input path buffer as HWHYFP.FILENAME; the fields after it are
            /// outputs.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string FpImage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string Fpdm;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string Fphm;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string Kprq;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string Je;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string Se;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string Gfsbh;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string Xfsbh;
        }

        /// <summary>
        /// EPSON 识别的密文四行
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class EPSONInvoiceExtData
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string Mw1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string Mw2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string Mw3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string Mw4;
        }

        /// <summary>
        /// EPSON 读出的条码：发票代码接发票号码
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class EPSONTagBarCode
        {
            /// <summary>
            /// A 64-character buffer; FpInfo.SetFpByEpson uses it only when the text is exactly 18
            /// characters long.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string Code;
        }

        /// <summary>
        /// Takes a pointer to a marshalled HWHYFP. Of the returned codes, 0, 17 and 18 are the ones
        /// for which Scanner.GetFpInfo reads the struct back.
        /// </summary>
        [DllImport(OcrDll)]
        public static extern int HWHYScan(IntPtr fp);

        /// <summary>
        /// Takes three separate caller-allocated buffers, one for each EPSON class above, in this
        /// order.
        /// </summary>
        [DllImport(OcrDll)]
        public static extern int EPSONHZTaxReco(IntPtr invoiceData, IntPtr extData, IntPtr barCode);

        /// <summary>
        /// 文通引擎打开扫描仪自己的设置界面
        /// </summary>
        [DllImport(OcrDll)]
        public static extern int FpTwainSetup();

        /// <summary>
        /// Paired with WTTerminate. Scanner.WTInit and Scanner.ScannerTernimate wrap the two and
        /// keep Scanner's initialised flag in step.
        /// </summary>
        [DllImport(OcrDll)]
        internal static extern int WTInit(int scannerType);

        [DllImport(OcrDll)]
        internal static extern void WTTerminate();

        /// <summary>
        /// Paired with WTHYTerminate, wrapped by Scanner.WTHYInit and Scanner.ScannerTernimateHY in
        /// the same way.
        /// </summary>
        [DllImport(OcrDll)]
        internal static extern int WTHYInit(int scannerType);

        [DllImport(OcrDll)]
        internal static extern void WTHYTerminate();

        /// <summary>
        /// 文通引擎按 simple.cfg 扫描一张（feeder 为 1 时从进纸器取下一张）到 fp 的 FILENAME 并识别
        /// </summary>
        [DllImport(OcrDll)]
        internal static extern int WTScan(IntPtr fp, int feeder);
    }
}
