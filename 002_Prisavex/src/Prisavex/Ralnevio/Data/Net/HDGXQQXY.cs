using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.Net
{
    #region HDGXQQXY
    /// <summary>
    /// 核定更新请求响应
    /// </summary>
    public class HDGXQQXY
    {
        /// <summary>
        /// 电子申报账号
        /// </summary>
        public string DZBSZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 财务信息
        /// </summary>
        public string CWXX;
        /// <summary>
        /// 核定项信息
        /// </summary>
        [XmlArrayItemAttribute("HDXX", typeof(HDGXQQXYHDXXHHDXX), IsNullable = false)]
        public HDGXQQXYHDXXHHDXX[] HDXXH;
    }
    #endregion

    #region HDGXQQXYHDXXHHDXX
    /// <summary>
    /// 核定项信息
    /// </summary>
    public class HDGXQQXYHDXXHHDXX
    {
        /// <summary>
        /// CRC结果
        /// </summary>
        public string CRC;
        /// <summary>
        /// 数据类型
        /// </summary>
        public string SJLX;

        /// <summary>
        /// Read-only, so it is never serialized. SJLX "0" gives 核定, "1" gives 上期数据 and "2" gives
        /// 代码数据. Null or any other code gives an empty string, not null. For example, an item with
        /// SJLX "1" shows 上期数据.
        /// </summary>
        public string SJLXMC
        {
            get
            {
                string retValue = string.Empty;
                switch (SJLX)
                {
                    case "0":
                        retValue = "核定";
                        break;
                    case "1":
                        retValue = "上期数据";
                        break;
                    case "2":
                        retValue = "代码数据";
                        break;
                }
                return retValue;
            }
        }

        /// <summary>
        /// 返弧代码
        /// </summary>
        public string FHDM;
        /// <summary>
        /// 返弧信息
        /// </summary>
        public string FHXX;
        /// <summary>
        /// 文件名
        /// </summary>
        public string WJM;
        /// <summary>
        /// 压缩加密数据包
        /// </summary>
        public byte[] YSJMSJB;
    }
    #endregion
}
