using System;
using System.IO;
using System.Windows.Forms;
using Prisavex.Ralnevio.Data;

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
            // Config/ sits beside the exe's folder, in its parent.
            string configDirectory = Path.Combine(new DirectoryInfo(Application.StartupPath).Parent.FullName, "Config");
            LocalSetting localSetting;
            LocalSetting.DeSerial(Path.Combine(configDirectory, "LocalSetting.xml"), out localSetting);
            Application.Run(new FormMain(localSetting));
        }
    }
}
