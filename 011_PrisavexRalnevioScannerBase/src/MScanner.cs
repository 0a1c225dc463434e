/*
 * Drives a flatbed-style scanner through the native MScan.dll and turns each scan into an image
 * file, optionally followed by recognition. Scan initializes the device and takes the inherited
 * current setting item. It copies that item's flat settings into the shared scanparam struct
 * through SetScanParam, asks for a target file name, calls MScan, and always ends the session with
 * EndScan. BatScanOcr builds on Scan: it rotates the saved image, rewrites it as BMP, runs HWOcr
 * and hands the result to AfterScanOnePage subscribers. Native result codes map to text through
 * GetScanErrorMessage, and ScanParam is the struct marshaled by value to the DLL.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Prisavex.Ralnevio;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 天运扫描仪操作器
    /// </summary>
    public class MScanner : Scanner, IScanner
    {
        /// <summary>
        /// 扫描参数
        /// </summary>
        private ScanParam scanparam;

        //当前扫描参数组
        private ScanSettingItemSetting currentItemSetting = null;

        //特殊扫描参数组
        private ScanSettingItemSetting specialItemSetting = null;

        /// <summary>
        ///扫描仪为平板类
        /// </summary>
        private bool isScanOnePageOnly = false;

        /// <summary>
        /// 探测是否能使用扫描扫描
        /// </summary>
        /// <returns>如果返回0则表示能使用扫描仪,否则不行</returns>
        [DllImport("MScan.dll", EntryPoint = "ScannerProbe")]
        public static extern int ScannerProbe();

        /// <summary>
        /// 初始化扫描仪
        /// </summary>
        [DllImport("MScan.dll", EntryPoint = "InitializeScanner")]
        public static extern int InitializeScanner();


        /// <summary>
        /// 设备操作,扫描、初始化、断开设备等
        /// </summary>
        /// <param name="scanparam">扫描参数</param>
        [DllImport("MScan.dll", EntryPoint = "MScan",
             ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int MScan(ScanParam scanparam);


        /// <summary>
        /// 文档扫描使用该方法
        /// </summary>
        /// <param name="scanparam">扫描参数</param>
        /// <param name="tag">标签</param>
        [DllImport("MScan.dll", EntryPoint = "ADFScan",
             ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ADFScan(ScanParam scanparam, uint tag);

        /// <summary>
        /// 停止扫描
        /// </summary>
        [DllImport("MScan.dll", EntryPoint = "EndScan",
             ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void EndScan();


        /// <summary>
        /// 每页扫描结束后激发的事件
        /// </summary>
        public event EventHandler AfterScanOnePage;

        /// <summary>
        /// 获取当前扫描参数组
        /// </summary>
        public ScanSettingItemSetting GetCurrentItemSetting { get{ return currentItemSetting; } }
        
        //设置特殊扫描参数组
        public ScanSettingItemSetting  SpecialItemSetting
        {
            // Null means SetScanParam takes image type and threshold from the item passed in,
            // while a non-null value overrides just those two fields on the next scan.
            get{return specialItemSetting;}
            set{specialItemSetting=value;}
        }
        
        //设置扫描为单页扫描
        public bool IsScanOnePageOnly
        {
            set{isScanOnePageOnly=value;}
            get{return isScanOnePageOnly;}
        }
        
        public void SetScannerType(int maintypeid,int subtypeid)
        {
        }

        //扫描预识别
        public FpInfo ScanOcr(IntPtr handle)
        {
            return null;
        }

        /// <summary>
        /// 设置扫描参数
        /// </summary>
        /// <param name="itemsetting">扫描参数组</param>
        private void SetScanParam(ScanSettingItemSetting itemsetting)
        {
           // A fresh struct on each call resets every field, so nRotate stays 0 and sSaveFilePath
           // stays null until Scan fills in the path.
           scanparam = new ScanParam();


           // Only image type and threshold consult specialItemSetting; resolution, scan area,
           // brightness and contrast always come from itemsetting.
           if (specialItemSetting == null)
           {
               scanparam.nImageType = GetInt(itemsetting.ImageType);
           }
           else
           {//使用特殊参数
               scanparam.nImageType = GetInt(specialItemSetting.ImageType);
           }
             
                scanparam.nRes = GetInt(itemsetting.Resolution);
           if (specialItemSetting == null)
           {
                scanparam.nThreshold = GetInt(itemsetting.Threshold);
           }
           else
           {//特殊参数
                scanparam.nThreshold = GetInt(specialItemSetting.Threshold);
           }
           
                // The scan area goes through an unchecked ushort cast, so GetInt's -9999 for
                // unparsable text becomes 55537 (65536 - 9999), while an empty string gives 0.
                scanparam.wLeft = (ushort)GetInt(itemsetting.X);
                scanparam.wTop = (ushort)GetInt(itemsetting.Y);
                scanparam.wRight = (ushort)GetInt(itemsetting.Right);
                scanparam.wBottom = (ushort)GetInt(itemsetting.Bottom);
                scanparam.nBrightness = GetInt(itemsetting.Brightness);
                scanparam.nContrast = GetInt(itemsetting.Contrast);
                // Recorded so GetCurrentItemSetting reflects the settings the latest parameters
                // were built from.
                currentItemSetting = itemsetting;
        }

        /// <summary>
        /// 将字符串转换为整
        /// </summary>
        /// <param name="str">待转换的字符串</param>
        /// <returns>一个整数,如果遇到错误返回-9999</returns>
        private int GetInt(string str)
        {
            // Null or empty maps to 0 rather than an error, so a blank Threshold sends 0 to the
            // DLL; text int.Parse rejects, such as "12a", yields -9999, which reaches the native
            // call unchecked.
            if (str == null || str.Length == 0) return 0;
            try { return int.Parse(str); }
            catch { return -9999; }
        }
        
        
        /// <summary>
        /// 批处理扫描和识别
        /// </summary>
        public void BatScanOcr(IntPtr handle)
        {
             FpInfo info=null;
             // Native errors surface as ScannerException from Scan and leave this method
             // unhandled; an empty name, as after ESC, ends the batch here without raising the
             // event.
             string fn = Scan(handle);
             if (fn == null || fn.Length == 0)
                 return;
             System.Drawing.Bitmap bmap;
             // The image is copied into a second bitmap and the file-backed one is disposed first,
             // because a Bitmap opened from a file keeps that file locked and saving over the same
             // path would fail.
             using (System.Drawing.Bitmap source = new System.Drawing.Bitmap(fn))
                 bmap = new System.Drawing.Bitmap(source);
             // Rotates 90 degrees clockwise and overwrites the scanned file in BMP format whatever
             // nImageType asked the device to write, so the recognition step reads a bitmap.
             bmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
             bmap.Save(fn,System.Drawing.Imaging.ImageFormat.Bmp);
             bmap.Dispose();
             //图片格式要用bmp
             info = HWOcr(fn);

            // Subscribers receive the FpInfo as the sender argument with null event args, so
            // handlers must cast sender; the event fires even when HWOcr returns null.
            if(AfterScanOnePage!=null)  //传送信息
                 this.AfterScanOnePage(info,null);
        }
        /// <summary>
        /// 单页扫描
        /// </summary>
        /// <param name="handle">处理窗体</param>
        /// <returns>扫描文件名</returns>
        public string Scan(IntPtr handle)
        {
            string fileName = "";
            // The finally block calls EndScan on every path, including a failed InitializeScanner
            // or any thrown ScannerException, so the device session is closed before the exception
            // reaches the caller.
            try
            {
                //初始化扫描仪
                int returnValue = InitializeScanner();

                //不能启动扫描仪
                if (returnValue < 0)
                    throw new ScannerException(GetScanErrorMessage(returnValue));

                //获得要使用的参数组
                ScanSettingItem item = currentItem;
                // currentItem and CurrentSettingItem are inherited; the item is stored before the
                // null check, so a null item is recorded there too before the throw.
                CurrentSettingItem = item;
                // The message appends the initialization result, which is non-negative here
                // because negative values have already thrown.
                if (item == null)
                    throw new ScannerException("参数文件中没有相关设置,Return ID:" + returnValue);
                // Without a FlatSetting, scanparam is not rebuilt and keeps whatever an earlier
                // SetScanParam left, or zero defaults on a first scan, apart from the path
                // assigned below.
                if (item.FlatSetting != null)
                {
                    currentItemSetting = item.FlatSetting;
                    SetScanParam(currentItemSetting);
                }

                //获取保存的文件名
                fileName = GetFileNameBeforeScan();
                
                // Assigned after SetScanParam because that method replaces the whole struct and
                // would clear the path.
                scanparam.sSaveFilePath = fileName;
                // Only negative codes count as failure. Code 0, where the user pressed ESC, falls
                // through and an empty file name is returned.
                int ret = MScan(scanparam);
                // GetScanErrorMessage returns an empty string for codes it does not list, such as
                // -65 or -70, so those exceptions carry no message text.
                if (ret < 0)
                    throw new ScannerException(GetScanErrorMessage(ret));
                // Positive codes, such as 1 for success, keep the generated file name as the
                // return value.
                if (ret == 0)
                    fileName = "";
            }
            finally
            {
                //关闭扫描仪
                EndScan();

            }
            return fileName;
        }

        /// <summary>
        /// 获取扫描错误的信息
        /// </summary>
        /// <param name="errorid">扫描错误id</param>
        /// <returns>返回一个错误信息字符串</returns>
        public static string GetScanErrorMessage(int errorid)
        {
            string s = "";
            // Scan only passes negative codes here, though 1 and 0 have text for other callers;
            // any code without a case, and each case that only breaks, returns the empty string.
            switch (errorid)
            {
                case 1:
                    s = "成功";
                    break;
                case 0:
                    s = " 退出扫描 （扫描时用户按ESC可退出扫描）";
                    break;
                case -61:
                    s = " MScan.dll 连接失败 ";
                    break;
                case -62:
                    s = " 获取扫描仪INFORMATION失败 ";
                    break;
                case -63:
                    s = " 初始化扫描仪失败";
                    break;
                case -64:
                    s = " 获取扫描仪CAPBILITY失败 ";
                    break;
                case -66:
                    s = " 获取扫描仪ATTRIBUTE失败 ";
                    break;
                case -67:
                    s = " 扫描范围太大 ";
                    break;
                case -68:
                    s = " 执行扫描失败 ";
                    break;
                case -69:
                    s = " 获取扫描影像数据失败 ";
                    break;
                case -71:
                    s = " 保存影像文件失败 ";
                    break;
                case -72:
                    s = " 扫描不支持的影像格式 ";
                    break;
                case -80:
                    s = " 使用ADF扫描单页时发生缺纸情况 ";
                    break;
                case -79:
                    break;
                case -78:
                    break;
                case -77:
                    break;
                case -76:
                    break;
                case -75:
                    break;
                case -74:
                    break;
                case -73:
                    break;
                case -70:

                    break;
                case -65:

                    break;

            }
            return s;
        }
        /// <summary>
        /// 参数结构
        /// </summary>
        public struct ScanParam
        {
            /// <summary>
            /// 扫描影像格式 1-BMP 2-JPG 3-TIF 4-PNG
            /// </summary>
            public int nImageType;

            /// <summary>
            /// 扫描分辨率 0-50 1-100 2-150 3-200 4-300dpi
            /// </summary>
            public int nRes;

            /// <summary>
            /// 亮度 -1000到1000
            /// </summary>
            public int nBrightness;

            /// <summary>
            /// 对比度 -1000到1000
            /// </summary>
            public int nContrast;

            /// <summary>
            /// 色彩阈值：取0-255的整数，值越大，用于界定黑白颜色的色彩无色值高，调低红色值，则色彩趋向红色。反之同。缺省值为128.
            /// </summary>
            public int nThreshold;

            /// <summary>
            /// 扫描X坐标
            /// </summary>
            public ushort wLeft;

            /// <summary>
            /// 扫描Y坐标
            /// </summary>
            public ushort wTop;

            /// <summary>
            /// 扫描宽度
            /// </summary>
            public ushort wRight;

            /// <summary>
            /// 扫描高度:A3纸大小，A4纸一半高度（大于A4纸）
            /// </summary>
            public ushort wBottom;

            /// <summary>
            /// 保存文件路径
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string sSaveFilePath;

            /// <summary>
            /// 保存的文件旋转的角度
            /// </summary>
            public int nRotate;
        }
    }
}
