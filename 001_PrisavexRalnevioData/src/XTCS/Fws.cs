/*
 * Looks up one service-provider record in an XML file by its code and copies its child elements
 * into a new Fws. Deserialize parses the whole file and scans each /XTCS/Fws element for an FWSDM
 * child whose text equals the requested code. It stops at the first matching element in document
 * order. When nothing matches it returns null rather than throwing, so callers must check the
 * result.
 */
using System.Xml;
using System.Xml.Serialization;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.Data.XTCS
{
    /// <summary>
    /// 服务商URL的数据类型
    /// </summary>
    public class Fws
    {
        private const string webURLElementString = "Fws";
        private const string fwsdmElementString = "FWSDM";
        private const string fwsmcElementString = "FWSMC";
        private const string fwurlElementString = "FW_URL";
        private const string mainurlElementString = "MainURL";
        private const string serverurlElementString = "ServerURL";
        private const string qzElementString = "QZ";
        private const string rxdhElementString = "RXDH";
        private const string yhzhElementString = "YHZH";
        private const string cwdhElementString = "CWDH";
        private const string lxwmurlElementString = "LXWM_URL";
        private const string jszcemailElementString = "JSZC_EMAIL";
        private const string cwbgemailElementString = "CWBG_EMAIL";

        /// <summary>
        /// 服务商URL的编码
        /// </summary>
        public string FWSDM;
        
        /// <summary>
        /// 服务商URL的名称
        /// </summary>
        public string FWSMC;

        /// <summary>
        /// 联系我们URL
        /// </summary>
        public string LXWM_URL;

        /// <summary>
        /// 服务端URL
        /// </summary>
        public string FW_URL;

        /// <summary>
        /// 主服务器URL
        /// </summary>
        public string MainURL;

        /// <summary>
        /// 财务报告email
        /// </summary>
        public string CWBG_EMAIL;

        /// <summary>
        /// 技术支持email
        /// </summary>
        public string JSZC_EMAIL;

        /// <summary>
        /// 热线电话
        /// </summary>
        public string RXDH;

        /// <summary>
        /// 银行账号
        /// </summary>
        public string YHZH;

        /// <summary>
        /// 财务电话
        /// </summary>
        public string CWDH;
        
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="fwsdm">服务商代码</param>
        /// <returns>服务商URL的数据类型</returns>
        public static Fws Deserialize(string fileName,string fwsdm)
        {
            XmlDocument xmldoc=new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched
            // while parsing.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(StaticLib.GetFileContent(fileName));
            XmlNode xmlnode = null;
            // A null code becomes an empty string, so it matches an Fws whose FWSDM element is
            // present but empty.
            string key = fwsdm == null ? "" : fwsdm;
            // The absolute path requires the root element to be XTCS. Any other root yields no
            // candidates and a null result.
            foreach(XmlNode fwsNode in xmldoc.DocumentElement.SelectNodes("/XTCS/Fws"))
            {
                // If one Fws holds several FWSDM children, any one that matches selects it. The
                // break then keeps the first matching Fws.
                foreach(XmlNode fwsdmNode in fwsNode.SelectNodes(fwsdmElementString))
                    if(fwsdmNode.InnerText == key) xmlnode = fwsNode;
                if(xmlnode != null) break;
            }
            Fws tempObject = null;
            // No match leaves xmlnode null, so the method returns null instead of an empty object.
            if(xmlnode != null)
            {
                tempObject = new Fws();
                // Each field is filled from the child element named by the matching constant, read
                // only from the selected Fws node.
                tempObject.FWSDM = StaticLib.DereializeElement(xmlnode,fwsdmElementString);
                tempObject.FWSMC = StaticLib.DereializeElement(xmlnode,fwsmcElementString);
                tempObject.MainURL = StaticLib.DereializeElement(xmlnode,mainurlElementString);
                tempObject.FW_URL = StaticLib.DereializeElement(xmlnode,fwurlElementString);
                tempObject.CWBG_EMAIL = StaticLib.DereializeElement(xmlnode,cwbgemailElementString);
                tempObject.CWDH = StaticLib.DereializeElement(xmlnode,cwdhElementString);
                tempObject.JSZC_EMAIL = StaticLib.DereializeElement(xmlnode,jszcemailElementString);
                tempObject.LXWM_URL = StaticLib.DereializeElement(xmlnode,lxwmurlElementString);
                tempObject.RXDH = StaticLib.DereializeElement(xmlnode,rxdhElementString);
                tempObject.YHZH = StaticLib.DereializeElement(xmlnode,yhzhElementString);

            }
            return tempObject;
        }
    }
}
