namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 扫描仪基类；本程序集的资源（如 HYRZ.mdb 模板）也以它的程序集读取
    /// </summary>
    public class Scanner
    {
    }
}
