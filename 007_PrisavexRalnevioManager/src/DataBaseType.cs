namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 数据库类型。数值与 VersionSetting.xml 中的 CurrentType 代码一致：0 Access，1 SQL Server，2 Oracle。
    /// </summary>
    public enum DataBaseType
    {
        /// <summary>
        /// Access（Jet OLE DB）
        /// </summary>
        Access = 0,

        /// <summary>
        /// SQL Server
        /// </summary>
        SqlServer = 1,

        /// <summary>
        /// Oracle
        /// </summary>
        Oracle = 2
    }
}
