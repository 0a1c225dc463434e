namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 申报项目
    /// </summary>
    public class SBSJBSBXMHSBXM
    {
    }
}
