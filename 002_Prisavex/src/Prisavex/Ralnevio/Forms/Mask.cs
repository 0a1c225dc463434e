namespace Prisavex.Ralnevio.Forms
{
    /// <summary>
    /// ScaleLabel 的显示类型
    /// </summary>
    public enum Mask
    {
        Default
    }
}
