using System;
using System.Windows.Forms;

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
            // The Manager reads the settings, opens the database and loads groups and accounts
            // before the main window shows them.
            Manager.Manager.GetManagerInstance();
            Application.Run(new FormMain());
        }
    }
}
