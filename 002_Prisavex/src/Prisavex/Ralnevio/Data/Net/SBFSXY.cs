/*
 * Holds a server response whose item list SBXMH is written as an element of repeated SBXM
 * children, with null entries left out. Its return-code string FHDM is read through Result, which
 * maps it to an SBFSResult.
 */
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 申报反馈响应
    /// </summary>
    public class SBFSXY
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string DZBSZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// 申报序号
        /// </summary>
        public string SBXH;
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
        /// 申报项目
        /// </summary>
        [XmlArrayItemAttribute("SBXM", typeof(SBFSXYSBXMHSBXM), IsNullable = false)]
        public SBFSXYSBXMHSBXM[] SBXMH;

        /// <summary>
        /// The codes differ from DLXY.Result. Here "1" is InvalidSign and "3" is CFSB, while DLXY
        /// uses them for NoAccount and InvalidSign, so the two mappings cannot be shared.
        /// </summary>
        public SBFSResult Result
        {
            get
            {
                // Unknown is preset, so "4", null and any unlisted code all return Unknown; the
                // explicit "4" case changes nothing.
                SBFSResult retVal = SBFSResult.Unknown;
                switch (FHDM)
                {
                    case "0":
                        retVal = SBFSResult.Success;
                        break;
                    case "1":
                        retVal = SBFSResult.InvalidSign;
                        break;
                    case "2":
                        retVal = SBFSResult.InvalidCA;
                        break;
                    case "3":
                        retVal = SBFSResult.CFSB;
                        break;
                    case "4":
                        retVal = SBFSResult.Unknown;
                        break;
                }
                return retVal;
            }
        }
    }

    /// <summary>
    /// 申报项目
    /// </summary>
    public class SBFSXYSBXMHSBXM
    {
        /// <summary>
        /// 申报项目代码
        /// </summary>
        public string SBXMDM;
        /// <summary>
        /// 申报项目机关代码
        /// </summary>
        public string SBXMJGDM;
        /// <summary>
        /// 申报项目机关名称
        /// </summary>
        public string SBXMJGMC;
    }
}
