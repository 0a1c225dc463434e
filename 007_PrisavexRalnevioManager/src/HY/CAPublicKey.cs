/*
 * Converts a CA public key record between XML and a plain object with six string fields.
 * Deserialize builds an instance from the children of a given node, and Serialize writes the same
 * fields back as child elements of a new node. Both methods use the same six name constants, so a
 * node that Serialize produces can be passed to Deserialize.
 */
using System.Xml;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.Manager.HY
{
    /// <summary>
    /// CA公钥
    /// </summary>
    public class CAPublicKey
    {
        /// <summary>
        /// These constants are the child element names used in both directions. Renaming one
        /// changes the XML that is written and the XML that is expected, so stored documents that
        /// use the old name would no longer fill that field.
        /// </summary>
        private const string XLH = "XLH";
        private const string TYM = "TYM";
        private const string YXQQ = "YXQQ";
        private const string YXQZ = "YXQZ";
        private const string JJJDM = "JJJDM";
        private const string EMAIL = "EMAIL";

        /// <summary>
        /// 序列号
        /// </summary>
        public string XuLieHao;

        /// <summary>
        /// 通用名
        /// </summary>
        public string TongYongMing;

        /// <summary>
        /// 有效期起
        /// </summary>
        public string YouXiaoQiQi;

        /// <summary>
        /// 有效期止
        /// </summary>
        public string YouXiaoQiZhi;

        /// <summary>
        /// 基检局代码
        /// </summary>
        public string JiJianJuDaiMa;

        /// <summary>
        /// 电子邮件
        /// </summary>
        public string Email;

        /// <summary>
        /// 反序列化本类，即根据传入的XmlNode构建本类的实例
        /// </summary>
        /// <param name="node">指定的XmlNode</param>
        public static CAPublicKey Deserialize(XmlNode node)
        {
            // The result stays null when node is null, so callers must check it before use.
            CAPublicKey capubkey = null;
            if (node != null && node.InnerXml != null)
            {
                capubkey = new CAPublicKey();
                // Each field is looked up by element name through StaticLib.DereializeElement, so
                // the order of these reads does not matter.
                capubkey.XuLieHao = StaticLib.DereializeElement(node, XLH);
                capubkey.TongYongMing = StaticLib.DereializeElement(node, TYM);
                capubkey.YouXiaoQiQi = StaticLib.DereializeElement(node, YXQQ);
                capubkey.YouXiaoQiZhi = StaticLib.DereializeElement(node, YXQZ);
                capubkey.JiJianJuDaiMa = StaticLib.DereializeElement(node, JJJDM);
                capubkey.Email = StaticLib.DereializeElement(node, EMAIL);                
            }
            return capubkey;
        }

        /// <summary>
        /// 序列化本类，即根据本类实例返回被当前XmlDocument管理的XmlNode
        /// </summary>
        /// <param name="xmldoc">作为创建XmlNode的XmlDocument</param>
        public XmlNode Serialize(XmlDocument xmldoc)
        {
            // CreateElement only creates a node owned by xmldoc and does not insert it anywhere,
            // so the caller must append the returned node. A null xmldoc throws here.
            XmlNode node = xmldoc.CreateElement("CAPublicKey");
            // A null field writes no element at all, but an empty string writes an empty element.
            // Children always follow the order XLH, TYM, YXQQ, YXQZ, JJJDM, EMAIL.
            if (XuLieHao != null)
            {
                XmlElement xmle = xmldoc.CreateElement(XLH);
                xmle.InnerText = XuLieHao;
                node.AppendChild(xmle);
            }
            if (TongYongMing != null)
            {
                XmlElement xmle = xmldoc.CreateElement(TYM);
                xmle.InnerText = TongYongMing;
                node.AppendChild(xmle);
            }
            if (YouXiaoQiQi != null)
            {
                XmlElement xmle = xmldoc.CreateElement(YXQQ);
                xmle.InnerText = YouXiaoQiQi;
                node.AppendChild(xmle);
            }
            if (YouXiaoQiZhi != null)
            {
                XmlElement xmle = xmldoc.CreateElement(YXQZ);
                xmle.InnerText = YouXiaoQiZhi;
                node.AppendChild(xmle);
            }
            if (JiJianJuDaiMa != null)
            {
                XmlElement xmle = xmldoc.CreateElement(JJJDM);
                xmle.InnerText = JiJianJuDaiMa;
                node.AppendChild(xmle);
            }
            if (Email != null)
            {
                XmlElement xmle = xmldoc.CreateElement(EMAIL);
                xmle.InnerText = Email;
                node.AppendChild(xmle);
            }
            // Deserialize does not check the root tag name, so this node reads back directly.
            return node;
        }
    }
}
