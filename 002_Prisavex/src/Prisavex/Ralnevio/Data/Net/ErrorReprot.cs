namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 描述客户端程序中的异常和错误信息
    /// </summary>
    public class ErrorReprot
    {
        /// <summary>
        /// 客户端发信人
        /// </summary>
        public string From;
        /// <summary>
        /// 收件人地址
        /// </summary>
        public string To;
        /// <summary>
        /// 邮件主题
        /// </summary>
        public string Subject;
        /// <summary>
        /// 邮件内容
        /// </summary>
        public string Body;
        /// <summary>
        /// 附件
        /// </summary>
        public string Attachment;
    }
}
