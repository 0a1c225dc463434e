namespace Prisavex.Ralnevio.UIControl.HY
{
    /// <summary>
    /// HY 版的帐户首页：与标准版相同的各状态份数和转到台帐的链接
    /// </summary>
    public class UserControlAccountHYHome : UserControlAccountDefault
    {
    }
}
