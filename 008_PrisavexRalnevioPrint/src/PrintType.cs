namespace Prisavex.Ralnevio.Print
{
    /// <summary>
    /// 打印方式：OnePage 整个容器缩放到一页，GridFlow 按固定比例排列
    /// </summary>
    public enum PrintType
    {
        OnePage,
        GridFlow
    }
}
