using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Util
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public class StaticLib
    {
        /// <summary>
        /// 读取文件的全部内容
        /// </summary>
        public static string GetFileContent(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName, Encoding.Default, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 读取子元素的文本，没有该元素时返回空串
        /// </summary>
        public static string DereializeElement(XmlNode node, string elementName)
        {
            XmlNode child = node.SelectSingleNode(elementName);
            return child == null ? "" : child.InnerText;
        }

        /// <summary>
        /// "True"/"False" (any case) as a bool; anything else gives defaultValue
        /// </summary>
        public static bool ParseBooleanString(string value, bool defaultValue)
        {
            bool result;
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// 删除目录及其下的全部文件
        /// </summary>
        public static void DeleteDirectory(string directory)
        {
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// 对象序列化到流
        /// </summary>
        public static void Serial(object obj, MemoryStream ms)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            StreamWriter writer = new StreamWriter(ms, Encoding.Default);
            serializer.Serialize(writer, obj);
            writer.Flush();
        }

        /// <summary>
        /// 从流反序列化对象
        /// </summary>
        public static object DeSerializeForHttp(MemoryStream ms, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            return serializer.Deserialize(ms);
        }

        /// <summary>
        /// 整数转为4字节数组
        /// </summary>
        public static byte[] IntToArray(int value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// 4字节数组转为整数
        /// </summary>
        public static int ArrayToInt(byte[] bytes)
        {
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// 写运行日志
        /// </summary>
        public static void WriteLog(string message)
        {
            AppendLog("Run", message);
        }

        /// <summary>
        /// 写通讯日志
        /// </summary>
        public static void WrtieNetLog(string message)
        {
            AppendLog("Net", message);
        }

        /// <summary>
        /// 日志写在程序目录的 Log 文件夹下，每类每天一个文件
        /// </summary>
        private static void AppendLog(string kind, string message)
        {
            try
            {
                string dir = Path.Combine(Application.StartupPath, "Log");
                Directory.CreateDirectory(dir);
                string file = Path.Combine(dir, kind + DateTime.Now.ToString("yyyyMMdd") + ".log");
                File.AppendAllText(file, DateTime.Now.ToString("HH:mm:ss ") + message + Environment.NewLine, Encoding.Default);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
