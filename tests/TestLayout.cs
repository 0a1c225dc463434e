using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Gives the program a fresh database before its Manager first starts: build/test/Data is
    /// emptied and the template copied in, as the build does for build/Data.
    /// </summary>
    public static class TestLayout
    {
        private static bool ready;

        public static Manager.Manager Manager()
        {
            if (!ready)
            {
                string root = new DirectoryInfo(Application.StartupPath).Parent.FullName;
                string data = Path.Combine(root, "Data");
                if (Directory.Exists(data)) Directory.Delete(data, true);
                Directory.CreateDirectory(data);
                File.Copy(Path.Combine(root, "Config", "PRISAVEX.mdb"), Path.Combine(data, "PRISAVEX.mdb"));
                ready = true;
            }
            return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
        }

        /// <summary>
        /// As Main does after its window closes: the next Manager reads the database anew, and the
        /// views of the closed window hear no more of its events.
        /// </summary>
        public static void ReleaseManager()
        {
            typeof(Manager.Manager).GetMethod("ReleaseManagerInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        }
    }
}
