/*
 * Drives the proxy monitor window end to end through its remoting service. Each test's constructor
 * finds a free loopback port, types it into the monitor form and clicks start, then gets a client
 * proxy for the published URI. Tests call Login, SwitchAccount and Logout on that proxy and check
 * the rows of the manager's session table, which the constructor empties first so that counts
 * start at zero. When a monitor page is open, CallAside runs each call on a pool thread so the
 * window's thread keeps pumping messages. Dispose clicks stop and then closes the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using System.Windows.Forms;
using Prisavex.Ralnevio.ProxyMonitor;
using Prisavex.Ralnevio.ServerMetaData;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 010: the proxy monitor publishes MonitorServices over TCP (开始 in FormProxyMonitor) and
    /// clients log in, switch accounts and log out through InterfaceMonitorServices on 127.0.0.1.
    /// </summary>
    public class ProxyMonitorTests : IDisposable
    {
        private readonly Manager.Manager manager = TestLayout.Manager();
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// monitor form and its own port.
        /// </summary>
        private readonly FormProxyMonitor monitor = new FormProxyMonitor();
        /// <summary>
        /// This is the client-side transparent proxy, so every call on it crosses the TCP channel
        /// to the monitor's published object.
        /// </summary>
        private readonly InterfaceMonitorServices service;

        public ProxyMonitorTests()
        {
            // Emptying the table lets the grid tests expect exactly one row after a single login,
            // with no rows left over from earlier tests.
            manager.DataSetManager.DataTableCZYHH.Clear();
            // Binding to port 0 makes the operating system pick a free port. The listener is
            // stopped after its number is read so the monitor can bind that same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The form is shown and its queued messages handled before the start click, so the
            // click acts on a visible form.
            monitor.Show();
            Application.DoEvents();
            // Get reads the form's designer fields by reflection, because they are not reachable
            // from outside the form.
            Get<TextBox>(monitor, "textBoxPort").Text = port.ToString();
            Get<Button>(monitor, "buttonStart").PerformClick();
            // Activator.GetObject only builds a proxy and opens no connection, so a failed start
            // would show up at the first call rather than here.
            service = (InterfaceMonitorServices)Activator.GetObject(typeof(InterfaceMonitorServices),
                "tcp://127.0.0.1:" + port + "/PrisavexProxyMonitor");
        }

        public void Dispose()
        {
            // The server is stopped through the same button handler the user clicks, and only then
            // is the form closed.
            Get<Button>(monitor, "buttonStop").PerformClick();
            monitor.Close();
        }

        private static T Get<T>(object owner, string field)
        {
            // GetField searches only the runtime type's own declared and public fields. An unknown
            // name makes GetValue throw NullReferenceException, and a wrong T makes the cast fail.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
        }

        private DataRow[] Sessions(string czybh)
        {
            // The operator number is pasted into the filter as a quoted literal, so "J01" becomes
            // CZYBH='J01'.
            return manager.DataSetManager.DataTableCZYHH.Select("CZYBH='" + czybh + "'");
        }

        [Fact]
        public void StartWithAPortThatIsNoNumberSaysSoAndCanBeClickedAgain()
        {
            // A separate form keeps the fixture's running server untouched. The Dialogs helper
            // answers OK to the message box and records its text.
            using (FormProxyMonitor other = new FormProxyMonitor())
            using (Dialogs dialogs = new Dialogs(Dialogs.Answer(DialogResult.OK)))
            {
                other.Show();
                Get<TextBox>(other, "textBoxPort").Text = "abc";
                Get<Button>(other, "buttonStart").PerformClick();
                Assert.Single(dialogs.Texts);
                // The button stays enabled, so the user can correct the port and click start
                // again.
                Assert.True(Get<Button>(other, "buttonStart").Enabled);
            }
        }

        /// <summary>Calls the service from another thread while this (the window's) thread keeps pumping.</summary>
        private static void CallAside(Action call)
        {
            // The loop pumps the window's messages until the call completes. Wait then rethrows
            // any failure of the call, wrapped in an AggregateException.
            Task task = Task.Run(call);
            while (!task.IsCompleted)
                Application.DoEvents();
            task.Wait();
        }

        [Fact]
        public void LoginSwitchAccountAndLogoutOverTcpChangeTheSessionRows()
        {
            // This proves the calls really go through remoting rather than reaching an in-process
            // object.
            Assert.True(RemotingServices.IsTransparentProxy(service));

            // Login returns the session id that SwitchAccount and Logout must pass back. The
            // single row it adds carries that id and the operator's name.
            string hhid = service.Login("J01", "监控甲");
            DataRow session = Assert.Single(Sessions("J01"));
            Assert.Equal(hhid, session["HHID"]);
            Assert.Equal("监控甲", session["CZYXM"]);

            // session still refers to the same DataRow, so these asserts see its columns changed
            // in place.
            service.SwitchAccount("J01", "监控甲", hhid, "Z100", "SMLR");
            Assert.Equal("Z100", session["DQZH"]);
            Assert.Equal("SMLR", session["ZJCZNR"]);

            service.Logout("J01", hhid);
            Assert.Empty(Sessions("J01"));
        }

        [Fact]
        public void SwitchingToAnAccountAnotherOperatorHoldsIsRefused()
        {
            string first = service.Login("J02", "监控乙");
            service.SwitchAccount("J02", "监控乙", first, "Z200", "SMLR");
            string second = service.Login("J03", "监控丙");

            // The server's exception arrives as a RemotingException carrying the server's message.
            // The asserts below check that neither row changed, so the second operator's current
            // account stays empty.
            RemotingException refused = Assert.Throws<RemotingException>(() => service.SwitchAccount("J03", "监控丙", second, "Z200", "SMLR"));
            Assert.Equal("该帐户正在被其他操作员占用！", refused.Message);
            Assert.Equal("Z200", Sessions("J02")[0]["DQZH"]);
            Assert.Equal(string.Empty, Sessions("J03")[0]["DQZH"]);
        }

        [Fact]
        public void ASecondLoginOfTheSameOperatorIsRefusedUntilLogout()
        {
            string hhid = service.Login("J04", "监控丁");

            // A duplicate login throws and adds no row. Once Logout removes the row, the same
            // operator can log in again and ends up with one row.
            Assert.Throws<RemotingException>(() => service.Login("J04", "监控丁"));
            Assert.Single(Sessions("J04"));

            service.Logout("J04", hhid);
            service.Login("J04", "监控丁");
            Assert.Single(Sessions("J04"));
        }

        /// <summary>Opens 服务器监控 on its 操作员监控 page.</summary>
        private FormMonitorFrame ShowOperatorMonitor(out DataGrid grid)
        {
            FormMonitorFrame frame = new FormMonitorFrame();
            // The frame receives the very object the monitor published, so logins made over TCP
            // reach the page the frame shows.
            frame.MonitorServices = Get<MonitorServices>(monitor, "monitorServices");
            frame.Show();
            ListView pages = Get<ListView>(frame, "listViewFrame");
            // Moving the list-view selection from the first item to the second switches the frame
            // to the operator page. Pumping messages lets the selection handler run before the
            // page's fields are read.
            pages.Items[0].Selected = false;
            pages.Items[1].Selected = true;
            Application.DoEvents();
            UserControlCZYJK page = Get<UserControlCZYJK>(frame, "userControlCZYJK");
            // Server updates go to the control registered on the service, so the page being shown
            // must be that same control.
            Assert.Same(page, frame.MonitorServices.UserControlCZYJK);
            grid = Get<DataGrid>(page, "dataGridCZYHH");
            return frame;
        }

        [Fact]
        public void OperatorMonitorPageListsALoginAndDropsItAtLogout()
        {
            DataGrid grid;
            FormMonitorFrame frame = ShowOperatorMonitor(out grid);
            try
            {
                string hhid = null;
                CallAside(() => hhid = service.Login("J05", "监控戊"));
                // The CurrencyManager is fetched again after each remote call and its Count is
                // read then.
                CurrencyManager rows = (CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember];
                Assert.Equal(1, rows.Count);
                Assert.Equal("J05", ((DataRowView)rows.Current)["CZYBH"]);

                CallAside(() => service.Logout("J05", hhid));
                rows = (CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember];
                Assert.Equal(0, rows.Count);
            }
            finally
            {
                frame.Close();
            }
        }

        [Fact]
        public void OperatorMonitorGridTakesClicksAndKeysAfterTheHighlightedRowLogsOut()
        {
            DataGrid grid;
            FormMonitorFrame frame = ShowOperatorMonitor(out grid);
            try
            {
                string first = null, second = null;
                CallAside(() => { first = service.Login("J06", "监控己"); second = service.Login("J07", "监控庚"); });
                // Index 1 is the second login's row, so the highlighted row belongs to the
                // operator who logs out next.
                grid.CurrentRowIndex = 1;
                Application.DoEvents();
                Assert.True(grid.IsSelected(1));

                // A click on the row left, and keys from the cell's edit box once no row is left, ended the monitor.
                CallAside(() => service.Logout("J07", second));
                // Cell (0,0) is the first cell of the one remaining row. OnMouseDown is protected,
                // so the click is raised through reflection 2 pixels inside that cell.
                Rectangle cell = grid.GetCellBounds(0, 0);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0) });
                CallAside(() => service.Logout("J06", first));
                // After both logouts the grid is empty. Each key is then fed to ProcessKeyPreview
                // as a WM_KEYDOWN (0x100) message, with the key code as wParam.
                MethodInfo keyPreview = typeof(Control).GetMethod("ProcessKeyPreview", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (Keys key in new Keys[] { Keys.Up, Keys.Home, Keys.End, Keys.PageDown, Keys.Tab })
                    keyPreview.Invoke(grid, new object[] { Message.Create(grid.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero) });
                // The test passes when it gets here without an exception and with an empty bound
                // list.
                Assert.Equal(0, grid.BindingContext[grid.DataSource, grid.DataMember].Count);
            }
            finally
            {
                frame.Close();
            }
        }
    }
}
