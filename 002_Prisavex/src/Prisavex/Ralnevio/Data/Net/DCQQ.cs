namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 导出请求
    /// </summary>
    public class DCQQ
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string ZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
    }
}
