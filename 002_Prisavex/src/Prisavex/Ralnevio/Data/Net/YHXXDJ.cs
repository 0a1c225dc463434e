namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 用户信息登记
    /// </summary>
    public class YHXXDJ
    {
    }
}
