/*
 * Sends requests to a server over HTTP POST and returns the replies, either as typed objects or as
 * strings. Each public operation first sets the shared subUrl field to a servlet path. It then
 * calls the object overload of SendRequest, which serializes the request to XML and passes the
 * bytes to the byte overload, which posts to Config.Url plus subUrl. The last request and response
 * bytes, the session cookie and subUrl live in instance fields, so concurrent calls on one
 * instance share them. A table of one-shot timers marks each account that logged in successfully
 * for ten minutes.
 */
using System;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Data.Net;

namespace Prisavex.Ralnevio.Net
{
    public class HttpClient
    {
        public const string FJCAURL = "/ralnevio/fjca/";
        public const string XTCSURL = "/ralnevio/prisavex/";
        /// <summary>
        /// Read only by DownloadHzlb, which inserts "Hy" into its servlet path when this is true.
        /// </summary>
        public bool HYMode = false;

        /// <summary>
        /// Must be assigned before any request, because Config.Url is dereferenced to build every
        /// relative URL and the whole object is passed to SetProxy.
        /// </summary>
        public HttpConfig Config; // URL配置

        /// <summary>
        /// Overwritten with the posted bytes on every call to the byte overload of SendRequest.
        /// </summary>
        private byte[] bufRequest;
        private byte[] bufResponse;
        /// <summary>
        /// Every public operation writes this just before sending, and the byte overload of
        /// SendRequest reads it, so the assignment must come first.
        /// </summary>
        private string subUrl = ""; // 操作的功能地址
        /// <summary>
        /// Holds the whole first value of the latest Set-Cookie header; later requests send it back
        /// unchanged as the Cookie header.
        /// </summary>
        private string javaSessionId;

        //////////////////////////////////////////////////////////////////////////
        // 增加单点登录功能
        //////////////////////////////////////////////////////////////////////////
        private System.Collections.Hashtable accountLoginTimers = new System.Collections.Hashtable();

        public HttpClient()
        {
        }

        // 清除登陆标志
        private void OnLoginTimerTick(object state)
        {
            // The timer passes the account number as its state, so any other state type is
            // ignored.
            if (state is string)
            {
                string zhh = state as string;
                if (accountLoginTimers.ContainsKey(zhh))
                {
                    accountLoginTimers.Remove(zhh);
                }
            }
        }

