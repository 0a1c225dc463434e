namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 帐户树节点的类型。标准版的帐户节点是 Account、台帐是 FPTZ；HY 版是 AccoundDefault、Fptz，
    /// 另有已发件查询 YFJCX。
    /// </summary>
    public enum NodeType
    {
        None,
        Group,
        Account,
        AccoundDefault,
        FPTZ,
        Fptz,
        SJX,
        YFJ,
        YFJCX,
        RZWTG
    }
}
