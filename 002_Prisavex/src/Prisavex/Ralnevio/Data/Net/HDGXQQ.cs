namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 核对更新请求
    /// </summary>
    public class HDGXQQ
    {
        /// <summary>
        /// 电子申报账号
        /// </summary>
        public string DZBSZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
        /// <summary>
        /// CA序列号
        /// </summary>
        public string CAXLH;
        /// <summary>
        /// CRC结果
        /// </summary>
        public string CRC;
        /// <summary>
        /// Two more CRC values sent beside CRC. Each HDXX item in the response carries its own CRC.
        /// </summary>
        public string SQSJCRC;
        public string DMCRC;
    }
}
