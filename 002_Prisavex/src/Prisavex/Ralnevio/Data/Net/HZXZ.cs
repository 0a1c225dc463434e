namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 回执下载
    /// </summary>
    public class HZXZ
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string ZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// 回执编号
        /// </summary>
        public string HZHM;
    }
}
