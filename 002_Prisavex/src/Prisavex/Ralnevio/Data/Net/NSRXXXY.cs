namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 客户端请求服务器核定信息响应
    /// </summary>
    public class NSRXXXY
    {
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// 国地税标识
        /// </summary>
        public string NSRDM;
        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string NSRMC;
        /// <summary>
        /// 税务机关代码
        /// </summary>
        public string FWSBH;
        /// <summary>
        /// 税务机关名称
        /// </summary>
        public string FWSMC;
        public string FJDM;
        /// <summary>
        /// HYFPBZ has the same name as the field that RZSJB describes as 互用发票标志.
        /// </summary>
        public string HYFPBZ;
        /// <summary>
        /// 财务信息
        /// </summary>
        public string CWXX;
    }
}
