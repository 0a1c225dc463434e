/*
 * Scans page images through a native scanner library and passes each saved image to OCR, raising
 * an event for every page. BatScanOcr chooses the path from Scanner.CurrentSettingItem: with no
 * ADF setting, it scans one flatbed page; otherwise it loops through the feeder. Both scan methods
 * follow the same steps. They take a file name from GetFileNameBeforeScan, convert the stored
 * settings to integers and call SamsungnScan through MySamsungnScanBat. They then hand the saved
 * file to Scanner.HWOcr and raise AfterScanOnePage. Native return codes become messages through
 * GetScanErrorMessage, and those messages go into ScannerException.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Prisavex.Ralnevio.Util;
namespace Prisavex.Ralnevio.ScannerBase
{
	public class SAScanner: Scanner, IScanner
	{

        #region ScannerDll
        [DllImport("ScanTax.dll")]
        public static extern int SamsungnScan(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom, [MarshalAs(UnmanagedType.LPStr)] string SaveFilePath, int Rotate, bool RedFilter, int Bit, int FeederEnable, int nScannerType);
        [DllImport("ScanTax.dll")]
        public static extern int ScannerInitialize();
        [DllImport("ScanTax.dll")]
        public static extern int ScannerTerminate();

        [DllImport("EPTwain.dll")]
        public static extern int EpsonScan(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom, [MarshalAs(UnmanagedType.AnsiBStr)]string SaveFilePath, int Rotate, bool RedFilter, int Bit, int FeederEnable);
        #endregion


        /// <summary>
        /// Raised once per scanned page, after OCR. The sender is the FpInfo from Scanner.HWOcr and
        /// the event args are null, so handlers must cast the sender rather than read the args.
        /// </summary>
        public event EventHandler AfterScanOnePage;
        private ScanSettingItemSetting currentItemSetting = null;
        private ScanSettingItemSetting specialItemSetting = null;

        private bool isScanOnePageOnly = false;
        private static bool canPdf = true;

        public SAScanner()
        {
            // Any failure to start the native library is swallowed, including a
            // DllNotFoundException when ScanTax.dll cannot be loaded. Construction therefore still
            // succeeds, and the problem only appears when a scan call is made.
            try
            {
                ScannerInitialize();
            }
            catch { }           
        }

        public ScanSettingItemSetting GetCurrentItemSetting
        {
            get { return currentItemSetting; }
        }

        public ScanSettingItemSetting SpecialItemSetting
        {
            get { return specialItemSetting; }
            set { specialItemSetting = value; }

        }

        public bool IsScanOnePageOnly
        {
            get { return isScanOnePageOnly; }
            set { isScanOnePageOnly = value; }
        }

        #region ResetScaner
        public void SetScannerType(int maintypeid, int subtypeid)
        {
        }
        #endregion

        #region Private Function

        private string Scan(IntPtr handle)
        {
            // Sets the process-wide current directory to the application folder before the native
            // call, so relative paths resolve there rather than against whatever directory was
            // current.
            Environment.CurrentDirectory = Application.StartupPath;

            string fileName = GetFileNameBeforeScan();
            ScanSettingItem item = Scanner.CurrentSettingItem;
            ScanSettingItemSetting setting = item.FlatSetting;

            // Passed as FeederEnable. Zero means this path scans a single flatbed page.
            int bat = 0;//是否支持自动进纸

            int type = StaticLib.ToInt(item.SubTypeID);
            // The brightness setting is scaled by 7.8 and floored before it is passed on. For
            // example, a setting of 10 becomes 78 and a setting of 5 becomes 39.
            int brightness = StaticLib.ToInt(Math.Floor(StaticLib.ToInt(setting.Brightness) * 7.8).ToString());

            // Rotation 0, red filter on and Bit 2 are fixed values. Only the settings and the
            // scanner type come from the current setting item.
            int scanResult = MySamsungnScanBat(
                                               StaticLib.ToInt(setting.ImageType),
                                               StaticLib.ToInt(setting.Resolution),
                                               brightness,
                                               StaticLib.ToInt(setting.Contrast),
                                               StaticLib.ToInt(setting.X),
                                               StaticLib.ToInt(setting.Y),
                                               StaticLib.ToInt(setting.Right),
                                               StaticLib.ToInt(setting.Bottom),
                                               fileName,
                                               0,
                                               true,
                                               2,
                                               bat,
                                               type
                                               );
            // On the flatbed path only code 1 counts as success. Every other code, including 3,
            // throws with its mapped message.
            if (scanResult != 1)
            {
                throw new ScannerException(GetScanErrorMessage(scanResult));
            }
            return fileName;
        }

        private void ScanOcr(IntPtr handle)
        {
            string fileName = this.Scan(handle);
            StaticLib.WriteLog("开始识别 " + fileName);
            GetOrSetFileName(fileName);
        }

        private void ScanOcrBat(IntPtr handle)
        {
            try
            {
                // Scans feeder pages until any exception occurs, whether from the scan, the OCR
                // step or an event handler. That exception ends the loop, and its full text is
                // shown to the user instead of propagating to the caller.
                while (true)
                {
                    string fileName =this.ScanBat(handle);
                    GetOrSetFileName(fileName);
                }
            }
            catch (Exception ex)
            {
                StaticLib.PromptMsg(ex.ToString());
            }

        }

        private string ScanBat(IntPtr handle)
        {
            Environment.CurrentDirectory = Application.StartupPath;

            string fileName = GetFileNameBeforeScan();
            ScanSettingItem item = Scanner.CurrentSettingItem;
            // Reads the ADF setting rather than FlatSetting, so feeder scans can use different
            // resolution, brightness and margins.
            ScanSettingItemSetting setting = item.ADFSetting;

            int bat = 1;//是否支持自动进纸

            int type = StaticLib.ToInt(item.SubTypeID);
            int brightness = StaticLib.ToInt(Math.Floor(StaticLib.ToInt(setting.Brightness) * 7.8).ToString());

            int scanResult = MySamsungnScanBat(
                                               StaticLib.ToInt(setting.ImageType),
                                               StaticLib.ToInt(setting.Resolution),
                                               brightness,
                                               StaticLib.ToInt(setting.Contrast),
                                               StaticLib.ToInt(setting.X),
                                               StaticLib.ToInt(setting.Y),
                                               StaticLib.ToInt(setting.Right),
                                               StaticLib.ToInt(setting.Bottom),
                                               fileName,
                                               0,
                                               true,
                                               2,
                                               bat,
                                               type
                                               );
            switch (scanResult)
            {
                // Codes 1 and 3 are both accepted here. A page that returns 3 still goes on to
                // OCR, and the loop in ScanOcrBat keeps requesting pages.
                case 1:
                case 3:
                    return fileName;
                default:
                    throw new ScannerException(GetScanErrorMessage(scanResult));
            }
        }

        /// <summary>
        /// Runs OCR on the saved image and notifies subscribers. The returned string is always
        /// empty, and the callers ignore it.
        /// </summary>
        private string GetOrSetFileName(string filename)
        {
            string result = "";
            FpInfo fi = Scanner.HWOcr(filename);
            // Checking for null prevents a NullReferenceException when nothing has subscribed to
            // the event.
            if (AfterScanOnePage != null)
            {
                AfterScanOnePage(fi, null);
            }
            return result;
        }

        public void BatScanOcr(IntPtr handle)
        {
            ScanSettingItem item = Scanner.CurrentSettingItem;
            // A missing ADF setting is what selects single-page flatbed scanning. Any non-null ADF
            // setting selects the feeder loop.
            if (item.ADFSetting == null)
                ScanOcr(handle);
            else
                ScanOcrBat(handle);
        }
        #endregion

        #region StaticFunction
        /// <summary>
        /// 转化错误代码为文字
        /// </summary>
        public static string GetScanErrorMessage(int errorid)
        {
            // Codes 0 and 1 through 5 each have their own message. Any other value, such as a
            // negative code, falls back to the generic failure text.
            string result = "";
            switch (errorid)
            {
                case 1:
                    result = "成功";
                    break;
                case 0:
                    result = " 非法参数";
                    break;
                case 2:
                    result = " 设备不存在,或者不是指定设备,或者没有纸 ";
                    break;
                case 3:
                    result = " 也许没有纸 ";
                    break;
                case 4:
                    result = " 获取图像失败 ";
                    break;
                case 5:
                    result = " 保存图像失败 ";
                    break;
                default:
                    result = "失败";
                    break;
            }
            return result;
        }

        private static int MySamsungnScanBat(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom, [MarshalAs(UnmanagedType.AnsiBStr)] string SaveFilePath, int Rotate, bool RedFilter, int Bit, int FeederEnable, int nScannerType)
        {
            // Forwards every argument to the native call unchanged and returns the raw status
            // code. Interpreting that code is left to the callers.
            int result = SamsungnScan(
                ImageType,
                Res,
                Brightness,
                Contrast,
                Left,
                Top,
                Right,
                Bottom,
                SaveFilePath,
                Rotate,
                RedFilter,
                Bit,
                FeederEnable,
                nScannerType
                );
            return result;
        }
        #endregion
    }

    public class ScanEventArgs : EventArgs
    {
        /// <summary>
        /// Public field that carries the OCR result for one scanned page.
        /// </summary>
        public FpInfo fpinfo;
        public ScanEventArgs(FpInfo fpinfo)
        {
            this.fpinfo = fpinfo;
        }
    }

    /// <summary>
    /// Thrown by the scan methods with the text from GetScanErrorMessage, so the message describes
    /// the native status code.
    /// </summary>
    public class ScannerException : ApplicationException
    {
        public ScannerException()
        {

        }
        public ScannerException(string message) : base(message) { }
    }



}