        /// <summary>
        /// Starts a timer with a due time of 600000 ms (10 minutes) and a period of -1, so it fires
        /// once and its callback removes the account. If the account is already present, the
        /// existing timer is left running and is not restarted.
        /// </summary>
        private void InitialLogin(string zhh)
        {
            if (!accountLoginTimers.ContainsKey(zhh))
            {
                System.Threading.Timer timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnLoginTimerTick), zhh, 600000, -1);
                accountLoginTimers.Add(zhh, timer);
            }
        }

        /// <summary>
        /// Returns true for every account, so Login always sends the request to the server.
        /// </summary>
        private bool NeedLogin(string zhh)
        {
            return true;
        }
        
        /// <summary>
        /// Change(0, -1) makes the timer fire once at once, so OnLoginTimerTick removes the entry
        /// on a thread-pool thread; the entry may still be present for a moment after this method
        /// returns.
        /// </summary>
        public void UnInitialLogin(string zhh)
        {
            if (accountLoginTimers.ContainsKey(zhh))
            {
                System.Threading.Timer timer = (System.Threading.Timer)accountLoginTimers[zhh];
                timer.Change(0, -1);
            }
        }

        /// <summary>
        /// The request is encoded as UTF-8, but the reply is decoded with Encoding.Default, the
        /// system's ANSI code page.
        /// </summary>
        private string SendRequest(string request)
        {
            string response = "";
            byte[] br = System.Text.Encoding.UTF8.GetBytes(request);
            byte[] resp = SendRequest(br);
            response = System.Text.Encoding.Default.GetString(resp);
            return response;
        }

        private byte[] SendRequest(byte[] request)
        {
            byte[] response = null;
            // Plain concatenation, so Config.Url should not end with a slash, since every servlet
            // path here starts with one.
            string url = Config.Url + subUrl;
            StaticLib.WrtieNetLog(url);
            WebClient client = new WebClient();
            // SetProxy changes the process-wide default proxy, and this new WebClient uses that
            // default because it has no proxy of its own.
            SetProxy(Config);            
            // 解决缓存问题，每次都去服务器中获取信息
            client.Headers.Set("Pragma", "no-cache");
            client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            if (javaSessionId != "") client.Headers.Add("Cookie", javaSessionId);
            bufRequest = request; // 保存请求报文
            // UploadData throws WebException on a failed connection or an error status; the
            // exception propagates, and the cookie and bufResponse are then left unchanged.
            response = client.UploadData(url, "POST", request);
            // 获取JavaSessionId
            GetJavaSessionId(client.ResponseHeaders);
            // 保存响应报文
            bufResponse = response;
            return response;
        }
        
        /// <summary>
        /// Three cases: an explicit proxy, the IE default proxy, or an empty proxy for direct
        /// connections. A null config leaves the global setting as it was.
        /// </summary>
        private void SetProxy(HttpConfig config)
        {
             if (config!=null) 
               if (config.IsUseProxy)
               {
                 // The second argument enables bypassing the proxy for local addresses.
                 System.Net.WebProxy webproxy = new WebProxy("http://"+ config.ProxyIP+":"+ config.ProxyPort.ToString(),true);
                 // Credentials are attached only when a user name is given; the domain decides
                 // which NetworkCredential constructor is used.
                 if ((config.PorxyDomain == "")&&(config.ProxyUserName!=""))
                 {
                     NetworkCredential c = new NetworkCredential(config.ProxyUserName,config.ProxyPassword);
                     webproxy.Credentials = c;
                 }
                 
                 if ((config.PorxyDomain != "")&&(config.ProxyUserName!=""))
                 {
                                        
                     NetworkCredential c = new NetworkCredential(config.ProxyUserName, config.ProxyPassword,config.PorxyDomain);
                     webproxy.Credentials =c;
                 }

                 GlobalProxySelection.Select = webproxy;
               }
               else if (config.IsUseIEDefaultConfig)
                  GlobalProxySelection.Select = WebProxy.GetDefaultProxy();
               else GlobalProxySelection.Select = GlobalProxySelection.GetEmptyWebProxy();
              
        }
        

        /// <summary>
        /// Checks every response header and keeps only the first value of an exact "Set-Cookie"
        /// key. If the reply has no such header, the previous cookie is kept.
        /// </summary>
        private void GetJavaSessionId(WebHeaderCollection headers)
        {
            string key = "";
            string val = "";
            for (int i = 0; i < headers.Keys.Count; i++)
            {
                key = headers.Keys[i].ToString();
                val = headers.GetValues(key)[0];
                // key中存在Set-Cookies 解析value中的JSESSIONID放到全局变量中，以后的请求的报文头均要加入。
                if (key == "Set-Cookie") javaSessionId = val;
            }
        }

        /// <summary>
        /// Serializes with StaticLib.Serial and deletes every CR and LF in the whole XML, including
        /// any inside text values. The bytes are then re-encoded with Encoding.Default before
        /// posting.
        /// </summary>
        private object SendRequest(Object request, Type objectType)
        {
            object response = null;
            MemoryStream ms = new MemoryStream();
            StaticLib.Serial(request, ms);
            int len = (int)ms.Length;
            byte[] br = ms.ToArray();
            ms.Close();
            string bf = Encoding.Default.GetString(br);
            // 删除XML头中的换行
             bf = bf.Replace("\n", "").Replace("\r", "");
            br = Encoding.Default.GetBytes(bf);
            StaticLib.WrtieNetLog("发送报文"+bf);
            
            byte[] rs = SendRequest(br);
            // When string is requested, the raw reply is decoded and returned without logging or
            // deserialization; any other type is deserialized from a fresh stream.
            if (objectType.Equals("".GetType()))
            {
                response = Encoding.Default.GetString(rs);
            }
            else
            {
                string bff = Encoding.Default.GetString(rs);
                StaticLib.WrtieNetLog("接收报文"+bff);
                MemoryStream sr = new MemoryStream();
                sr.Write(rs, 0, rs.Length);
                // Rewinds the stream after writing so that deserialization reads from the first
                // byte.
                sr.Position = 0;
                response = StaticLib.DeSerializeForHttp(sr, objectType);
                sr.Close();
            }
            return response;
        }
        //////////////////////////////////////////////////////////////////////////
        #region 相应功能发送请求
        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="dlqq"></param>
        /// <returns></returns>
        public DLXY Login(DLQQ dlqq)
        {
            if (NeedLogin(dlqq.ZHH))
            {
                subUrl = "/wzd/prisavex/wzdDengLServlet";
                Object response = this.SendRequest(dlqq, typeof(DLXY));
                DLXY dlxy = (DLXY)response;
                // An FHDM of "0" means success here, and only then is the account's ten-minute
                // login mark started.
                if (dlxy.FHDM == "0") this.InitialLogin(dlqq.ZHH);
                return dlxy;
            }
            else
            {
                DLXY dlxy = new DLXY();
                dlxy.FHDM = "0";
                dlxy.FHXX = "登陆成功";
                return dlxy;
            }
        }

        /// <summary>
        /// 发送认证数据
        /// </summary>
        /// <param name="rzsjb"></param>
        public RZFSXY SendRZSJ(RZSJB rzsjb)
        {

            subUrl = "/wzd/prisavex/wzdRenZUploadServlet";

            Object response = this.SendRequest(rzsjb, typeof(RZFSXY));
            return (RZFSXY)response;
        }

        /// <summary>
        /// 登出
        /// </summary>
        /// <param name="dcqq"></param>
        public string Logout(DCQQ dcqq)
        {
            // Clears the local login mark before contacting the server, so it is cleared even if
            // the logout request throws.
            this.UnInitialLogin(dcqq.ZHH);
            subUrl = "/wzd/prisavex/wzdDengCServlet";
            Object response = this.SendRequest(dcqq, "".GetType());
            return (string)response;
        }

        /// <summary>
        /// 发送FJ参数查询请求
        /// </summary>
        /// <param name="fjcscxqq"></param>
        /// <returns></returns>
        public FJCSCXXY FJSJCX(FJCSCXQQ fjcscxqq)
        {
            subUrl = "/wzd/prisavex/fenjCscxServlet";

            Object response = this.SendRequest(fjcscxqq, typeof(FJCSCXXY));
            return  (FJCSCXXY)response;
        }

        /// <summary>
        /// 发送会话数据下载
        /// </summary>
        /// <param name="hzxz"></param>
        /// <returns></returns>
        public HZSJB DownloadHz(HZXZ hzxz)
        {
            subUrl = "/wzd/prisavex/wzdHuiZSJDownloadServlet";
            Object response = this.SendRequest(hzxz, typeof(HZSJB));
            return (HZSJB)response;
        }

        /// <summary>
        /// 发送会话数据列表下载
        /// </summary>
        /// <param name="hzxzqq"></param>
        /// <returns></returns>
        public HZXZQQXY DownloadHzlb(HZXZQQ hzxzqq)
        {
            // With HYMode the path becomes "/wzd/prisavex/wzdHyHuiZHDownloadServlet".
            subUrl = "/wzd/prisavex/wzd"+(HYMode?"Hy":string.Empty)+"HuiZHDownloadServlet";
            
            Object response = this.SendRequest(hzxzqq, typeof(HZXZQQXY));
            return (HZXZQQXY)response;
        }
        /// <summary>
        /// 下载认证数据
        /// </summary>
        /// <param name="hzxz"></param>
        /// <returns></returns>
        public RZHzsjb DownloadRZHz(HZXZ hzxz)
        {
            // Posts to the same servlet as DownloadHz, but deserializes the reply into RZHzsjb.
            subUrl = "/wzd/prisavex/wzdHuiZSJDownloadServlet";
            Object response = this.SendRequest(hzxz, typeof(RZHzsjb));
            return (RZHzsjb)response;
        }

        /// <summary>
        /// 发送外网认证结果查询请求
        /// </summary>
        /// <param name="wzrzjgqq"></param>
        /// <returns></returns>
        public string DownloadWZRZJG(WZRZJGQQ wzrzjgqq)
        {
            subUrl = "/wzd/prisavex/wzrzjgGetServlet";
            Object response = this.SendRequest(wzrzjgqq, "".GetType());

            return  response as string;
        }

        /// <summary>
        /// 发送纳税人信息查询请求
        /// </summary>
        /// <param name="nsrxxqq"></param>
        /// <returns></returns>
        public NSRXXXY DownNSRXX(NSRXXQQ nsrxxqq)
        {
            subUrl = "/wzd/prisavex/nsrxxGetServlet";
            Object response = this.SendRequest(nsrxxqq,typeof(NSRXXXY));
            return (NSRXXXY)response;       
        }


        /// <summary>
        /// 发送与服务器同步请求
        /// </summary>
        /// <returns></returns>
        public DateTime Fuwqsj()
        {
            string qqsj = "";
            subUrl = "/wzd/prisavex/wzdXiTSJGetServlet";
            // A fixed request body; the server's reply is expected to be XML whose root's first
            // child holds the time text.
            string qqnr = "<?xml version=\"1.0\" encoding=\"gb2312\"?><HQSJQQ>Give Me Your Time</HQSJQQ>";
            string sfsj = SendRequest(qqnr);
            StaticLib.WriteLog(sfsj);
  
            XmlDocument docXml = new XmlDocument();
            // With no resolver, LoadXml resolves no external DTDs or entities.
            docXml.XmlResolver = null;
            docXml.LoadXml(sfsj);
 
            qqsj=docXml.DocumentElement.FirstChild.InnerText;

            // Expects an eight-digit date, a space and a six-digit time. A null provider means the
            // current culture, and any other layout throws FormatException.
            return DateTime.ParseExact(qqsj, "yyyyMMdd HHmmss", null);
        }


        /// <summary>
        /// 发送请求功能，返回string
        /// </summary>
        /// <param name="url"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public string SendString(string url, string request)
        {
            // url is a relative path and is appended to Config.Url like the fixed servlet paths.
            this.subUrl = url;
            string response = this.SendRequest(request);
            return response;
        }


        /// <summary>
        /// 获取用户信息登记信息
        /// </summary>
        /// <param name="yhxxdj"></param>
        public YHXXDJXY Yonghxxdj(YHXXDJ yhxxdj)
        {
            // Yonghxxdj and Cuikbz post to the same "/wzd/" path and differ only in the serialized
            // body.
            subUrl = "/wzd/";
            Object response = this.SendRequest(yhxxdj, typeof(YHXXDJXY));
            return (YHXXDJXY)response;      
        }


        /// <summary>
        /// 获取催款报表
        /// </summary>
        /// <param name="ckbzqq"></param>
        public CKBZXY Cuikbz(CKBZQQ ckbzqq)
        {
            subUrl = "/wzd/";
            Object response = this.SendRequest(ckbzqq, typeof(CKBZXY));
            return (CKBZXY)response;
        }



        /// <summary>
        /// 发送错误报告
        /// </summary>
        /// <param name="errorreport"></param>
        /// <returns></returns>
        public string SendErrorReport(ErrorReprot errorreport)
        {
            this.subUrl = "/ralnevio/qyderrorreport";
            Object response = this.SendRequest(errorreport, "".GetType());
            return (string)response;

        }

        /// <summary>
        /// 下载文件功能
        /// </summary>
        /// <param name="fileurl"></param>
        /// <param name="filename"></param>
        public void DownFile(string fileurl, string filename)
        {
                // Also overwrites the shared subUrl. Unlike SendRequest, it sends no cookie and
                // writes no log.
                subUrl = fileurl;
                string url = Config.Url + subUrl;
                WebClient client = new WebClient();
                SetProxy(Config);
                client.DownloadFile(url, filename);
            }

        public void DownFileByFullUrl(string fileurl, string filename)
        {
            subUrl = fileurl;

            string url;
            // If "http:" appears anywhere in fileurl (ignoring case), the string is used as the
            // full URL; otherwise it is treated as relative to Config.Url.
            if (subUrl.ToLower().IndexOf("http:")!=-1)
                url=subUrl;
            else url = Config.Url + subUrl;
            StaticLib.WrtieNetLog(url);
            WebClient client = new WebClient();
            SetProxy(Config);
            // Asks any caches on the way not to serve a stored copy of the file.
            client.Headers.Add("Cache-Control", "no-cache");
            client.DownloadFile(url, filename);
        }
        #endregion
    }
    
    /// <summary>
    /// Holds the server base URL and proxy settings; SendRequest, DownFile and DownFileByFullUrl
    /// read it, and SetProxy turns it into the global proxy.
    /// </summary>
    public class HttpConfig
    {
        public string Url; // 应用Url地址
        public string ProxyIP; //代理服务器IP
        public int ProxyPort;
        public string ProxyUserName;
        public string ProxyPassword;
        /// <summary>
        /// A non-empty value adds a domain to the proxy credentials, but only when ProxyUserName is
        /// also non-empty.
        /// </summary>
        public string PorxyDomain;
        /// <summary>
        /// Checked only when IsUseProxy is false.
        /// </summary>
        public bool IsUseIEDefaultConfig;
        public bool IsUseProxy;
    }

}
