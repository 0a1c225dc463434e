namespace Prisavex.Ralnevio.Print
{
    /// <summary>
    /// 页面水平对齐：Left 为新建打印的默认，Center 居中
    /// </summary>
    public enum HorAlignment
    {
        Left,
        Center
    }
}
