namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 说明：响应类
    /// </summary>
    public class HQSJXY
    {
    }
}
