using System;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// 台帐查询条件：由查询对话框填写，InvoiceData.GetSqlString 据此生成 SQL。
    /// 空的条件不参与查询。
    /// </summary>
    public class TZCXSqlSelect
    {
        /// <summary>
        /// 帐号
        /// </summary>
        public string ZHH;

        /// <summary>
        /// 按开票日期查询
        /// </summary>
        public bool UseKPRQ;
        public DateTime KPRQFrom;
        public DateTime KPRQTo;

        /// <summary>
        /// 按录入时间查询
        /// </summary>
        public bool UseLRSJ;
        public DateTime LRSJFrom;
        public DateTime LRSJTo;

        /// <summary>
        /// 按发送时间查询
        /// </summary>
        public bool UseFSSJ;
        public DateTime FSSJFrom;
        public DateTime FSSJTo;

        public string FPDM;
        public string FPHM;
        public string XFSBH;

        /// <summary>
        /// 认证状态（可有几个），空为全部
        /// </summary>
        public string[] RZZT;
    }
}
