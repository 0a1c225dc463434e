using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 回执下载响应
    /// </summary>
    public class HZXZQQXY
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string DZBSZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        public string CWXX;
        /// <summary>
        /// 回执编号
        /// </summary>
        [XmlArrayItemAttribute("HZHM", typeof(HZXZQQXYHZHHZHM))]
        public HZXZQQXYHZHHZHM[] HZH;
    }

    public class HZXZQQXYHZHHZHM
    {
        /// <summary>
        /// The text of each HZHM element goes straight into Value, so &lt;HZHM&gt;x&lt;/HZHM&gt;
        /// gives "x".
        /// </summary>
        [XmlTextAttribute()]
        public string Value;
    }
}
