namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 日志数据表
    /// </summary>
    public class RZSJB
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string ZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// 旧CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 记段CA序列号
        /// </summary>
        public string JDCAXLH;
        /// <summary>
        /// 发送日期
        /// </summary>
        public string FSRQ;
        /// <summary>
        /// 发送批次
        /// </summary>
        public string FSPC;
        /// <summary>
        /// 日志序号
        /// </summary>
        public string RZXH;
        /// <summary>
        /// 千元电报类型
        /// </summary>
        public string QYDBBLX;
        /// <summary>
        /// 文件名
        /// </summary>
        public string WJM;
        /// <summary>
        /// 数据共享方式
        /// </summary>
        public string FS;
        /// <summary>
        /// Public fields, so XmlSerializer writes them as elements with these exact names. Renaming
        /// any of them changes the message.
        /// </summary>
        public string ScannerID;
        public string ScannerName;
        public string OCRVersion;
        /// <summary>
        /// 加密标志
        /// </summary>
        public string JMBZ;
        /// <summary>
        /// 互用发票标志
        /// </summary>
        public string HYFPBZ;
        /// <summary>
        /// 压缩加密数据包
        /// </summary>
        public string YSJMSJB;
    }
}
