namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 版本类型：单机、代理、多用户等，以及各地的版本
    /// </summary>
    public enum VersionType
    {
        /// <summary>
        /// 单机版
        /// </summary>
        Single,
        SYJ,
        /// <summary>
        /// 管理机（代理）
        /// </summary>
        Manage,
        /// <summary>
        /// 网络版（多用户）
        /// </summary>
        NetWork,
        DaYun,
        VersionNet,
        Standard,
        Advanced,
        HY_MAC_INVOICE,
        Jcbb,
        家供电
    }
}
