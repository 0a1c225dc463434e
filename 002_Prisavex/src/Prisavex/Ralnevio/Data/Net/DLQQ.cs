namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 登录请求
    /// </summary>
    public class DLQQ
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
        /// 随机数
        /// </summary>
        public string SJS;
        /// <summary>
        /// 随机数签名
        /// </summary>
        public string SJSQM;
        /// <summary>
        /// CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 电脑代码
        /// </summary>
        public string DLDDM;
    }
}
