using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 申报数据表
    /// </summary>
    public class SBSJB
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
        /// 旧CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 申报日期
        /// </summary>
        public string SBRQ;
		/// <summary>
		/// 申报编号
		/// </summary>
		public string SBXH;
        /// <summary>
        /// 文件名
        /// </summary>
        public string WJM;
        /// <summary>
        /// 压缩加密数据包
        /// </summary>
        public byte[] YSJMSJB;
        /// <summary>
        /// 申报项目
        /// </summary>
        [XmlArrayItemAttribute("SBXM", typeof(SBSJBSBXMHSBXM), IsNullable = false)]
        public SBSJBSBXMHSBXM[] SBXMH;
    }
}
