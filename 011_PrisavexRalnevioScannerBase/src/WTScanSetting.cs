/*
 * Reads and writes simple.cfg, a name=value text file in the program directory, as WTScanSetting
 * values. GetDefaultScan builds the built-in values for a scanner and mode. GetCurrentScan starts
 * from the 常规 defaults and overlays each recognised integer line from the file. It falls back to
 * the defaults when the file is missing or belongs to another scanner. Save writes all six keys
 * back as ASCII.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 文通识别引擎的扫描参数：程序目录下的 simple.cfg（每行“名称=值”），引擎扫描时读它
    /// </summary>
    public class WTScanSetting
    {
        /// <summary>
        /// 参数所属的扫描仪
        /// </summary>
        public WenTongScannerType ScannerType;

        /// <summary>
        /// 亮度，-126 到 127
        /// </summary>
        public int ScanImageBright;

        /// <summary>
        /// 0 黑白，1 灰度
        /// </summary>
        public int ScanImageType;

        /// <summary>
        /// 分辨率（dpi）
        /// </summary>
        public int ScanImageRes;

        /// <summary>
        /// 扫描宽度（0.1 毫米）；0 用扫描仪自己的设置
        /// </summary>
        public int ScanImageWidth;

        /// <summary>
        /// 1：扫描时显示扫描仪的设置界面
        /// </summary>
        public int ShowSetup;

        /// <summary>
        /// Built from the program directory on every access, so reading and saving use the same
        /// path.
        /// </summary>
        private static string FileName
        {
            get { return Path.Combine(Application.StartupPath, "simple.cfg"); }
        }

        /// <summary>
        /// 参数方式的默认参数：字迹较淡调暗、字迹较浓调亮；Image 为只要图片的灰度扫描
        /// </summary>
        public static WTScanSetting GetDefaultScan(WenTongScannerType type, ScannerParamType paramType)
        {
            WTScanSetting setting = new WTScanSetting();
            setting.ScannerType = type;
            // Base values for every mode: black and white at 300 dpi, with brightness and
            // ShowSetup left at 0.
            setting.ScanImageType = 0;
            setting.ScanImageRes = 300;
            // 税星扫描仪的进纸宽度是 240 毫米，其他按 A4 宽
            setting.ScanImageWidth = type == WenTongScannerType.TaxStar ? 2400 : 2100;
            // Example: TaxStar with 字迹较淡 gives width 2400, brightness -30, type 0 and 300 dpi. 常规
            // and 自定义 keep brightness 0, and Image switches to grey at 200 dpi.
            switch (paramType)
            {
                case ScannerParamType.字迹较淡:
                    setting.ScanImageBright = -30;
                    break;
                case ScannerParamType.字迹较浓:
                    setting.ScanImageBright = 30;
                    break;
                case ScannerParamType.Image:
                    setting.ScanImageType = 1;
                    setting.ScanImageRes = 200;
                    break;
            }
            return setting;
        }

        /// <summary>
        /// simple.cfg 中的参数；没有该文件或它属于别的扫描仪时为常规方式的默认参数
        /// </summary>
        public static WTScanSetting GetCurrentScan(WenTongScannerType type)
        {
            WTScanSetting setting = GetDefaultScan(type, ScannerParamType.常规);
            if (!File.Exists(FileName))
                return setting;
            foreach (string line in File.ReadAllLines(FileName, Encoding.ASCII))
            {
                int eq = line.IndexOf('=');
                int value;
                // Lines with no '=' or a non-integer value are skipped, as are unknown names
                // below. Both sides are trimmed, so "ScanImageRes = 300" still counts.
                if (eq < 0 || !int.TryParse(line.Substring(eq + 1).Trim(), out value))
                    continue;
                switch (line.Substring(0, eq).Trim())
                {
                    case "ScannerType":
                        // Example: a file saved for MicroTek (1) and read for Samsung (2) returns
                        // fresh defaults. Values applied from earlier lines are dropped too.
                        if (value != (int)type)
                            return GetDefaultScan(type, ScannerParamType.常规);
                        break;
                    case "ScanImageBright":
                        setting.ScanImageBright = value;
                        break;
                    case "ScanImageType":
                        setting.ScanImageType = value;
                        break;
                    case "ScanImageRes":
                        setting.ScanImageRes = value;
                        break;
                    case "ScanImageWidth":
                        setting.ScanImageWidth = value;
                        break;
                    case "ShowSetup":
                        setting.ShowSetup = value;
                        break;
                }
            }
            return setting;
        }

        /// <summary>
        /// 写入 simple.cfg
        /// </summary>
        public static void Save(WTScanSetting setting)
        {
            // Overwrites the whole file with exactly six lines, which GetCurrentScan reads back by
            // name.
            File.WriteAllLines(FileName, new string[] {
                "ScannerType=" + ((int)setting.ScannerType).ToString(),
                "ScanImageBright=" + setting.ScanImageBright.ToString(),
                "ScanImageType=" + setting.ScanImageType.ToString(),
                "ScanImageRes=" + setting.ScanImageRes.ToString(),
                "ScanImageWidth=" + setting.ScanImageWidth.ToString(),
                "ShowSetup=" + setting.ShowSetup.ToString()
            }, Encoding.ASCII);
        }
    }
}
