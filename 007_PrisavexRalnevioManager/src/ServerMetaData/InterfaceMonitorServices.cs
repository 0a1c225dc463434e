/*
 * Contract for the proxy monitor service: Login returns a session number, and the other two calls
 * report an operator's sign-off and change of account.
 */
namespace Prisavex.Ralnevio.ServerMetaData
{
    /// <summary>
    /// 代理监控服务：客户端登录、注销和切换帐户时通知监控服务器
    /// </summary>
    public interface InterfaceMonitorServices
    {
        /// <summary>
        /// 操作员登录，返回会话号
        /// </summary>
        string Login(string czy, string czyxm);

        void Logout(string czy, string hhid);

        void SwitchAccount(string czy, string czymc, string hhid, string zhh, string czdm);
    }
}
