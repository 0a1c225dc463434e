/*
 * Chooses and holds a concrete scanner, and hosts static helpers shared by all scanners.
 * SetScannerType records the item in the static CurrentSettingItem. For non-step WenTongOCR or
 * HuaYangOCR items it picks WTScanner; otherwise it picks MScanner, SAScanner or EPScanner by
 * MainTypeID. It stores the choice as the IScanner that GetScanner returns, and the code casts
 * each choice to both Scanner and IScanner. The static members create unique image file names, run
 * HWHYScan recognition and turn its codes into FpInfo and messages. They also start and stop the
 * two WT engines while tracking whether each is running.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 扫描仪基类；本程序集的资源（如 HYRZ.mdb 模板）也以它的程序集读取。
    /// 实例按扫描设置项选出具体的扫描仪（SetScannerType、GetScanner）；静态成员是当前设置项、
    /// 扫描文件名、识别和文通识别引擎。
    /// </summary>
    public class Scanner
    {
        /// <summary>
        /// Process-wide: ScanHY reads it, so SetScannerType on any instance changes it for all of
        /// them.
        /// </summary>
        private static ScanSettingItem currentSettingItem;
        private static bool wtOcrInitialed;
        private static bool wthyOcrInitialed;
        /// <summary>
        /// Appended to every file name; it only grows for the life of the process.
        /// </summary>
        private static int fileCount;

        /// <summary>
        /// 单线程扫描：扫描在调用者的线程里进行（FormTssm 在自动停止或没有进纸器设置时置位）
        /// </summary>
        public static bool UseSingleThread;

        /// <summary>
        /// 用 EPSON 扫描仪自带的识别（EPSONHZTaxReco）代替汉王识别；默认不用
        /// </summary>
        public static bool ScanHZ;

        /// <summary>
        /// 具体扫描仪所用的设置项，由 SetScannerType 给出
        /// </summary>
        protected ScanSettingItem currentItem;

        private IScanner scanner;

        /// <summary>
        /// 正在使用的扫描设置项
        /// </summary>
        public static ScanSettingItem CurrentSettingItem
        {
            get { return currentSettingItem; }
            set { currentSettingItem = value; }
        }

        /// <summary>
        /// 当前设置项用华阳识别引擎时按 HY 方式扫描、识别
        /// </summary>
        public static bool ScanHY
        {
            // Compares the stored OcrType string with the enum name; the result is false when no
            // item has been set.
            get { return currentSettingItem != null && currentSettingItem.OcrType == ScanOCR.HuaYangOCR.ToString(); }
        }

        public static bool WTOCRInitialed
        {
            get { return wtOcrInitialed; }
        }

        public static bool WTHYOCRInitialed
        {
            get { return wthyOcrInitialed; }
        }

        /// <summary>
        /// 按设置项选出扫描仪：文通、华阳识别的一步扫描由识别引擎驱动扫描仪；
        /// 其他按主类型 0 中晶（MScan.dll）、1 三星/税星（ScanTax.dll）、2 爱普生（EPTwain.dll）
        /// </summary>
        public void SetScannerType(ScanSettingItem item)
        {
            CurrentSettingItem = item;
            Scanner selected;
            // Example: OcrType "WenTongOCR" with IsStep false gives WTScanner whatever MainTypeID
            // is. With IsStep true, MainTypeID "1" gives SAScanner.
            if ((item.OcrType == ScanOCR.WenTongOCR.ToString() || item.OcrType == ScanOCR.HuaYangOCR.ToString()) && !item.IsStep)
                selected = new WTScanner();
            else
            {
                switch (item.MainTypeID)
                {
                    case "0":
                        selected = new MScanner();
                        break;
                    case "1":
                        selected = new SAScanner();
                        break;
                    case "2":
                        selected = new EPScanner();
                        break;
                    default:
                        // By this point CurrentSettingItem already holds item, while this
                        // instance's scanner field keeps its earlier value.
                        throw new ScannerException("不支持的扫描仪类型：" + item.MainTypeID);
                }
            }
            // The concrete scanner reads its settings through the protected currentItem. The cast
            // below throws InvalidCastException for a type that does not implement IScanner.
            selected.currentItem = item;
            scanner = (IScanner)selected;
        }

        public IScanner GetScanner()
        {
            return scanner;
        }

        /// <summary>
        /// 下一张扫描图片的文件名：程序目录下 Scan 文件夹里的一个新文件
        /// </summary>
        public static string GetFileNameBeforeScan()
        {
            // Scan sits under the program directory and is created on first use.
            string directory = Path.Combine(Application.StartupPath, "Scan");
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            string fileName;
            do
            {
                fileCount++;
                // The name is a 14-digit timestamp followed by the counter padded to four digits,
                // so the seventh call ends in 0007.bmp. Values above 9999 simply print more
                // digits. The loop moves to the next counter while the name is taken.
                fileName = Path.Combine(directory, DateTime.Now.ToString("yyyyMMddHHmmss") + fileCount.ToString("0000") + ".bmp");
            }
            while (File.Exists(fileName));
            return fileName;
        }

        /// <summary>
        /// 汉王识别一张扫描图片。不能识别时只带文件名和错误信息；17、18 是复印件，带识别的内容
        /// </summary>
        public static FpInfo HWOcr(string fileName)
        {
            ScanRecord.HWHYFP fp = new ScanRecord.HWHYFP();
            fp.FILENAME = fileName;
            // The buffer is sized to the marshalled layout. GetFpInfo copies out of it before the
            // finally frees it, and the free runs even if the call throws.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ScanRecord.HWHYFP)));
            try
            {
                // false because the fresh buffer holds no earlier structure whose contents would
                // need releasing.
                Marshal.StructureToPtr(fp, ptr, false);
                int result = ScanRecord.HWHYScan(ptr);
                return GetFpInfo(fileName, ptr, result);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 识别结果 fp（ScanRecord.HWHYFP）按返回代码转为 FpInfo
        /// </summary>
        internal static FpInfo GetFpInfo(string fileName, IntPtr fp, int result)
        {
            FpInfo fpInfo = new FpInfo();
            fpInfo.FileName = fileName;
            // Fields are read back only for success and the two copy codes. Other codes leave just
            // the file name and the message.
            if (result == 0 || result == 17 || result == 18)
                fpInfo.HYFP = (ScanRecord.HWHYFP)Marshal.PtrToStructure(fp, typeof(ScanRecord.HWHYFP));
            if (result != 0)
            {
                StaticLib.WriteLog("识别返回代码：" + result.ToString());
                fpInfo.ErrorMessage = GetOcrErrorMessage(result);
                // Example: 18 gives the read fields, a message and isFyj true; 2 gives no fields,
                // a message and isFyj false. 0 gives fields with ErrorMessage still null.
                fpInfo.isFyj = result == 17 || result == 18;
            }
            return fpInfo;
        }

        /// <summary>
        /// 识别引擎的返回代码转为文字
        /// </summary>
        public static string GetOcrErrorMessage(int errorid)
        {
            switch (errorid)
            {
                case 0:
                    return "成功";
                case 1:
                    return "图像文件不存在";
                case 2:
                    return "未能识别发票";
                case 3:
                    return "识别引擎没有初始化";
                case 4:
                    return "识别引擎不支持此扫描仪";
                case 5:
                    return "扫描参数文件 simple.cfg 不存在";
                case 6:
                    return "扫描仪中没有发票";
                case 7:
                    return "保存图像失败";
                case 17:
                    return "发票可能是复印件";
                case 18:
                    return "发票颜色异常，可能是复印件";
                // Unknown codes keep the number in the text.
                default:
                    return "识别失败，错误代码：" + errorid.ToString();
            }
        }

        /// <summary>
        /// 设置项的扫描仪编号对应的文通扫描仪类型
        /// </summary>
        public static WenTongScannerType GetWtIDByID(string id)
        {
            int type;
            // Example: "3" gives TaxStar, while "9" or "abc" throws ScannerException.
            if (!int.TryParse(id, out type) || !Enum.IsDefined(typeof(WenTongScannerType), type))
                throw new ScannerException("文通识别引擎不支持此扫描仪：" + id);
            return (WenTongScannerType)type;
        }

        /// <summary>
        /// 为扫描仪类型启动文通识别引擎
        /// </summary>
        public static void WTInit(WenTongScannerType type)
        {
            int result = ScanRecord.WTInit((int)type);
            // The flag is set only after a zero result, so a failed start leaves it as it was.
            if (result != 0)
                throw new ScannerException(GetOcrErrorMessage(result));
            wtOcrInitialed = true;
        }

        /// <summary>
        /// 为扫描仪类型启动华阳识别引擎
        /// </summary>
        internal static void WTHYInit(WenTongScannerType type)
        {
            int result = ScanRecord.WTHYInit((int)type);
            if (result != 0)
                throw new ScannerException(GetOcrErrorMessage(result));
            wthyOcrInitialed = true;
        }

        public static void ScannerTernimate()
        {
            // Clears the flag whether or not WTInit had succeeded.
            ScanRecord.WTTerminate();
            wtOcrInitialed = false;
        }

        public static void ScannerTernimateHY()
        {
            ScanRecord.WTHYTerminate();
            wthyOcrInitialed = false;
        }
    }
}
