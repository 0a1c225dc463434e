namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 查看保障响应
    /// </summary>
    public class CKBZXY
    {
        /// <summary>
        /// 保障信息
        /// </summary>
        public string CKBZ;
    }
}
