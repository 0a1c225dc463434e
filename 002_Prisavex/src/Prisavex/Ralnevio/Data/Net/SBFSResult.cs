namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 申报反馈结果
    /// </summary>
    public enum SBFSResult
    {
        Unknown,
        Success,
        InvalidSign,
        InvalidCA,
        /// <summary>
        /// 重复申报
        /// </summary>
        CFSB
    }
}
