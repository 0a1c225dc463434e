/*
 * Holds one receipt record exchanged as XML, with its receipt-type code HZLX kept as a string and
 * read in two ways. The HZType property turns the code into an HZLXType value. The static
 * GetHZLXString turns a raw code into display text without needing an instance. Both accept the
 * same five codes, "0" to "4". Anything else, including null, falls to the last option: QTHZ or
 * "其他".
 */
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// Members are declared in code order, so SBHZ to CXHZ have the values 0 to 4. HZType still
    /// maps by string comparison, not by casting.
    /// </summary>
    public enum HZLXType
    {
        SBHZ,
        KKHZ,
        TZHZ,
        YCHZ,
        CXHZ,
        QTHZ
    }
    /// <summary>
    /// 回执数据表
    /// </summary>
    public class HZSJB
    {
        /// <summary>
        /// 主键
        /// </summary>
        public string HZHM;
        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string NSRNM;
        /// <summary>
        /// 电子申报账号
        /// </summary>
        public string DZBSZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// 回执类型
        /// </summary>
        public string HZLX;

        public HZLXType HZType
        {
            get
            {
                // QTHZ is preset, so a code with no case keeps it; for example, "3" gives YCHZ,
                // while "7" or an empty string gives QTHZ.
                HZLXType retvalue = HZLXType.QTHZ;
                switch (HZLX)
                {
                    case "0":
                        retvalue = HZLXType.SBHZ;
                        break;
                    case "1":
                        retvalue = HZLXType.KKHZ;
                        break;
                    case "2":
                        retvalue = HZLXType.TZHZ;
                        break;
                    case "3":
                        retvalue = HZLXType.YCHZ;
                        break;
                    case "4":
                        retvalue = HZLXType.CXHZ;
                        break;
                }
                return retvalue;
            }
        }

        /// <summary>
        /// 异常类型代码
        /// </summary>
        public string YCLXDM;
        /// <summary>
        /// 异常类型名称
        /// </summary>
        public string YCLXMC;
        /// <summary>
        /// 申报编号
        /// </summary>
        public string SBXH;
        /// <summary>
        /// js
        /// </summary>
        public string JLS;
        /// <summary>
        /// 财务js
        /// </summary>
        public string CWJLS;
        /// <summary>
        /// 旧CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 生成时间
        /// </summary>
        public string SCSJ;
        /// <summary>
        /// 文件名
        /// </summary>
        public string WJM;
        /// <summary>
        /// 加密标志
        /// </summary>
        public string JMBZ;
        /// <summary>
        /// 财务信息
        /// </summary>
        public string CWXX;
        
        /// <summary>
        /// 压缩加密数据包
        /// </summary>
        public byte[] YSJMSJB;
        /// <summary>
        /// 申报项目
        /// </summary>
        [XmlArrayItemAttribute("SBXM", typeof(HZSJBSBXMHSBXM), IsNullable = false)]
        public HZSJBSBXMHSBXM[] SBXMH;

        /// <summary>
        /// Uses the same code set as HZType. A code added to one switch must also be added to the
        /// other, or the enum and the label will disagree.
        /// </summary>
        public static string GetHZLXString(string hzlx)
        {
            string hzlxstring = string.Empty;
            switch (hzlx)
            {
                case "0":
                    hzlxstring = "申报回执";
                    break;
                case "1":
                    hzlxstring = "扣款回执";
                    break;
                case "2":
                    hzlxstring = "通知";
                    break;
                case "3":
                    hzlxstring = "处理异常";
                    break;
                case "4":
                    hzlxstring = "申报撤消回执";
                    break;
                // Null, empty and unknown codes all land here, since a switch on a null string
                // matches no case.
                default:
                    hzlxstring = "其他";
                    break;
            }
            return hzlxstring;
        }
    }

    /// <summary>
    /// 申报项目
    /// </summary>
    public class HZSJBSBXMHSBXM
    {
        /// <summary>
        /// 申报项目代码
        /// </summary>
        public string SBXMDM;
        /// <summary>
        /// 申报项目机关代码
        /// </summary>
        public string SBXMJGDM;
        /// <summary>
        /// 申报项目机关名称
        /// </summary>
        public string SBXMJGMC;
    }
}
