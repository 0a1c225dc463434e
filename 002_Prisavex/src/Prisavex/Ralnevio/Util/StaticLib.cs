/*
 * Static helpers shared across the program: lenient text-to-value conversions that fall back to a
 * default, date-range filter strings for DataTable.Select, directory and file operations, message
 * boxes, XML serialization through a MemoryStream, and daily log files. GetMonthFilterString
 * reduces a month to a day range and delegates to GetDayFilterString. Serial and
 * DeSerializeForHttp work as a pair on one stream, and the caller must rewind it in between. All
 * four log writers funnel into AppendLog, which swallows I/O and permission failures.
 */
using System;
using System.Globalization;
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
            // With byte-order-mark detection on, a file that has a BOM is read in that encoding;
            // without one it falls back to the system ANSI code page.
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
            // elementName is evaluated as an XPath relative to node, so a missing element and an
            // empty one both yield "".
            XmlNode child = node.SelectSingleNode(elementName);
            return child == null ? "" : child.InnerText;
        }

        /// <summary>
        /// 字符串转为整数，不是整数时为0
        /// </summary>
        public static int ToInt(string value)
        {
            int result;
            // Null, non-numeric and out-of-range text such as "3000000000" all give 0, so a
            // genuine 0 cannot be told apart from a failure.
            return int.TryParse(value, out result) ? result : 0;
        }

        /// <summary>
        /// 字符串转为数值，不是数值时为0
        /// </summary>
        public static decimal ToDecimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, out result) ? result : 0;
        }

        /// <summary>
        /// DataTable.Select 的过滤条件：column 在 month 所在的月份内
        /// </summary>
        public static string GetMonthFilterString(string column, DateTime month)
        {
            DateTime first = new DateTime(month.Year, month.Month, 1);
            // For any day in month 2, first is 02/01 and the end is the last day of that month;
            // GetDayFilterString then turns the end into an exclusive bound of 03/01.
            return GetDayFilterString(first, first.AddMonths(1).AddDays(-1), column);
        }

        /// <summary>
        /// DataTable.Select 的过滤条件：column 在 beginDay 到 endDay 这几天内（含两头）
        /// </summary>
        public static string GetDayFilterString(DateTime beginDay, DateTime endDay, string column)
        {
            // Dates go inside # in invariant MM/dd/yyyy, the literal form DataTable expressions
            // parse. The upper bound is the day after endDay and is exclusive, so a value at 18:30
            // on endDay still matches.
            return "(" + column + ">=#" + beginDay.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "# AND "
                + column + "<#" + endDay.Date.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#)";
        }

        /// <summary>
        /// 复制目录；recursive 时连同子目录
        /// </summary>
        public static void DirectoryCopy(string sourceDirectory, string destinationDirectory, bool recursive)
        {
            // CreateDirectory does nothing if the target exists; existing files with the same name
            // are overwritten because File.Copy is given true.
            Directory.CreateDirectory(destinationDirectory);
            foreach (string file in Directory.GetFiles(sourceDirectory))
                File.Copy(file, Path.Combine(destinationDirectory, Path.GetFileName(file)), true);
            if (recursive)
                foreach (string dir in Directory.GetDirectories(sourceDirectory))
                    DirectoryCopy(dir, Path.Combine(destinationDirectory, Path.GetFileName(dir)), true);
        }

        /// <summary>
        /// 错误提示
        /// </summary>
        public static void ErrMsg(string message)
        {
            // The caption is the application's product name, as in PromptMsg.
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 信息提示
        /// </summary>
        public static void PromptMsg(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// "True"/"False" (any case) as a bool; anything else gives defaultValue
        /// </summary>
        public static bool ParseBooleanString(string value, bool defaultValue)
        {
            bool result;
            // bool.TryParse ignores case and surrounding whitespace; null or any other text
            // returns defaultValue.
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// 删除目录及其下的全部文件
        /// </summary>
        public static void DeleteDirectory(string directory)
        {
            // Deletes recursively; throws if the directory does not exist.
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
            // The writer is not disposed, so ms stays open. Flush pushes the buffered XML into ms,
            // and Position is left at the end, so the stream must be rewound before reading it
            // back.
            writer.Flush();
        }

        /// <summary>
        /// 从流反序列化对象
        /// </summary>
        public static object DeSerializeForHttp(MemoryStream ms, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            // Reads from the stream's current Position, not from its start.
            return serializer.Deserialize(ms);
        }

        /// <summary>
        /// 整数转为4字节数组
        /// </summary>
        public static byte[] IntToArray(int value)
        {
            // Bytes follow the machine's byte order, and ArrayToInt reverses this only on a
            // machine with the same order.
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// 4字节数组转为整数
        /// </summary>
        public static int ArrayToInt(byte[] bytes)
        {
            // Reads only the first four bytes and throws if the array is shorter.
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// 写运行日志
        /// </summary>
        public static void WriteLog(string message)
        {
            // Each log kind becomes the prefix of its own file name, so the four writers never
            // share a file.
            AppendLog("Run", message);
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        public static void WrtieErrorLog(string message)
        {
            AppendLog("Error", message);
        }

        /// <summary>
        /// 写业务日志
        /// </summary>
        public static void WrtieBusinessLog(string message)
        {
            AppendLog("Business", message);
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
                // The name is the kind followed by the eight-digit yyyyMMdd day and .log, so a new
                // file starts each day.
                string file = Path.Combine(dir, kind + DateTime.Now.ToString("yyyyMMdd") + ".log");
                // Each line starts with the time, and the file is appended in the system ANSI code
                // page.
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
