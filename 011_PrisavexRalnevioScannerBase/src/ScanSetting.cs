/*
 * Loads scan presets from Config/ScanSetting.xml in the parent of the program directory and keeps
 * the chosen preset in a static field. GetInstance deserialises the whole array, stores the entry
 * whose Mode equals the requested name and returns it. GetSettingItemByID then searches that
 * stored entry's items by ID, so it only finds anything after a successful GetInstance. Both throw
 * ScannerException when nothing matches.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 一种扫描参数方式（常规、字迹较淡、字迹较浓、自定义）下各扫描仪的设置项，
    /// 读自 Config/ScanSetting.xml（根 ScanSettings 下每种方式一个 ScanSetting）
    /// </summary>
    public class ScanSetting
    {
        /// <summary>
        /// Built once and reused for every load; the root name ScanSettings maps the document root
        /// to the array.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(ScanSetting[]), new XmlRootAttribute("ScanSettings"));
        /// <summary>
        /// Shared by all callers, and replaced only when GetInstance finds a match.
        /// </summary>
        private static ScanSetting instance;

        /// <summary>
        /// 参数方式的名称（ScannerParamType）
        /// </summary>
        [XmlAttribute]
        public string Mode;

        [XmlElement("Item")]
        public ScanSettingItem[] Item;

        /// <summary>
        /// 读出参数方式 mode 的设置，并作为 GetSettingItemByID 所查的设置
        /// </summary>
        public static ScanSetting GetInstance(string mode)
        {
            string fileName = Path.Combine(Path.Combine(new DirectoryInfo(Application.StartupPath).Parent.FullName, "Config"), "ScanSetting.xml");
            ScanSetting[] settings;
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs are skipped and no resolver is set, so external references in the file are not
            // fetched.
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            readerSettings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(fileName, readerSettings))
                settings = (ScanSetting[])serializer.Deserialize(reader);
            foreach (ScanSetting setting in settings)
            {
                // The comparison is exact and case-sensitive. When modes repeat, the first one in
                // the file wins.
                if (setting.Mode == mode)
                {
                    instance = setting;
                    return setting;
                }
            }
            throw new ScannerException("扫描参数文件中没有“" + mode + "”方式");
        }

        /// <summary>
        /// 最近一次 GetInstance 读出的设置里编号为 id 的扫描仪的设置项
        /// </summary>
        public static ScanSettingItem GetSettingItemByID(string id)
        {
            if (instance != null && instance.Item != null)
            {
                foreach (ScanSettingItem item in instance.Item)
                {
                    if (item.ID == id)
                        return item;
                }
            }
            throw new ScannerException("扫描参数文件中没有扫描仪 " + id + " 的设置");
        }
    }
}
