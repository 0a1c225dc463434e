namespace Prisavex.Ralnevio.Data.Net
{
    /// <summary>
    /// 查看保障请求
    /// </summary>
    public class CKBZQQ
    {
        /// <summary>
        /// 电子申报账号
        /// </summary>
        public string DZBSZHH;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NSRSBH;
    }
}
