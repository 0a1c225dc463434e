/*
 * Holds one site's contact details and a weighted list of server URLs, reads and writes them as a
 * Wz XML element, and picks which server to use. Deserialize builds an instance from a node, and
 * GetXmlElement produces the matching element. GetURL and CheckURLList both rely on GetUrlByQz,
 * which sorts the URL array in place by the string weight QZ and takes the last entry.
 * CheckURLList copies URLs into a backup, probes servers through the supplied HttpClient, rewrites
 * weights as it goes and records the answering server in ServerURL. ResumeURLs later swaps the
 * backup back in.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Net;

namespace Prisavex.Ralnevio.Data.XTCS
{
	/// <summary>
	/// URL的数据类型
	/// </summary>
    public class TypeWzdm
    {
        /// <summary>
        /// Deserialize and GetXmlElement share these element names, so renaming one changes both
        /// the format that is read and the format that is written.
        /// </summary>
        private const string webURLElementString = "Wz";
        private const string wzdmElementString = "WZDM";
        private const string wzmcElementString = "WZMC";
        private const string fwurlElementString = "FW_URL";
        private const string mainurlElementString = "MainURL";
        private const string urlsElementString = "URLs";
        private const string serverurlElementString = "ServerURL";
        private const string urlElementString = "URL";
        private const string qzElementString = "QZ";
        private const string rxdhElementString = "RXDH";
        private const string yhzhElementString = "YHZH";
        private const string cwdhElementString = "CWDH";
        private const string lxwmurlElementString = "LXWM_URL";
        private const string jszcemailElementString = "JSZC_EMAIL";
        private const string cwbgemailElementString = "CWBG_EMAIL";

        /// <summary>
        /// URL的编码
        /// </summary>
        public string WZDM;
        
        /// <summary>
        /// URL的名称
        /// </summary>
        public string WZMC;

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
        /// 服务器URL数组
        /// </summary>
        [XmlArrayItem("ServerURL",IsNullable=false)]
        public TypeURL[] URLs;

        /// <summary>
        /// Set by CheckURLList to whichever URL answered. Neither Deserialize nor GetXmlElement
        /// reads or writes it.
        /// </summary>
        public string ServerURL;//目前使用的serverURL

        /// <summary>
        /// Holds fresh TypeURL copies made by CheckURLList, so the weight changes it later makes to
        /// URLs do not reach the backup.
        /// </summary>
        private TypeURL[] backupURLs;//服务器URL数组的备份

        /// <summary>
        /// 通过传入的url字符串获得TypeURL实体
        /// </summary>
        public TypeURL GetTypeURLByURL(string url)
        {
            if(URLs == null) return null;

            // Returns the first entry whose URL equals the argument by ordinal string comparison,
            // or null when none does.
            foreach(TypeURL temp in URLs) 
                if(temp.URL == url) return temp;

            return null;
        }
        
        /// <summary>
        /// 获得可用url
        /// </summary>
        public string GetURL(string fixedurl)
        {
            // A non-blank fixedurl always wins. Otherwise MainURL is used when there are no server
            // URLs, and if there are, the highest-weighted one is used, which also leaves URLs
            // sorted by weight.
            if(fixedurl == null || fixedurl.Trim().Length == 0)
                if(URLs==null||URLs.Length==0) return MainURL;
                else return GetUrlByQz(URLs);
            else
                return fixedurl;
        }

        /// <summary>
        /// 恢复数组
        /// </summary>
        public void ResumeURLs()
        {
            // Before any CheckURLList call, backupURLs is null, so this would set URLs to null.
            // Call it only after a check.
            URLs = backupURLs;
        }
        
        /// <summary>
        /// 检查服务器是否可以连通并且服务器时间
        /// </summary>
        /// <returns>服务器时间</returns>
        /// <exception cref="System.Net.WebException">网络错误</exception>
        public DateTime CheckURLList(string fixedurl,HttpClient httpclient)
        {
            // Every return path replaces this initial value with the result of Fuwqsj.
            DateTime datetime=DateTime.Now;

            if(URLs != null)
            {
                // The backup is taken before any path runs, so even a fixed-URL or main-URL check
                // replaces the previous backup.
                backupURLs = new TypeURL[URLs.Length];
                int count = 0;

                foreach(TypeURL tempurl in URLs)
                {
                    backupURLs[count] = new TypeURL();
                    backupURLs[count].QZ = tempurl.QZ;
                    backupURLs[count].URL = tempurl.URL;
                    count ++;
                }

            }
            
            // Only null or empty counts as unset here, so a whitespace-only fixedurl is still
            // tried as a URL. A WebException from this call, or from the MainURL call below,
            // propagates and leaves ServerURL unchanged.
            if(fixedurl!=null && fixedurl.Length!=0)
            {
                httpclient.Config.Url = fixedurl;

                datetime=httpclient.Fuwqsj();
                ServerURL = fixedurl;

                return datetime;
            }

            if(URLs==null||URLs.Length==0)
            {
                httpclient.Config.Url = MainURL;

                datetime=httpclient.Fuwqsj();
                ServerURL = MainURL;

                return datetime;
            }

            Exception ex = null;
            // Makes up to URLs.Length attempts, and each one re-sorts URLs so the current highest
            // weight is tried next.
            for(int i=0; i<URLs.Length; i++)
            {   
                string tempurl = GetUrlByQz(URLs);
                // A null or blank URL in the top position ends the search at once with a
                // WebException instead of trying lower entries.
                if(tempurl == null ||tempurl.Trim().Length == 0) throw new System.Net.WebException("无可用服务网站！");

                TypeURL tempTypeUrl = GetTypeURLByURL(tempurl);

                httpclient.Config.Url = tempurl;

                try
                {
                    datetime=httpclient.Fuwqsj();
                    ServerURL = tempurl;
                    // The answering server's weight becomes 999, which sorts above weights such as
                    // 5 or 50, so later GetUrlByQz calls return it.
                    tempTypeUrl.QZ = "999";
 
                    return datetime;
                }
                catch(System.Net.WebException webex)
                {
                    // A failed server's weight drops to 0 before the next sort. For example, with
                    // weights 5, 3 and 1, the 5 server fails and becomes 0, so the next pass tries
                    // the 3 server. Only WebException is caught, and other exceptions escape the
                    // loop.
                    tempTypeUrl.QZ = "0";
                    StaticLib.WriteLog(webex.ToString());
                    ex = webex;
                    continue;
                }
            }
            // Reached only when every attempt failed, so ex holds the last WebException. The
            // weights in URLs stay rewritten until ResumeURLs is called.
            throw ex;
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="xmlnode">网站节点</param>
        /// <returns>URL的数据类型</returns>
        public static TypeWzdm Deserialize(XmlNode xmlnode)
        {
            // A null node gives a null result instead of an empty object.
            TypeWzdm tempObject = null;
            if(xmlnode != null)
            {
                tempObject = new TypeWzdm();
                tempObject.WZDM = StaticLib.DereializeElement(xmlnode,wzdmElementString);
                tempObject.WZMC = StaticLib.DereializeElement(xmlnode,wzmcElementString);
                tempObject.MainURL = StaticLib.DereializeElement(xmlnode,mainurlElementString);
                tempObject.FW_URL = StaticLib.DereializeElement(xmlnode,fwurlElementString);
                tempObject.CWBG_EMAIL = StaticLib.DereializeElement(xmlnode,cwbgemailElementString);
                tempObject.CWDH = StaticLib.DereializeElement(xmlnode,cwdhElementString);
                tempObject.JSZC_EMAIL = StaticLib.DereializeElement(xmlnode,jszcemailElementString);
                tempObject.LXWM_URL = StaticLib.DereializeElement(xmlnode,lxwmurlElementString);
                tempObject.RXDH = StaticLib.DereializeElement(xmlnode,rxdhElementString);
                tempObject.YHZH = StaticLib.DereializeElement(xmlnode,yhzhElementString);

                // This relative path selects the ServerURL children of the node's own URLs
                // element. When there are none, URLs becomes an empty array, not null, so GetURL
                // falls back to MainURL.
                XmlNodeList serverNodes = xmlnode.SelectNodes(urlsElementString+"/"+serverurlElementString);

                tempObject.URLs = new TypeURL[serverNodes.Count];
                for(int i=0;i<serverNodes.Count;i++)
                {
                    tempObject.URLs[i] = new TypeURL();
                    tempObject.URLs[i].URL = StaticLib.DereializeElement(serverNodes[i],urlElementString);
                    // QZ is kept as text, and ordering happens later through TypeURL.CompareTo.
                    tempObject.URLs[i].QZ =StaticLib.DereializeElement(serverNodes[i],qzElementString);
                }
            }
            return tempObject;
        }

        /// <summary>
        /// Builds a Wz element owned by the document but not yet attached, so the caller must
        /// append it. A null wzdm gives null.
        /// </summary>
        public static XmlElement GetXmlElement(XmlDocument xmldoc,TypeWzdm wzdm)
        {
            XmlElement webURLElement = null;
            if(wzdm != null)
            {
                webURLElement = xmldoc.CreateElement(webURLElementString);

                XmlElement wzdmElement = xmldoc.CreateElement(wzdmElementString);
                wzdmElement.InnerText = wzdm.WZDM;
                webURLElement.AppendChild(wzdmElement);

                XmlElement wzmcElement = xmldoc.CreateElement(wzmcElementString);
                wzmcElement.InnerText = wzdm.WZMC;
                webURLElement.AppendChild(wzmcElement);

                XmlElement fwURLElement = xmldoc.CreateElement(fwurlElementString);
                fwURLElement.InnerText = wzdm.FW_URL;
                webURLElement.AppendChild(fwURLElement);

                XmlElement mainURLElement = xmldoc.CreateElement(mainurlElementString);
                mainURLElement.InnerText = wzdm.MainURL;
                webURLElement.AppendChild(mainURLElement);

                XmlElement rxdhElement = xmldoc.CreateElement(rxdhElementString);
                rxdhElement.InnerText = wzdm.RXDH;
                webURLElement.AppendChild(rxdhElement);

                XmlElement yhzhElement = xmldoc.CreateElement(yhzhElementString);
                yhzhElement.InnerText = wzdm.YHZH;
                webURLElement.AppendChild(yhzhElement);

                XmlElement cwdhElement = xmldoc.CreateElement(cwdhElementString);
                cwdhElement.InnerText = wzdm.CWDH;
                webURLElement.AppendChild(cwdhElement);

                XmlElement lxwmurlElement = xmldoc.CreateElement(lxwmurlElementString);
                lxwmurlElement.InnerText = wzdm.LXWM_URL;
                webURLElement.AppendChild(lxwmurlElement);

                XmlElement jszcemailElement = xmldoc.CreateElement(jszcemailElementString);
                jszcemailElement.InnerText = wzdm.JSZC_EMAIL;
                webURLElement.AppendChild(jszcemailElement);

                XmlElement cwbgemailElement = xmldoc.CreateElement(cwbgemailElementString);
                cwbgemailElement.InnerText = wzdm.CWBG_EMAIL;
                webURLElement.AppendChild(cwbgemailElement);


                // The URLs element is always written, and is empty when the array is null, so
                // Deserialize reads it back as an empty array.
                XmlElement urlsElement = xmldoc.CreateElement(urlsElementString);
                if(wzdm.URLs != null)
                {
                    foreach(TypeURL url in wzdm.URLs)
                    {
                        XmlElement serverUrlElement = xmldoc.CreateElement(serverurlElementString);

                        XmlElement urlElement = xmldoc.CreateElement(urlElementString);
                        urlElement.InnerText = url.URL;
                        serverUrlElement.AppendChild(urlElement);

                        XmlElement qzElement = xmldoc.CreateElement(qzElementString);
                        qzElement.InnerText = url.QZ;
                        serverUrlElement.AppendChild(qzElement);

                        urlsElement.AppendChild(serverUrlElement);
                    }
                }
                webURLElement.AppendChild(urlsElement);
            }
            return webURLElement;
        }

        /// <summary>
        /// 通过权值获得url
        /// </summary>
        /// <param name="urls">url列表</param>
        /// <returns>url</returns>
        public static string GetUrlByQz(TypeURL[] urls)
        {
            // Sorts the caller's array in place, ascending by TypeURL.CompareTo, so the last entry
            // has the greatest weight. An empty array makes the index below throw, so the callers
            // here check the length first.
            Array.Sort(urls);
            return urls[urls.Length-1].URL;
        }
    }
	
    /// <summary>
    /// 服务器URL格式
    /// </summary>
    public class TypeURL:IComparable
	{
		/// <summary>
		/// 服务器URL
		/// </summary>
        public string URL;

		/// <summary>
		/// 服务器权值 越大优先级别越高
		/// </summary>
        public string QZ;

		/// <summary>
		/// 实现接口“比较”的方法
		/// </summary>
		/// <param name="obj">要比较的对象</param>
		/// <returns>小于返回-1,等于返回0,大于返回1</returns>
		public int CompareTo(object obj)
		{
			// A null weight sorts lowest. Otherwise weights compare as culture-sensitive strings,
			// not as numbers: 10 sorts below 9 because 1 precedes 9, so a weight of 9 is picked
			// over 10.
			if(QZ == null) return -1;
			else if(obj == null) return 1;
			else return QZ.CompareTo((obj as TypeURL).QZ);
		}
	} 
}
