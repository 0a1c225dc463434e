namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 附件查询请求
    /// </summary>
    public class FJCSCXQQ
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string ZHH;
        /// <summary>
        /// CRC结果
        /// </summary>
        public string CRC;
    }
}
