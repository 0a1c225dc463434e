namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// Unknown doubles as the fallback for any return code not listed in Result.
    /// </summary>
    public enum DLResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 无此用户
        /// </summary>
        NoAccount,
        /// <summary>
        /// 无效的CA证书
        /// </summary>
        InvalidCA,
        /// <summary>
        /// 随机数验证失败
        /// </summary>
        InvalidSign,
        /// <summary>
        /// 未知
        /// </summary>
        Unknown,
    }

    /// <summary>
    /// 登录响应
    /// </summary>
    public class DLXY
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
        /// 返弧代码
        /// </summary>
        public string FHDM;
        /// <summary>
        /// 返弧信息
        /// </summary>
        public string FHXX;
        /// <summary>
        /// CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// 财务信息
        /// </summary>
        public string CWXX;

        /// <summary>
        /// Read-only, so XmlSerializer leaves it out of the XML. FHDM "0" gives Success, "1"
        /// NoAccount, "2" InvalidCA and "3" InvalidSign. "9", null or any other code gives Unknown.
        /// </summary>
        public DLResult Result
        {
            get
            {
                DLResult result = DLResult.Unknown;
                switch (FHDM)
                {
                    case "0":
                        result = DLResult.Success;
                        break;
                    case "1":
                        result = DLResult.NoAccount;
                        break;
                    case "2":
                        result = DLResult.InvalidCA;
                        break;
                    case "3":
                        result = DLResult.InvalidSign;
                        break;
                    // Gives the same value as the fallback.
                    case "9":
                        result = DLResult.Unknown;
                        break;
                }
                return result;
            }
        }
    }
}
