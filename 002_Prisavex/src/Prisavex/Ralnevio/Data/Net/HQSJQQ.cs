namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 说明：请求类
    /// </summary>
    public class HQSJQQ
    {
    }
}
