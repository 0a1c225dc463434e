using System;
using System.Net;
using System.Windows.Forms;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.MainFrame
{
    /// <summary>
    /// 程序入口
    /// </summary>
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            RalnevioStartMode startMode;
            do
            {
                // The Manager reads the settings, opens the database and loads groups and accounts
                // before the main window shows them; the server's time is taken when it answers.
                Manager.Manager manager = Manager.Manager.GetManagerInstance();
                try
                {
                    manager.ConnectServer(null);
                }
                catch (WebException ex)
                {
                    StaticLib.WriteLog(ex.ToString());
                }
                FormMain form = new FormMain();
                Application.Run(form);
                startMode = form.StartMode;
                Manager.Manager.ReleaseManagerInstance();
            }
            while (startMode == RalnevioStartMode.Restart);
        }
    }
}
