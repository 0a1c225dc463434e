/*
 * Provides remotely callable operations that keep the operator session table (DataTableCZYHH) in
 * the manager's shared data set. Login adds a row with a new GUID session id, and Logout deletes
 * rows. SwitchAccount records which account an operator is on and refuses an account that another
 * operator holds. Calls arrive on remoting threads. While a monitoring control is attached, Login
 * and Logout use Invoke to suspend its binding on the UI thread before editing the table, and
 * resume it afterwards. The object's lease never expires, so it stays reachable until it is
 * disconnected.
 */
using System;
using System.Data;

using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.ServerMetaData;

namespace Prisavex.Ralnevio.ProxyMonitor
{
    /// <summary>
    /// MonitorServices 的摘要说明
    /// </summary>
    public class MonitorServices : System.MarshalByRefObject, InterfaceMonitorServices
    {
        /// <summary>
        /// Attached and cleared by FormMonitorFrame. When it is null, the binding calls are
        /// skipped.
        /// </summary>
        public UserControlCZYJK UserControlCZYJK;

        Prisavex.Ralnevio.Manager.HY.InvoiceData invoiceData = new InvoiceData();

        public MonitorServices()
        {
        }

        /// <summary>
        /// Fetches the shared manager on every access instead of storing it.
        /// </summary>
        Prisavex.Ralnevio.Manager.Manager manager
        {
            get
            {
                return Manager.Manager.GetManagerInstance();
            }
        }

        /// <summary>
        /// Doubles single quotes so a value cannot close the string literal in a DataTable.Select
        /// filter; for example, a'b becomes a''b. A null stays null, which the string concatenation
        /// turns into an empty literal ''.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region InterfaceMonitorServices 成员

        /// <summary>
        /// 登录记录表登记
        /// </summary>
        /// <param name="czy">操作员编号</param>
        /// <param name="czyxm">操作员姓名</param>
        /// <returns>分配的会话标识</returns>
        public string Login(string czy, string czyxm)
        {
            // Invoke needs a window handle, so the call is skipped until the control has been
            // created.
            if (UserControlCZYJK != null && UserControlCZYJK.Created)
                UserControlCZYJK.Invoke(new System.Windows.Forms.MethodInvoker(UserControlCZYJK.SuspendBinding));

            // Any existing row for this operator, from any session, rejects the login. Binding is
            // resumed before the throw so the view is not left suspended.
            if (manager.DataSetManager.DataTableCZYHH.Select("CZYBH='" + EscapeFilterValue(czy) + "'").Length > 0)
            {
                if (UserControlCZYJK != null && UserControlCZYJK.Created)
                    UserControlCZYJK.Invoke(new System.Windows.Forms.MethodInvoker(UserControlCZYJK.ResumeBinding));

                throw new System.Runtime.Remoting.RemotingException("该操作员已登录或上次登录未能退出！");
            }

            DataRow row = manager.DataSetManager.DataTableCZYHH.NewRow();
            row["CZYBH"] = czy;
            row["CZYXM"] = czyxm;
            row["DLSJ"] = System.DateTime.Now;
            // The client must pass this id back to Logout and SwitchAccount.
            string hhid = System.Guid.NewGuid().ToString();
            row["HHID"] = hhid;
            manager.DataSetManager.DataTableCZYHH.Rows.Add(row);
            
            if (UserControlCZYJK != null && UserControlCZYJK.Created)
                UserControlCZYJK.Invoke(new System.Windows.Forms.MethodInvoker(UserControlCZYJK.ResumeBinding));

            return hhid;
        }

