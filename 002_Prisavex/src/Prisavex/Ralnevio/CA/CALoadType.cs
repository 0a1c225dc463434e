namespace Prisavex.Ralnevio.CA
{
    /// <summary>
    /// CA证书的装载方式
    /// </summary>
    public enum CALoadType
    {
        /// <summary>
        /// USB 棒
        /// </summary>
        USB,
        /// <summary>
        /// 证书文件
        /// </summary>
        File,
        /// <summary>
        /// 网上证书
        /// </summary>
        Web,
        /// <summary>
        /// 本地证书
        /// </summary>
        Local
    }
}
