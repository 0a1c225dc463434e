namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 附件查询请求
    /// </summary>
    public class FJCSCXXY
    {
        /// <summary>
        /// 税务机关代码
        /// </summary>
        public string SWJGDM;
        /// <summary>
        /// CRC结果
        /// </summary>
        public string CRC;
        /// <summary>
        /// ZIP 字符串
        /// </summary>
        public string RZJZSJ;
        /// <summary>
        /// ZIP 字符串
        /// </summary>
        public string JSRZJTS;
        /// <summary>
        /// Same name as the CWXX field that the other response classes describe as 财务信息.
        /// </summary>
        public string CWXX;

        /// <summary>
        /// 有新的错误包
        /// </summary>
        public string YXCFBZ;
        /// <summary>
        /// 不掉出附件程序
        /// </summary>
        public string CFJG;
    }
}