        /// <summary>
        /// 退出移出记录表
        /// </summary>
        /// <param name="czy">操作员编号</param>
        /// <param name="hhid">操作员登录时分配的会话标识</param>
        public void Logout(string czy, string hhid)
        {
            if (UserControlCZYJK != null && UserControlCZYJK.Created)
                UserControlCZYJK.Invoke(new System.Windows.Forms.MethodInvoker(UserControlCZYJK.SuspendBinding));

            string filter = "CZYBH='" + EscapeFilterValue(czy) + "'";
            // A null or empty hhid removes every row of the operator. Otherwise only the row for
            // that session is removed.
            if ( hhid != null && hhid != String.Empty)
                filter += " AND HHID='" + EscapeFilterValue(hhid) + "'";

            DataRow[] rows = manager.DataSetManager.DataTableCZYHH.Select(filter);
            foreach (DataRow row in rows)
                row.Delete();
            
            if (UserControlCZYJK != null && UserControlCZYJK.Created)
                UserControlCZYJK.Invoke(new System.Windows.Forms.MethodInvoker(UserControlCZYJK.ResumeBinding));
        }

        /// <summary>
        /// 更新记录表：处理同一帐户被不同操作员使用的问题
        /// </summary>
        public void SwitchAccount(string czy, string czymc, string hhid, string zhh, string czdm)
        {
            // A row for the same operator under a different session rejects the call before
            // anything changes.
            string filter = "CZYBH='" + EscapeFilterValue(czy) + "' AND HHID<>'" + EscapeFilterValue(hhid) + "'";
            if (manager.DataSetManager.DataTableCZYHH.Select(filter).Length > 0)
                throw new System.Runtime.Remoting.RemotingException("该操作员已登录或上次登录未能退出！");

            bool ok;
            DataRow[] operRows = manager.DataSetManager.DataTableCZYHH.Select("CZYBH='" + EscapeFilterValue(czy) + "'");
            // An empty account clears the current account on all of the operator's rows and always
            // succeeds.
            if (zhh == String.Empty )
            {
                foreach(DataRow row in operRows)
                    row["DQZH"] = String.Empty;
                ok = true;
            }
            else
            {
                // Finds the rows currently on the requested account, whichever operator holds
                // them.
                DataRow[] zhhRows = manager.DataSetManager.DataTableCZYHH.Select("DQZH='" + EscapeFilterValue(zhh) +"'");
                DataRow target = null;
                // With no row for the operator, a new row is created only if nobody holds the
                // account. For example, operator A has no row and asks for account X, which B
                // holds: ok becomes false and the call throws.
                if ( operRows.Length == 0 )
                {
                    if ( zhhRows.Length == 0 )
                    {   //既无操作员记录且无该帐户记录，增加该操作员的帐户记录
                        target = manager.DataSetManager.DataTableCZYHH.NewRow();
                        manager.DataSetManager.DataTableCZYHH.Rows.Add(target);
                        ok = true;
                    }
                    else
                        ok = false;
                }
                //该帐户正被其他操作员使用
                else if ( zhhRows.Length > 0 && zhhRows[0]["CZYBH"] as string != czy)
                {
                    // This branch runs when the first row on the account belongs to someone else.
                    // The operator loses its current account, and the call then fails.
                    foreach(DataRow row in operRows)
                        row["DQZH"] = String.Empty;
                    ok = false;
                }
                else
                {
                    // The account is free or already held by this operator, so the operator's
                    // first row is updated.
                    target = operRows[0];
                    ok = true;
                }

                if ( ok && target != null )
                {
                    // Also fills a row created above, which then becomes a session under the
                    // caller's id.
                    target["HHID"] = hhid;
                    target["CZYBH"] = czy;
                    target["ZJCZNR"] = czdm;
                    target["DQZH"] = zhh;
                    target["CZYXM"] = czymc;
                    target["CZSJ"] = System.DateTime.Now;
                }
            }

            // One exception covers both refusals. Changes made before it, such as the cleared
            // accounts, stay in place.
            if (!ok)
                throw new System.Runtime.Remoting.RemotingException("该帐户正在被其他操作员占用！");
        }
        #endregion

        #region 生命周期
        /// <summary>
        /// Returning null gives the marshaled instance an unlimited lease, so it is not collected
        /// while published.
        /// </summary>
        public override object  InitializeLifetimeService()
        {
            return null ;
        }
        #endregion
    }
}
