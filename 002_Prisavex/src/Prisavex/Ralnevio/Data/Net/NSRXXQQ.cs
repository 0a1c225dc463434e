namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 客户端请求服务器核定信息请求
    /// </summary>
    public class NSRXXQQ
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string ZHH;
    }
}
