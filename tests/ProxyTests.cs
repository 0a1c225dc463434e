using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Prisavex.Ralnevio.CA;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Proxy;
using Prisavex.Ralnevio.UIControl;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 009, the proxy edition: the to-do lists' queries, 认证情况清单 (FormProxyRZQKQD) and
    /// 自动收取回执 (FormProxyAutoReceive), on accounts made as the proxy edition makes them, in groups
    /// that send to the tax server stand-in with the test certificate.
    /// </summary>
    public class ProxyTests : IClassFixture<TaxServerFixture>
    {
        private const string Nsrsbh = "320100000000001"; // the test certificate's taxpayer
        private readonly Manager.Manager manager = TestLayout.Manager();
        private readonly InvoiceData invoiceData = InvoiceData.Instance;
        private readonly TaxServerFixture server;

        /// <summary>
        /// Two groups stored in ZHZ but not loaded into the Manager (so auto receive leaves them be):
        /// P11X holds P1101 (two invoices sent, the receipt fails one) and P1102 (sent, no receipt
        /// yet); P11Y holds P1103 (sent, the receipt passes it). Made once for the class.
        /// </summary>
        private static bool scenarioReady;

        public ProxyTests(TaxServerFixture server)
        {
            this.server = server;
            if (scenarioReady)
                return;
            Group x = NewGroup("P11X", false), y = NewGroup("P11Y", false);
            SendAndReceive(NewAccount(x, "P1101", Nsrsbh, "320100000000999"), true);
            SendAndReceive(NewAccount(x, "P1102", Nsrsbh), false);
            SendAndReceive(NewAccount(y, "P1103", Nsrsbh), true);
            scenarioReady = true;
        }

        /// <summary>
        /// A group stored as FormNewAccount stores one, with the test certificate as its file CA and
        /// the server stand-in as its fixed URL; loaded into the Manager's groups when asked.
        /// </summary>
        private Group NewGroup(string zbh, bool load)
        {
            Group group = new Group();
            group.GroupName = zbh;
            group.CAType = CALoadType.File;
            group.FixedURL = server.Url;
            foreach (string file in new string[] { CAUtility.PrivateKeyFileName, CAUtility.UserCertFileName })
                File.Copy(Path.Combine(Application.StartupPath, "usbkey", file), Path.Combine(group.CADirectory, file), true);
            DataTableGroup table = manager.DataSetManager.DataTableGroup;
            table.Rows.Add(table.GetGroupRow(group));
            invoiceData.UpdateGroupSet();
            table.AcceptChanges();
            if (load)
                manager.Groups.Add(group);
            return group;
        }

        /// <summary>
        /// An account of the group made as the proxy edition makes it (ZHXX, ZHZ_CY and the
        /// operator's grant), named 代理+zh, with invoices not yet sent, one per buyer number given.
        /// </summary>
        private Account NewAccount(Group group, string zh, params string[] buyers)
        {
            DataRow row = manager.DataSetManager.DataTableAccount.NewRow();
            row[DataTableAccount.ColumnZH] = zh;
            row[DataTableAccount.ColumnNSRSBH] = Nsrsbh;
            row[DataTableAccount.ColumnNSRMC] = "代理" + zh;
            invoiceData.NewProxyAccount(row, group.GroupName, manager.CZH);
            Account account = new Account(row);
            account.Password = "88888888";
            group.AddAccount(account);

            SendReceiveTests.InsertUnsentInvoices(zh, buyers);
            return account;
        }

        private static void SendAndReceive(Account account, bool receive)
        {
            LoginProgress login = new LoginProgress();
            login.Account = account;
            login.Start();
            Assert.True(login.LoginFlag, login.LoginProgressMessage);
            account.SendRZSJ();
            if (receive)
                account.ReceiveHZ(null);
        }

        /// <summary>
        /// The taxpayer names (代理+account) of a list's rows, in order.
        /// </summary>
        private static string Names(DataTable table)
        {
            List<string> names = new List<string>();
            foreach (DataRow row in table.Rows)
                names.Add((string)row["NSRMC"]);
            return string.Join(",", names.ToArray());
        }

        [Fact]
        public void ToDoListsShowEachGroupsBatchesUntilTheListIsPrinted()
        {
            DatasetProxy lists = new DatasetProxy();
            DateTime begin = DateTime.Today, end = DateTime.Now.AddMinutes(1);
            Func<string, string, DataTable> load = delegate(string table, string zbh)
            {
                if (table == "SDHZWDY") invoiceData.ProxySDHZWDY(lists, table, zbh, begin, end);
                if (table == "RZBF") invoiceData.ProxyRZBF(lists, table, zbh, begin, end);
                if (table == "WSDHZ") invoiceData.ProxyWSDHZ(lists, table, zbh, begin, end);
                return lists.Tables[table];
            };

            Assert.Equal("代理P1101", Names(load("SDHZWDY", "P11X")));
            Assert.Equal("代理P1101", Names(load("RZBF", "P11X")));
            Assert.Equal(1, lists.Tables["RZBF"].Rows[0]["CT"]);
            Assert.Equal("代理P1102", Names(load("WSDHZ", "P11X")));
            Assert.Equal("代理P1103", Names(load("SDHZWDY", "P11Y")));
            Assert.Equal(1, lists.Tables["SDHZWDY"].Rows[0]["XH"]);
            Assert.False((bool)lists.Tables["SDHZWDY"].Rows[0]["DONE"]);
            Assert.Equal("", Names(load("RZBF", "P11Y")));
            Assert.Equal("", Names(load("WSDHZ", "P11Y")));

            // Printing P1103's list (FormDyqd) takes its batch off and tells the lists to refresh.
            int refreshed = 0;
            EventHandler onRefreshed = delegate { refreshed++; };
            invoiceData.ProxyToDoListRefreshed += onRefreshed;
            invoiceData.UpdateDYQD("P1103", new string[] { (string)SendReceiveTests.Query("SELECT FSPC FROM RZSF", "P1103").Rows[0]["FSPC"] });
            invoiceData.ProxyToDoListRefreshed -= onRefreshed;
            Assert.Equal(1, refreshed);
            Assert.Equal("", Names(load("SDHZWDY", "P11Y")));
            // 所有组 lists every group's batches.
            Assert.Contains("代理P1101", Names(load("SDHZWDY", DataTableGroup.AllGroupName)));
            // A window that ended before the receipts came lists none.
            end = begin;
            Assert.Equal("", Names(load("SDHZWDY", "P11X")));
        }

        [Fact]
        public void ShownToDoListRefilledWithAnUnprintedBatchNumbersItsRows()
        {
            // The proxy window starts its to-do lists on the first group.
            manager.SetCurrentGroup(this, (Group)manager.Groups[0]);
            Exception painted = null;
            System.Threading.ThreadExceptionEventHandler onException = delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { painted = e.Exception; };
            Application.ThreadException += onException;
            try
            {
                using (UserControlToDoList1 toDoList = new UserControlToDoList1())
                using (Form form = Dialogs.Host(toDoList))
                {
                    // The grid paints each row as it comes; one without its XH ended the program.
                    ComboBox group = (ComboBox)Dialogs.Named(toDoList, "comboBoxGroup");
                    ComboBox span = (ComboBox)Dialogs.Named(toDoList, "comboBoxSJD");
                    DataGrid grid = (DataGrid)Dialogs.Named(toDoList, "dataGridWDY");
                    group.SelectedValue = "P11X";
                    Application.DoEvents();
                    span.SelectedIndex = 2;
                    Application.DoEvents();
                    Assert.Null(painted);
                    Assert.Equal(1, grid[0, 0]);
                }
            }
            finally
            {
                Application.ThreadException -= onException;
            }
        }

        [Fact]
        public void RZQKQDListsTheGroupsAccountsByTheirInvoicesOfTheMonthSent()
        {
            // The form offers the six months before this one: the batches count as last month's.
            DataBase db = DataBaseFactory.CreateDataBase();
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("UPDATE DKL SET FSSJ=" + db.ParameterToken + "FSSJ WHERE ZHH LIKE 'P110%'");
            command.AddInParameter(db.ParameterToken + "FSSJ", DbType.DateTime, DateTime.Now.AddMonths(-1));
            db.ExecuteNonQuery(command);

            using (FormProxyRZQKQD form = new FormProxyRZQKQD())
            {
                form.Show();
                ComboBox group = (ComboBox)form.Controls["comboBoxAccountGroup"];
                ComboBox type = (ComboBox)form.Controls["comboBoxQingDanLeiXing"];
                Assert.True(group.Items.Contains("P11X"));
                Func<string, int, string> query = delegate(string zbh, int qdlx)
                {
                    group.SelectedItem = zbh;
                    type.SelectedIndex = qdlx;
                    ((Button)form.Controls["buttonCaXun"]).PerformClick();
                    // What the grid shows.
                    return Names(((DataSet)((DataGrid)form.Controls["dataGrid1"]).DataSource).Tables["RZQKQD"]);
                };

                Assert.Equal("代理P1101", query("P11X", 0)); // 认证不符户
                Assert.Equal("代理P1102", query("P11X", 1)); // 未认证户
                Assert.Equal("代理P1101", query("P11X", 2)); // 认证户
                Assert.Equal("代理P1103", query("P11Y", 2));
                Assert.Equal("", query("P11Y", 0));
            }
        }

        /// <summary>
        /// Starts 自动收取回执 with the key password given, as a timer tick does while that run still
        /// works, waits (handling the form's messages) until done says so or a minute has passed,
        /// and stops it. Returns the form's result rows.
        /// </summary>
        private static DataTable AutoReceive(string password, Func<DataTable, bool> done)
        {
            FormProxyAutoReceive.ShowAsAuto();
            Form form = Application.OpenForms["FormProxyAutoReceive"];
            DataTable result = ((DataSet)((DataGrid)form.Controls["dataGrid1"]).DataSource).Tables["TableAutoReceive"];
            form.Controls["textBoxSTMM"].Text = password;
            Button startOrStop = (Button)form.Controls["buttonStartOrStop"];
            startOrStop.PerformClick();
            ((FormProxyAutoReceive)form).Start();
            DateTime until = DateTime.Now.AddMinutes(1);
            while (DateTime.Now < until)
            {
                // The run adds its rows on its own thread: a look while it writes tries again.
                try { if (done(result)) break; }
                catch (InvalidOperationException) { }
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            startOrStop.PerformClick();
            form.Hide();
            return result;
        }

        /// <summary>
        /// The account's invoice statuses (RZZT), sorted.
        /// </summary>
        private static string Statuses(string zhh)
        {
            List<string> statuses = new List<string>();
            foreach (DataRow row in SendReceiveTests.Query("SELECT RZZT FROM DKL", zhh).Rows)
                statuses.Add((string)row["RZZT"]);
            statuses.Sort();
            return string.Join(",", statuses.ToArray());
        }

        [Fact]
        public void AutoReceiveUpdatesTheLedgersOfAccountsInTwoGroups()
        {
            Account first = NewAccount(NewGroup("P11R1", true), "P1111", Nsrsbh, "320100000000999");
            Account second = NewAccount(NewGroup("P11R2", true), "P1112", Nsrsbh);
            SendAndReceive(first, false);
            SendAndReceive(second, false);

            DataTable result = AutoReceive("88888888", rows => SendReceiveTests.Query("SELECT HZHM FROM RZSF", "P1112").Rows[0]["HZHM"] is string);

            // One run: each account has its one row.
            Assert.Single(result.Select("NSRMC='代理P1111'"));
            Assert.Equal("10,11", Statuses("P1111"));
            Assert.Equal("10", Statuses("P1112"));
            Assert.Equal(1, Convert.ToInt32(SendReceiveTests.Query("SELECT HZ_BFFS FROM RZSF", "P1111").Rows[0]["HZ_BFFS"]));
        }

        /// <summary>
        /// Each USB group reads the inserted key: a later group bound to another certificate is
        /// told so before any login.
        /// </summary>
        [Fact]
        public void AutoReceiveChecksTheInsertedKeyForEachUsbGroup()
        {
            Group first = NewGroup("P11U1", true), second = NewGroup("P11U2", true);
            first.CAType = second.CAType = CALoadType.USB;
            second.OnlyThisCA = true;
            second.CAXLH = "another key";
            NewAccount(first, "P1131");
            NewAccount(second, "P1132");

            DataTable result = AutoReceive("88888888", rows => rows.Select("NSRMC='代理P1132' AND (SQJG LIKE '%不匹配%' OR JSSL=0)").Length > 0);

            Assert.Equal("插入的USB证书与帐户组指定的CA证书不匹配！", result.Select("NSRMC='代理P1132'")[0]["SQJG"]);
        }

        [Fact]
        public void AutoReceiveWithAWrongKeyPasswordMarksEachAccountFailed()
        {
            SendAndReceive(NewAccount(NewGroup("P11W1", true), "P1121", Nsrsbh), false);
            SendAndReceive(NewAccount(NewGroup("P11W2", true), "P1122", Nsrsbh), false);
            Func<DataTable, string, DataRow> row = delegate(DataTable rows, string zh)
            {
                DataRow[] found = rows.Select("NSRMC='代理" + zh + "'");
                return found.Length == 0 ? null : found[0];
            };

            DataTable result = AutoReceive("12345678", rows => row(rows, "P1122") != null && row(rows, "P1122")["JSSL"] is int);

            foreach (string zh in new string[] { "P1121", "P1122" })
            {
                Assert.Equal(0, row(result, zh)["JSSL"]);
                Assert.Contains("私钥密码错误", (string)row(result, zh)["CWXX"]);
                Assert.Equal("01", Statuses(zh));
            }
        }
    }
}
