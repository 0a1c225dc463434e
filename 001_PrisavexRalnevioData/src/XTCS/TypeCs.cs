using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data.XTCS
{
	/// <summary>
	/// 系统参数
	/// </summary>
    public class TypeCs
    {
        /// <summary>
        /// 税务机关代码
        /// </summary>
        public string SWJGDM;
        
        /// <summary>
        /// 参数名
        /// </summary>
        public string CSM;

        /// <summary>
        /// 参数值
        /// </summary>
        public string CSZ;

        /// <summary>
        /// 参数说明
        /// </summary>
        public string CSSM;
    }
}
