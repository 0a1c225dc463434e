namespace Prisavex.Ralnevio.CA
{
    /// <summary>
    /// CAAPI 的常量：设备类型、证书装载方式和证书属性编号
    /// </summary>
    public partial class CAAPI
    {
        /// <summary>
        /// 证书装载方式
        /// </summary>
        public enum LoadType : uint
        {
            LOAD_CERT_FROM_BLANK = 0
        }

        /// <summary>
        /// 设备类型，2代表盘符（软件密钥）
        /// </summary>
        public enum DevType : uint
        {
            SD_DEV_USBKEY = 1,
            SD_DEV_SOFT = 2
        }

        /// <summary>
        /// 证书属性编号（SEH_GetCertDetail 的细目号：11 有效期起，12 有效期止）
        /// </summary>
        public enum CertAttriconst : ushort
        {
            ValidBeforeStartTime = 11,
            ValidBeforeTime = 12
        }
    }
}
