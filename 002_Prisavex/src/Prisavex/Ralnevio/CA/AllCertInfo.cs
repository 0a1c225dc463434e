/*
 * Plain data holder with only public fields, filled through the out parameter of GetAllCertInfo
 * and returned by CAUtility.GetCAInfos and GetCAInfosNoInit. Every member is a string except
 * YongHu_Der, a byte array. The FaFang_ and YongHu_ groups share the same seven suffixes.
 */
namespace Prisavex.Ralnevio.CA
{
    public class AllCertInfo
    {
        public string version;
        public string ID;
        public string QianMingSuanFa;
        public string FaFang_GuoJia;
        public string FaFang_ZuZhi;
        public string FaFang_BuMen;
        public string FaFang_ShengShi;
        public string FaFang_TongYongMing;
        public string FaFang_City;
        public string FaFang_Email;
        public string YouXiaoQiShi;
        public string YouXiaoQiZhi;
        public string YongHu_GuoJia;
        public string YongHu_ZuZhi;
        public string YongHu_BuMen;
        public string YongHu_ShengShi;
        public string YongHu_TongYongMing;
        public string YongHu_City;
        public string YongHu_Email;
        public byte[] YongHu_Der;
        public string JiBie;
        public string JiJianJuID;
        public string NSRSBM;
    }
}
