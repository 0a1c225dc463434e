namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 外网认证结果查询请求
    /// </summary>
    public class WZRZJGQQ
    {
    }
}
