using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// Written and read under the root element HZSJB, the same name as the HZSJB class, although
    /// the fields differ.
    /// </summary>
    [XmlRoot("HZSJB")]
    public class RZHzsjb
    {
        #region HZSJB
        public string HZHM;
        /// <summary>
        /// 账号
        /// </summary>
        public string ZHH;
        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string NSRNM;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// 旧CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 记段CA序列号
        /// </summary>
        public string JDCAXLH;
        /// <summary>
        /// 生成时间
        /// </summary>
        public string SCSJ;
        /// <summary>
        /// 回执类型
        /// </summary>
        public string HZLX;
        /// <summary>
        /// 异常类型代码
        /// </summary>
        public string YCLXDM;
        /// <summary>
        /// 异常类型名称
        /// </summary>
        public string YCLXMC;
        /// <summary>
        /// 财务信息
        /// </summary>
        public string CWXX;
        /// <summary>
        /// RZXH carries the same name as the log number fields on RZSJB and RZFSXY.
        /// </summary>
        public string RZXH;
        public string FS;
        public string BFFS;
        /// <summary>
        /// 压缩加密数据包
        /// </summary>
        public byte[] YSJMSJB;
        #endregion
    }
}
