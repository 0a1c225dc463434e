/*
 * Runs one login to the tax server on the calling thread. It connects, obtains a signed random
 * number, sends the login request, then fetches taxpayer details and the server parameters for the
 * account's tax office. Callers set Account, and optionally ServerURL and the progress targets,
 * before calling Start, then read LoginFlag and LoginProgressMessage afterwards. Each step reports
 * through Progress. An early return or a caught exception goes through Fail, and LoginFlag becomes
 * true only after the last step.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Prisavex.Ralnevio.CA;
using Prisavex.Ralnevio.Data.Net;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.UIControl
{
    /// <summary>
    /// 登录税务服务器：连接服务器并同步服务器时间，用帐户组的CA证书签名一个随机数登录，再读取纳税人
    /// 信息（税务机关代码）和服务器参数（Manager.FJCSHashtable）。Start 在调用它的线程上做完；进度
    /// 文字写到 LoginProgressLabel（有 LoginReceiveProgressForm 时在它的线程上写），结果在 LoginFlag，
    /// 失败的原因在 LoginProgressMessage
    /// </summary>
    public class LoginProgress
    {
        /// <summary>
        /// 登录的帐户；它的 Password 是CA证书的口令
        /// </summary>
        public Account Account;

        /// <summary>
        /// Used only to marshal label updates onto its UI thread. It may be null when Start runs on
        /// the UI thread itself.
        /// </summary>
        public Form LoginReceiveProgressForm;

        public Label LoginProgressLabel;

        /// <summary>
        /// 连接的服务器；帐户组有固定URL时用组的，两者都空时按服务器列表的权值
        /// </summary>
        public string ServerURL;

        /// <summary>
        /// Reset to false at the start of every Start call, and set true only once all steps
        /// succeed.
        /// </summary>
        public bool LoginFlag;

        public string LoginProgressMessage;

        private Manager.Manager manager
        {
            get { return Manager.Manager.GetManagerInstance(); }
        }

        public void Start()
        {
            // Both results are cleared first, so a reused instance never reports the previous
            // run's outcome.
            LoginFlag = false;
            LoginProgressMessage = string.Empty;
            try
            {
                Group group = Account.Group;
                Prisavex.Ralnevio.Net.HttpClient httpClient = manager.HttpClient;

                Progress("正在连接服务器...");
                // A nonempty FixedURL on the group wins over ServerURL. Otherwise ServerURL is
                // passed as it is, possibly null.
                manager.ConnectServer(group.FixedURL != null && group.FixedURL.Length > 0 ? group.FixedURL : ServerURL);

                DLQQ dlqq = new DLQQ();
                dlqq.ZHH = Account.Dzbszhh;
                dlqq.NSRSBH = Account.Nsrsbm;
                dlqq.DLDDM = Environment.MachineName;
                // The group's stored random number and signature are reused only when the USB
                // certificate was initialized and a signature exists. Otherwise the certificate is
                // read and a fresh number is signed below.
                if (manager.InitialUSBOnce && group.SJSQM != null && group.SJSQM.Length > 0)
                {
                    // USB证书已经初始化，随机数也已由组签好
                    dlqq.SJS = group.SJS;
                    dlqq.SJSQM = group.SJSQM;
                    dlqq.CAXLH = group.CAXLH;
                }
                else
                {
                    Progress("正在读取证书信息...");
                    string caxlh = CAUtility.GetID(CAUtility.GetUserCertFileName(group.CAType, group.CADirectory), group.CAType);
                    // Certificate binding is enforced only when the group asks for it, has a
                    // serial on record and is not the default group. A different serial then stops
                    // the login.
                    if (group.OnlyThisCA && group.CAXLH != null && group.CAXLH.Length > 0 && caxlh != group.CAXLH && !manager.IsDefaultGroup(group.GroupName))
                    {
                        Fail("CA证书与帐户组指定的CA证书不匹配！");
                        return;
                    }
                    // The serial just read replaces the group's stored one, so a group without
                    // binding follows whatever certificate is present.
                    group.CAXLH = caxlh;
                    Progress("正在签名...");
                    // The decimal text of the random number is both signed and sent, so SJS and
                    // SJSQM refer to the same string.
                    dlqq.SJS = NextRandomInt().ToString();
                    dlqq.SJSQM = CAUtility.GetStringSign(group.KeyFileName, Account.Password, dlqq.SJS, group.CAType);
                    dlqq.CAXLH = caxlh;
                }

                Progress("正在登录...");
                DLXY dlxy = httpClient.Login(dlqq);
                // Any result other than Success stops the run here, with the server's message
                // appended.
                if (dlxy.Result != DLResult.Success)
                {
                    Fail("登录失败：" + dlxy.FHXX);
                    return;
                }

                Progress("正在读取纳税人信息...");
                NSRXXQQ nsrxxqq = new NSRXXQQ();
                nsrxxqq.ZHH = Account.Dzbszhh;
                NSRXXXY nsrxxxy = httpClient.DownNSRXX(nsrxxqq);
                // Server values only fill in gaps. SWJGDM is replaced only by a nonempty FWSBH,
                // and NSRMC is taken only when the account has none.
                if (nsrxxxy.FWSBH != null && nsrxxxy.FWSBH.Length > 0)
                    Account.SWJGDM = nsrxxxy.FWSBH;
                if ((Account.NSRMC == null || Account.NSRMC.Length == 0) && nsrxxxy.NSRMC != null)
                    Account.NSRMC = nsrxxxy.NSRMC;

                Progress("正在读取服务器参数...");
                // A null office code maps to the empty-string key, so all accounts without one
                // share a single cache entry.
                string swjgdm = Account.SWJGDM ?? string.Empty;
                FJCSCXXY old = manager.FJCSHashtable[swjgdm] as FJCSCXXY;
                FJCSCXQQ fjcscxqq = new FJCSCXQQ();
                fjcscxqq.ZHH = Account.Dzbszhh;
                // The CRC of the cached reply is sent, or empty when nothing is cached. The new
                // reply always replaces the entry.
                fjcscxqq.CRC = old == null ? string.Empty : old.CRC;
                manager.FJCSHashtable[swjgdm] = httpClient.FJSJCX(fjcscxqq);

                LoginFlag = true;
                LoginProgressMessage = "登录成功";
                Progress(LoginProgressMessage);
            }
            catch (CAException ex)
            {
                // CAException is caught first so that its own message text is shown. Every other
                // exception shows Message.
                Fail(ex.TeldafenMessage);
            }
            catch (Exception ex)
            {
                Fail(ex.Message);
            }
        }

        private void Fail(string message)
        {
            LoginProgressMessage = message;
            Progress(message);
        }

        private void Progress(string text)
        {
            // The label is copied to a local, so the delegate keeps the same label even if the
            // field changes meanwhile. A null label just skips reporting.
            Label label = LoginProgressLabel;
            if (label == null)
                return;
            MethodInvoker set = delegate { label.Text = text; };
            // Invoke, which waits for the UI thread, is used only when the form's handle exists
            // and the call comes from another thread. Otherwise the text is set directly.
            if (LoginReceiveProgressForm != null && LoginReceiveProgressForm.IsHandleCreated && LoginReceiveProgressForm.InvokeRequired)
                LoginReceiveProgressForm.Invoke(set);
            else
                set();
        }

        private static int NextRandomInt()
        {
            byte[] buffer = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(buffer);
            }
            // Masking with int.MaxValue clears the sign bit, giving a value from 0 to 2147483647.
            // For example, bytes that read as -5 (0xFFFFFFFB) become 2147483643.
            return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
        }
    }
}
