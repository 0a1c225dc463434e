/*
 * Keeps three flags plus arrays of scanner, custom scan-screen and print settings, and saves or
 * loads the whole object as XML through XmlSerializer. Serial writes the current instance to a
 * file, and the static DeSerial reads a file into a new instance through its out parameter.
 * Because the arrays carry XmlElement, each entry becomes a repeated sibling element with no
 * wrapper element, and a null array writes nothing.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Prisavex.Ralnevio.ScannerBase;
using Prisavex.Ralnevio.Util;


namespace Prisavex.Ralnevio.Data
{   
    /// <summary>
    /// 本地化设置
    /// </summary>
    public class LocalSetting
    {
        /// <summary>
        /// 提交后自动删除图片
        /// </summary>
        public bool AutoDeletePicture;

        /// <summary>
        /// 当扫描仪停滞时停止扫描
        /// </summary>
        public bool AutoStop;

        /// <summary>
        /// 连续字扫描 自动滚动屏幕
        /// </summary>
        public bool AutoScrollPic;
       
        /// <summary>
        /// 扫描仪设置
        /// </summary>
        [XmlElement("ScannerSetting")]
        public LocalSettingScannerSetting[] ScannerSetting;

        /// <summary>
        /// 自定义扫描界面设置
        /// </summary>
        [XmlElement("Item")]
        public ScanSettingItem[] Item;
       
        /// <summary>
        /// 打印设置
        /// </summary>
        [XmlElement("PrintSetting")]
        public LocalSettingPrintSetting[] PrintSetting;

        public bool AcceptFYJ;

        /// <summary>
		/// 序列化
		/// </summary>
        /// <param name="fileName">文件名</param>
		public void Serial(string fileName)
		{
			TextWriter tw=null;

			try
			{
                XmlSerializer serializer=new XmlSerializer(this.GetType());
				// The false argument overwrites any existing file instead of appending, and the
				// text is encoded as GB2312.
				tw=new StreamWriter(fileName,false,Encoding.GetEncoding("gb2312"));

                //不保存命名空间
                System.Xml.Serialization.XmlSerializerNamespaces ns =new XmlSerializerNamespaces();

                // Mapping an empty prefix to an empty namespace stops the xsi and xsd declarations
                // from being written on the root element.
                ns.Add("",""); 

				serializer.Serialize(tw,this,ns);
			}
			finally
			{
				// Runs even when serialization throws, so the file handle is released while the
				// exception still reaches the caller.
				if(tw!=null) tw.Close();
			}
		}

		/// <summary>
		/// 反序列化
		/// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="tempObject">本地化设置</param>
        public static void DeSerial(string fileName, out LocalSetting tempObject)
		{
			FileStream fs=null;
			try
			{
				XmlSerializer serializer=new XmlSerializer(typeof(LocalSetting));
				// FileMode.Open throws if the file does not exist, so a missing file surfaces as
				// an exception rather than as an empty setting.
				fs=new FileStream(fileName,FileMode.Open);
                tempObject = (LocalSetting)serializer.Deserialize(fs);
				
			}
			finally
			{
				if(fs!=null) fs.Close();
			}
		}
    }

    /// <summary>
    /// 扫描仪设置
    /// </summary>
    public class LocalSettingScannerSetting
    {
        public string ScannerType;
        public string ColorDepth;
        public ScannerParamType ScannerParamType;
        public string Tag;
    }

    /// <summary>
    /// 打印设置
    /// </summary>
    public class LocalSettingPrintSetting
    {
        public string PageSize;
        public bool Landscape;
        public string TopMargin;
        public string BottomMargin;
        public string LeftMargin;
        public string RightMargin;
    }
}
