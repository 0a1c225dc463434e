// Stand-in for the tax authority's certification server: the servlets that 002 Net/HttpClient posts to
// (login, logout, upload, receipt list, receipt download, server time, parameters, taxpayer information),
// on 127.0.0.1, with the XML messages of 002 Data/Net.
//
//   mono TaxServer.exe [--port 18787] [--data DIR] [--certs DIR] [--swjgdm 13201000000]
//
// certs/ holds the server's private key (ServerKey.key; its certificate SWJGCert.der ships with the
// program) and the registered taxpayers' certificates (*.der), found by serial number (CAXLH). Keys are
// worked through libSafeEngine.so, the same CA engine stand-in the program uses.
//   login     the certificate CAXLH names must be registered and carry the taxpayer's NSRSBH (OID
//             1.2.156.10260.4.1.5), and SJSQM must verify as its signature of SJS; the session cookie
//             JSESSIONID then holds the account until logout
//   upload    (logged in) YSJMSJB is base64 of a 128-byte signature by the taxpayer's key followed by an
//             envelope to the server's key; verified, opened and unzipped, the data file (RZSJ) is kept
//             in DIR/<ZHH>/<RZXH>.xml and its receipt HZ<RZXH> waits for download
//   receipts  the list names the receipts not yet downloaded; a download builds the receipt from the
//             kept upload, zips it, envelopes it to the taxpayer's certificate and signs it
// Receipt rule: an invoice certifies (RZJG 1) unless its buyer number GFSBH differs from the taxpayer's
// NSRSBH; then it does not (RZJG 0, CWDM 01).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Prisavex.Ralnevio.Stubs.TaxServer
{
    internal static class SafeEngine
    {
        [DllImport("SafeEngine.dll")] public static extern uint SEH_InitialSession(out uint hSE, uint device, string deviceName, string password, uint timeout, uint device1, string deviceName1, string password1);
        [DllImport("SafeEngine.dll")] public static extern uint SEH_SignData(uint hSE, byte[] data, uint length, ushort method, byte[] signed, out uint signedLength);
        [DllImport("SafeEngine.dll")] public static extern uint SEH_VerifySignData(uint hSE, byte[] data, uint length, ushort method, byte[] signed, uint signedLength, byte[] cert, ushort certLength);
        [DllImport("SafeEngine.dll")] public static extern uint SEH_Envelope(uint hSE, ushort type, byte[] input, uint inLength, byte[] output, out uint outLength, byte[] cert, ushort certLength);
        [DllImport("SafeEngine.dll")] public static extern uint SEH_GetCertDetail(uint hSE, byte[] cert, ushort certLength, ushort item, byte[] value, ref ushort length);
        [DllImport("SafeEngine.dll")] public static extern uint SEH_GetCertInfoByOID(uint hSE, byte[] cert, ushort certLength, string oid, byte[] value, ref ushort length);

        public static string Detail(byte[] cert, ushort item)
        {
            byte[] value = new byte[1024];
            ushort length = (ushort)value.Length;
            return SEH_GetCertDetail(0, cert, (ushort)cert.Length, item, value, ref length) == 0 ? Encoding.UTF8.GetString(value, 0, length) : "";
        }

        public static string ByOid(byte[] cert, string oid)
        {
            byte[] value = new byte[256];
            ushort length = (ushort)value.Length;
            return SEH_GetCertInfoByOID(0, cert, (ushort)cert.Length, oid, value, ref length) == 0 ? Encoding.UTF8.GetString(value, 0, length) : "";
        }
    }

    internal class Taxpayer
    {
        public string ZHH, NSRSBH, NSRMC, CAXLH;
        public byte[] Cert;
    }

    internal class TaxServer
    {
        private readonly string dataDir;
        private readonly string swjgdm;
        private readonly uint hSE;
        private readonly Dictionary<string, byte[]> certs = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Dictionary<string, Taxpayer>> sessions = new Dictionary<string, Dictionary<string, Taxpayer>>();

        public static int Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            int port = 18787;
            string data = Path.Combine(baseDir, "data"), certDir = Path.Combine(baseDir, "certs"), swjgdm = "13201000000";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--certs": certDir = args[i + 1]; break;
                    case "--swjgdm": swjgdm = args[i + 1]; break;
                }
            }
            TaxServer server = new TaxServer(data, certDir, swjgdm);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("TaxServer listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try { server.Handle(context); }
                catch (Exception ex) { Console.Error.WriteLine(ex); try { context.Response.StatusCode = 500; context.Response.Close(); } catch { } }
            }
        }

        public TaxServer(string dataDir, string certDir, string swjgdm)
        {
            this.dataDir = dataDir;
            this.swjgdm = swjgdm;
            Directory.CreateDirectory(dataDir);
            uint ret = SafeEngine.SEH_InitialSession(out hSE, 2, Path.Combine(certDir, "ServerKey.key"), "", 0, 2, "", "");
            if (ret != 0) throw new Exception("服务器私钥无法载入：0x" + ret.ToString("x"));
            foreach (string file in Directory.GetFiles(certDir, "*.der"))
            {
                byte[] cert = File.ReadAllBytes(file);
                certs[SafeEngine.Detail(cert, 2).TrimStart('0')] = cert;
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + path);
            string sessionId = null;
            string cookie = context.Request.Headers["Cookie"];
            if (cookie != null)
                foreach (string part in cookie.Split(';'))
                    if (part.Trim().StartsWith("JSESSIONID="))
                        sessionId = part.Trim().Substring("JSESSIONID=".Length);
            Dictionary<string, Taxpayer> session;
            lock (sessions)
            {
                if (sessionId == null || !sessions.TryGetValue(sessionId, out session))
                {
                    sessionId = Guid.NewGuid().ToString("N").ToUpperInvariant();
                    session = new Dictionary<string, Taxpayer>();
                    sessions[sessionId] = session;
                    context.Response.Headers.Add("Set-Cookie", "JSESSIONID=" + sessionId + "; Path=/wzd");
                }
            }

            string reply;
            if (path == "/wzd/prisavex/wzdXiTSJGetServlet")
                reply = Xml("HQSJXY", "SJ", DateTime.Now.ToString("yyyyMMdd HHmmss"));
            else
            {
                XmlDocument request = new XmlDocument();
                request.XmlResolver = null;
                request.Load(new MemoryStream(body));
                XmlElement q = request.DocumentElement;
                switch (path)
                {
                    case "/wzd/prisavex/wzdDengLServlet": reply = Login(q, session); break;
                    case "/wzd/prisavex/wzdDengCServlet": session.Remove(Text(q, "ZHH")); reply = Xml("DCXY", "FHDM", "0", "FHXX", "已登出"); break;
                    case "/wzd/prisavex/wzdRenZUploadServlet": reply = Upload(q, session); break;
                    case "/wzd/prisavex/wzdHuiZHDownloadServlet":
                    case "/wzd/prisavex/wzdHyHuiZHDownloadServlet": reply = ReceiptList(q, session); break;
                    case "/wzd/prisavex/wzdHuiZSJDownloadServlet": reply = Receipt(q, session); break;
                    case "/wzd/prisavex/nsrxxGetServlet": reply = TaxpayerInformation(q, session); break;
                    case "/wzd/prisavex/fenjCscxServlet":
                        reply = Xml("FJCSCXXY", "SWJGDM", swjgdm, "CRC", "1", "RZJZSJ", "", "JSRZJTS", "", "CWXX", "", "YXCFBZ", "N", "CFJG", "3");
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        return;
                }
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(reply);
            context.Response.ContentType = "text/xml; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Login(XmlElement q, Dictionary<string, Taxpayer> session)
        {
            string zhh = Text(q, "ZHH"), nsrsbh = Text(q, "NSRSBH"), caxlh = Text(q, "CAXLH");
            Func<string, string, string> reply = (fhdm, fhxx) => Xml("DLXY", "ZHH", zhh, "NSRSBH", nsrsbh, "FHDM", fhdm, "FHXX", fhxx, "CAXLH", caxlh, "CWXX", fhdm == "0" ? "" : fhxx);
            if (zhh.Length == 0) return reply("1", "无此用户");
            byte[] cert;
            if (!certs.TryGetValue(caxlh.TrimStart('0'), out cert)) return reply("2", "无效的CA证书：证书未登记");
            if (SafeEngine.ByOid(cert, "1.2.156.10260.4.1.5") != nsrsbh) return reply("2", "无效的CA证书：证书不属于纳税人" + nsrsbh);
            byte[] sjs = Encoding.UTF8.GetBytes(Text(q, "SJS"));
            byte[] sign;
            try { sign = Convert.FromBase64String(Text(q, "SJSQM")); }
            catch (FormatException) { return reply("3", "随机数验证失败"); }
            if (sjs.Length == 0 || SafeEngine.SEH_VerifySignData(hSE, sjs, (uint)sjs.Length, 3, sign, (uint)sign.Length, cert, (ushort)cert.Length) != 0)
                return reply("3", "随机数验证失败");
            Taxpayer taxpayer = new Taxpayer();
            taxpayer.ZHH = zhh;
            taxpayer.NSRSBH = nsrsbh;
            taxpayer.NSRMC = SafeEngine.Detail(cert, 14);
            taxpayer.CAXLH = caxlh;
            taxpayer.Cert = cert;
            session[zhh] = taxpayer;
            return reply("0", "登录成功");
        }

        private string Upload(XmlElement q, Dictionary<string, Taxpayer> session)
        {
            string zhh = Text(q, "ZHH"), fspc = Text(q, "FSPC");
            Func<string, string, string, string> reply = (fhdm, fhxx, xh) => Xml("RZFSXY", "ZHH", zhh, "NSRSBH", Text(q, "NSRSBH"), "RZXH", xh, "FHDM", fhdm, "FHXX", fhxx, "CWXX", fhdm == "0" ? "" : fhxx);
            Taxpayer taxpayer;
            if (!session.TryGetValue(zhh, out taxpayer)) return reply("9", "未登录", "");
            byte[] package;
            try { package = Convert.FromBase64String(Text(q, "YSJMSJB")); }
            catch (FormatException) { return reply("9", "数据包格式错误", ""); }
            int signLength = 128;
            if (package.Length <= signLength) return reply("9", "数据包格式错误", "");
            byte[] sign = new byte[signLength], envelope = new byte[package.Length - signLength];
            Array.Copy(package, sign, signLength);
            Array.Copy(package, signLength, envelope, 0, envelope.Length);
            byte[] cert = taxpayer.Cert;
            if (SafeEngine.SEH_VerifySignData(hSE, envelope, (uint)envelope.Length, 3, sign, (uint)sign.Length, cert, (ushort)cert.Length) != 0)
                return reply("9", "数据包签名验证失败", "");
            byte[] zip = new byte[envelope.Length];
            uint zipLength;
            if (SafeEngine.SEH_Envelope(hSE, 2, envelope, (uint)envelope.Length, zip, out zipLength, null, 0) != 0)
                return reply("9", "数据包无法解密", "");
            XmlDocument data = new XmlDocument();
            data.XmlResolver = null;
            try
            {
                using (ZipArchive archive = new ZipArchive(new MemoryStream(zip, 0, (int)zipLength)))
                using (Stream entry = archive.Entries[0].Open())
                    data.Load(entry);
            }
            catch (Exception ex) { return reply("9", "数据包无法解压：" + ex.Message, ""); }
            if (Text(data.DocumentElement, "ZHH") != zhh || Text(data.DocumentElement, "FSPC") != fspc)
                return reply("9", "数据包与发送请求不符", "");
            if (data.DocumentElement.SelectNodes("FP").Count == 0) return reply("9", "数据包中没有发票", "");
            string rzxh;
            lock (this)
            {
                int count = Directory.GetFiles(dataDir, "*.xml", SearchOption.AllDirectories).Length;
                rzxh = DateTime.Now.ToString("yyyyMMdd") + (count + 1).ToString("000000");
                Directory.CreateDirectory(Path.Combine(dataDir, zhh));
                data.Save(Path.Combine(Path.Combine(dataDir, zhh), rzxh + ".xml"));
            }
            return reply("0", "发送成功", rzxh);
        }

        private string ReceiptList(XmlElement q, Dictionary<string, Taxpayer> session)
        {
            string zhh = Text(q, "ZHH");
            Taxpayer taxpayer;
            if (!session.TryGetValue(zhh, out taxpayer))
                return Xml("HZXZQQXY", "DZBSZHH", zhh, "NSRSBH", Text(q, "NSRSBH"), "CWXX", "未登录");
            StringBuilder list = new StringBuilder();
            string dir = Path.Combine(dataDir, zhh);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*.xml");
                Array.Sort(files);
                foreach (string file in files)
                    if (!File.Exists(Path.ChangeExtension(file, ".hz")))
                        list.Append("<HZHM>HZ").Append(Path.GetFileNameWithoutExtension(file)).Append("</HZHM>");
            }
            return Xml("HZXZQQXY", "DZBSZHH", zhh, "NSRSBH", taxpayer.NSRSBH, "CWXX", "").Replace("</HZXZQQXY>", "<HZH>" + list + "</HZH></HZXZQQXY>");
        }

        private string Receipt(XmlElement q, Dictionary<string, Taxpayer> session)
        {
            string zhh = Text(q, "ZHH"), hzhm = Text(q, "HZHM");
            Taxpayer taxpayer;
            if (!session.TryGetValue(zhh, out taxpayer)) return Xml("HZSJB", "HZHM", hzhm, "ZHH", zhh, "CWXX", "未登录");
            string rzxh = hzhm.StartsWith("HZ") ? hzhm.Substring(2) : "";
            string file = Path.Combine(Path.Combine(dataDir, zhh), rzxh + ".xml");
            if (rzxh.Length == 0 || rzxh.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || rzxh.Contains("..") || !File.Exists(file))
                return Xml("HZSJB", "HZHM", hzhm, "ZHH", zhh, "CWXX", "无此回执");
            XmlDocument data = new XmlDocument();
            data.XmlResolver = null;
            data.Load(file);
            DateTime now = DateTime.Now;
            string scsj = now.ToString("yyyyMMdd HHmmss");

            // The receipt: one FP per uploaded invoice, with its result.
            StringBuilder fps = new StringBuilder();
            int fs = 0, bffs = 0;
            foreach (XmlElement fp in data.DocumentElement.SelectNodes("FP"))
            {
                bool passed = Text(fp, "GFSBH") == taxpayer.NSRSBH;
                fs++;
                if (!passed) bffs++;
                fps.Append(Xml("FP", "FPDM", Text(fp, "FPDM"), "FPHM", Text(fp, "FPHM"), "RZJG", passed ? "1" : "0",
                    "JE", Text(fp, "JE"), "SE", Text(fp, "SE"), "CWDM", passed ? "" : "01", "CWXX", passed ? "认证相符" : "购方识别号与认证户不符", false));
            }
            string receipt = Xml("RZHZ", "HZHM", hzhm, "ZHH", zhh, "NSRSBH", taxpayer.NSRSBH, "RZXH", rzxh, "FSPC", Text(data.DocumentElement, "FSPC"),
                "SCSJ", scsj, "RZYF", now.ToString("yyyyMM"), "FS", fs.ToString(), "BFFS", bffs.ToString()).Replace("</RZHZ>", fps + "</RZHZ>");
            File.WriteAllText(Path.ChangeExtension(file, ".hz"), receipt, new UTF8Encoding(false));

            // Zipped, enveloped to the taxpayer's certificate, signed by the server: signature + envelope.
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry(hzhm + ".xml").Open(), new UTF8Encoding(false)))
                writer.Write(receipt);
            byte[] zipBytes = zip.ToArray();
            byte[] envelope = new byte[zipBytes.Length + 256];
            uint envelopeLength, signLength;
            byte[] sign = new byte[512];
            if (SafeEngine.SEH_Envelope(hSE, 1, zipBytes, (uint)zipBytes.Length, envelope, out envelopeLength, taxpayer.Cert, (ushort)taxpayer.Cert.Length) != 0
                || SafeEngine.SEH_SignData(hSE, envelope, envelopeLength, 3, sign, out signLength) != 0)
                return Xml("HZSJB", "HZHM", hzhm, "ZHH", zhh, "CWXX", "回执无法加密");
            byte[] package = new byte[signLength + envelopeLength];
            Array.Copy(sign, package, signLength);
            Array.Copy(envelope, 0, package, signLength, envelopeLength);
            return Xml("HZSJB", "HZHM", hzhm, "ZHH", zhh, "NSRNM", taxpayer.NSRMC, "NSRSBH", taxpayer.NSRSBH, "CAXLH", taxpayer.CAXLH, "JDCAXLH", "",
                "SCSJ", scsj, "HZLX", "0", "YCLXDM", "", "YCLXMC", "", "CWXX", "", "RZXH", rzxh, "FS", fs.ToString(), "BFFS", bffs.ToString(),
                "YSJMSJB", Convert.ToBase64String(package));
        }

        private string TaxpayerInformation(XmlElement q, Dictionary<string, Taxpayer> session)
        {
            string zhh = Text(q, "ZHH");
            Taxpayer taxpayer;
            if (!session.TryGetValue(zhh, out taxpayer)) return Xml("NSRXXXY", "CWXX", "未登录");
            return Xml("NSRXXXY", "NSRSBH", taxpayer.NSRSBH, "NSRDM", "1", "NSRMC", taxpayer.NSRMC, "FWSBH", swjgdm,
                "FWSMC", "国家税务总局南京市税务局", "FJDM", "", "HYFPBZ", "0", "CWXX", "");
        }

        private static string Text(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null ? "" : child.InnerText;
        }

        /// <summary>
        /// An element of name/value pairs, with the XML declaration.
        /// </summary>
        private static string Xml(string root, params object[] pairs)
        {
            bool declaration = !(pairs.Length % 2 == 1 && pairs[pairs.Length - 1] is bool);
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement(root);
                for (int i = 0; i + 1 < pairs.Length; i += 2)
                    writer.WriteElementString((string)pairs[i], (string)pairs[i + 1]);
                writer.WriteEndElement();
            }
            return (declaration ? "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" : "") + sb;
        }
    }
}
