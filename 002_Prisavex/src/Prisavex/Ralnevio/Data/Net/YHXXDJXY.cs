namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 用户信息登记响应
    /// </summary>
    public class YHXXDJXY
    {
    }
}
