namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 回执下载请求
    /// </summary>
    public class HZXZQQ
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
        /// CA序列号
        /// </summary>
        public string CAXLH;
    }
}
