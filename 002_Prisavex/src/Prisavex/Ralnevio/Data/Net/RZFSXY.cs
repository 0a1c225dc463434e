/*
 * Carries the fields of a server response and reduces its return-code string FHDM to an RZFSResult
 * through the Result property.
 */
namespace Prisavex.Ralnevio.Data.Net
{
    public enum RZFSResult
    {
        /// <summary>
        /// Success is pinned to 0, so Fail is 1 and Unknown is 2. These numbers are not the FHDM
        /// codes.
        /// </summary>
        Success = 0,
        Fail,
        Unknown
    }

    /// <summary>
    /// 日志反馈响应
    /// </summary>
    public class RZFSXY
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
        /// 日志序号
        /// </summary>
        public string RZXH;
        /// <summary>
        /// 返回代码
        /// </summary>
        public string FHDM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string FHXX;
        /// <summary>
        /// 财务信息
        /// </summary>
        public string CWXX;

        /// <summary>
        /// Only "0" and "9" are recognised: "0" gives Success, "9" gives Fail, and any other value,
        /// null included, stays Unknown.
        /// </summary>
        public RZFSResult Result
        {
            get
            {
                RZFSResult retVal = RZFSResult.Unknown;
                switch (FHDM)
                {
                    case "0":
                        retVal = RZFSResult.Success;
                        break;
                    case "9":
                        retVal = RZFSResult.Fail;
                        break;
                }
                return retVal;
            }
        }
    }
}
