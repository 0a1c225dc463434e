/*
 * Stores scan settings and saves or loads them as XML. Set holds one scan rectangle plus image
 * options, ClassItem pairs two Set objects with five identifying strings, and ScanSetting keeps
 * four ClassItem slots and writes the whole graph through XmlSerializer. Deserial does not fill
 * the instance it is called on; it hands back a new one through its ref argument.
 */
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
namespace Prisavex.Ralnevio.App.HY
{
    /// <summary>
    /// 用来serial扫描设置的class
    /// </summary>
    public class Set
    {
        public int X;
        public int Y;
        public int Right;
        public int Bottom;

        public int ImageType;    //0:黑白  1:灰度
        public int Resolution;    //分辨率
        public int Threshold;    //阈值
        public int Brightness;   //亮度
        public int Contrast;    //对比度

        public int Rotate;    //0:正常  1:顺时针90度  2:顺时针180度 3:顺时针270度

    }
    public class ClassItem
    {
        public Set FlatSetting = new Set();
        public Set ADFSetting = new Set();

        public string ID;
        public string MainTypeID;
        public string MainTypeName;
        public string SubTypeID;
        public string SubTypeName;
    }

    public class ScanSetting
    {
        /// <summary>
        /// All four slots start null, and callers must fill them before reading an item's fields.
        /// </summary>
        public ClassItem[] ItemArr = new ClassItem[4];
        /// <summary>
        /// FileMode.Open throws if the file does not exist.
        /// </summary>
        public void Deserial(string filename, ref ScanSetting obj)
        {
            XmlSerializer serial = new XmlSerializer(typeof(ScanSetting));
            FileStream fs = new FileStream(filename, FileMode.Open);
            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTDs ignored and a null resolver, the reader does not load external entities or
            // documents named in the file.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;

            obj = (ScanSetting)serial.Deserialize(XmlReader.Create(fs, settings));
            fs.Close();
        }
        /// <summary>
        /// Writes st, not this, and StreamWriter replaces any file already at filename.
        /// </summary>
        public void Serial(string filename,ref ScanSetting st)
        {
            TextWriter writer = new StreamWriter(filename);
            XmlSerializer serial = new XmlSerializer(typeof(ScanSetting));
            serial.Serialize(writer, st);

            writer.Close();
        }
    }
    
}
