/*
 * Runs send-and-receipt tests against a separate tax server process that the fixture starts under
 * mono on a free loopback port with its own temporary data directory; every test in the class
 * shares that process, and it is stopped and its directory removed afterwards. Each test builds an
 * account in a group of its own, copies the test key and certificate into the group's CA
 * directory, points the group at the server's URL and inserts unsent invoice rows. A distinct
 * account number per test keeps each test's rows apart in the shared database. Tests log in
 * through LoginProgress, call SendRZSJ or ReceiveHZ, and read RZSF and DKL back through Query
 * filtered by that account number. The last test drives the main window's resend handler with
 * scripted dialogs and then releases the Manager singleton.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Prisavex.Ralnevio.CA;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.UIControl;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// The tax server stand-in (build/taxserver) on a free port of 127.0.0.1, for the class's tests.
    /// </summary>
    public sealed class TaxServerFixture : IDisposable
    {
        public readonly string Url;
        private readonly Process process;
        /// <summary>
        /// A new Guid per fixture gives each run its own data folder under the temp path, which
        /// Dispose deletes recursively.
        /// </summary>
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "taxserver-" + Guid.NewGuid().ToString("N"));

        public TaxServerFixture()
        {
            // Binding to port 0 makes the OS pick a free port; the listener is stopped right away
            // so the server can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            // The server executable is found relative to the test binaries' folder, two levels up
            // and then into taxserver.
            string exe = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../taxserver/TaxServer.exe"));
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" --port " + port + " --data \"" + dataDir + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            process = new Process();
            process.StartInfo = info;
            // Ready when its first line ("TaxServer listening on ...") is out.
            ManualResetEvent listening = new ManualResetEvent(false);
            // Any output line sets the event, so readiness is taken from the server's first
            // printed line, not from a connection test.
            process.OutputDataReceived += delegate { listening.Set(); };
            // Standard error is read and discarded so the redirected pipe keeps draining while the
            // server runs.
            process.ErrorDataReceived += delegate { };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Waits at most 30 seconds; on timeout the half-started process is stopped and its
            // data folder removed before the constructor throws.
            if (!listening.WaitOne(30000))
            {
                Dispose();
                throw new InvalidOperationException("The tax server stand-in did not start.");
            }
        }

        public void Dispose()
        {
            // Kill runs only if the process is still alive, and WaitForExit makes sure it has
            // released the data folder before the delete.
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
        }
    }

    /// <summary>
    /// 发送数据 and 收取回执 through LoginProgress and Account, against the tax server stand-in, with the
    /// test certificate of stubs/SafeEngine as the account group's file CA.
    /// </summary>
    public class SendReceiveTests : IClassFixture<TaxServerFixture>
    {
        private const string Nsrsbh = "320100000000001"; // the test certificate's taxpayer
        /// <summary>
        /// TestLayout.Manager resets the database folder only on its first call in the process,
        /// then returns the single Manager instance, so every test shares one database and one
        /// Manager.
        /// </summary>
        private readonly Manager.Manager manager = TestLayout.Manager();
        private readonly TaxServerFixture server;

        public SendReceiveTests(TaxServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// An account in a group of its own that uses the test certificate as a file CA, with invoices
        /// not yet sent, one per buyer number given.
        /// </summary>
        private Account NewAccount(string zhh, params string[] buyers)
        {
            // Each account gets its own group, so the CA files copied below and the server URL
            // apply to this account alone.
            Group group = new Group();
            group.GroupName = "G" + zhh;
            group.CAType = CALoadType.File;
            group.FixedURL = server.Url;
            foreach (string file in new string[] { CAUtility.PrivateKeyFileName, CAUtility.UserCertFileName })
                File.Copy(Path.Combine(Application.StartupPath, "usbkey", file), Path.Combine(group.CADirectory, file), true);
            Account account = new Account();
            account.Dzbszhh = zhh;
            account.Nsrsbm = Nsrsbh;
            // This password unlocks the copied test key at login; WrongKeyPasswordIsRefused swaps
            // it for another to force a failure.
            account.Password = "88888888";
            group.AddAccount(account);

            InsertUnsentInvoices(zhh, buyers);
            return account;
        }

        /// <summary>
        /// Stores invoices not yet sent for the account, one per buyer number given.
        /// </summary>
        internal static void InsertUnsentInvoices(string zhh, params string[] buyers)
        {
            DataSetManager dataSet = new DataSetManager();
            for (int i = 0; i < buyers.Length; i++)
            {
                DataRow row = dataSet.DataTableDKL.NewRow();
                row["ZHH"] = zhh;
                row["FPDM"] = "3200061130";
                // Invoice numbers come from the account number without its first letter plus a
                // three-digit index, e.g. "S7001" gives 7001000 and 7001001.
                row["FPHM"] = zhh.Substring(1) + i.ToString("000");
                row["KPRQ"] = DateTime.Today.AddDays(-3);
                // Amounts rise by one per invoice, so two invoices total 1000 + 1001 = 2001, the
                // batch total checked in the first test.
                row["JE"] = 1000m + i;
                row["SE"] = 170m;
                row["GFSBH"] = buyers[i];
                row["XFSBH"] = "110108000000009";
                row["MW"] = "<03*>8+2/6-<3*81>05/+0>8<5+>8+4-1*/5*2";
                row["RZZT"] = "00";
                row["LRSJ"] = DateTime.Now;
                dataSet.DataTableDKL.Rows.Add(row);
            }
            new InvoiceData().InsertDKL(zhh, dataSet);
        }

        private LoginProgress Login(Account account)
        {
            LoginProgress login = new LoginProgress();
            login.Account = account;
            login.Start();
            return login;
        }

        internal static DataTable Query(string sql, string zhh)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // Query adds its own WHERE on ZHH, so the sql passed in must end at the table name
            // with no WHERE clause of its own.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql + " WHERE ZHH=" + db.ParameterToken + "ZHH");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            DataSet result = new DataSet();
            db.LoadDataSet(command, result, "T");
            return result.Tables["T"];
        }

        [Fact]
        public void SendingTwoInvoicesRecordsOneBatchAndAwaitsTheReceipt()
        {
            Account account = NewAccount("S7001", Nsrsbh, Nsrsbh);
            LoginProgress login = Login(account);
            Assert.True(login.LoginFlag, login.LoginProgressMessage);

            // Both invoices go out in a single SendRZSJ call, which returns the number of invoices
            // it sent.
            Assert.Equal(2, account.SendRZSJ());

            // One RZSF row for two invoices shows that they went out as a single batch, and its
            // empty HZHM shows that no receipt has arrived yet.
            DataTable rzsf = Query("SELECT FSPC, RZXH, FS_FS, FS_JEHJ, HZHM FROM RZSF", "S7001");
            Assert.Equal(1, rzsf.Rows.Count);
            Assert.Equal(2, Convert.ToInt32(rzsf.Rows[0]["FS_FS"]));
            Assert.Equal(2001m, Convert.ToDecimal(rzsf.Rows[0]["FS_JEHJ"]));
            Assert.Equal(DBNull.Value, rzsf.Rows[0]["HZHM"]);
            DataTable dkl = Query("SELECT RZZT, FSPC, RZXH FROM DKL", "S7001");
            Assert.Equal(2, dkl.Rows.Count);
            foreach (DataRow row in dkl.Rows)
            {
                Assert.Equal("01", row["RZZT"]);
                Assert.Equal(rzsf.Rows[0]["FSPC"], row["FSPC"]);
                Assert.Equal(rzsf.Rows[0]["RZXH"], row["RZXH"]);
            }
            // Nothing is left to send.
            Assert.Equal(0, account.SendRZSJ());
        }

        [Fact]
        public void FetchedReceiptMovesEachInvoiceToPassedOrFailedAsItSays()
        {
            // The stand-in fails an invoice whose buyer number is not the taxpayer's.
            Account account = NewAccount("S7002", Nsrsbh, "320100000000999");
            Assert.True(Login(account).LoginFlag);
            account.SendRZSJ();

            // ReceiveHZ returns 1 here, one receipt fetched for the one batch; the invoices then
            // move to "10" when the buyer number is the taxpayer's and to "11" otherwise.
            Assert.Equal(1, account.ReceiveHZ(null));

            DataTable dkl = Query("SELECT GFSBH, RZZT, RZJG, HZHM FROM DKL", "S7002");
            foreach (DataRow row in dkl.Rows)
            {
                Assert.Equal((string)row["GFSBH"] == Nsrsbh ? "10" : "11", row["RZZT"]);
                Assert.False(string.IsNullOrEmpty(row["HZHM"] as string));
            }
            DataTable rzsf = Query("SELECT HZHM, HZ_FS, HZ_BFFS FROM RZSF", "S7002");
            Assert.Equal(dkl.Rows[0]["HZHM"], rzsf.Rows[0]["HZHM"]);
            Assert.Equal(2, Convert.ToInt32(rzsf.Rows[0]["HZ_FS"]));
            // HZ_BFFS counts the invoices that failed in the receipt, here the single one with
            // buyer 320100000000999.
            Assert.Equal(1, Convert.ToInt32(rzsf.Rows[0]["HZ_BFFS"]));
            // The fetched receipt is stored under the account's root directory as HZ/<HZHM>.xml.
            string receipt = Path.Combine(Path.Combine(account.RootDirectory, "HZ"), rzsf.Rows[0]["HZHM"] + ".xml");
            Assert.True(File.Exists(receipt));
            // The receipt is fetched once.
            Assert.Equal(0, account.ReceiveHZ(null));

            // A receipt package in the digest format (the signer's certificate, the envelope, the PEM
            // signature), as a receipt that names JDCAXLH comes, opens with the account's key too.
            string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            // The stored receipt is zipped, then signed and encrypted with the server's key file
            // for the account's certificate, together with the manager's SWJG certificate file.
            Zip.ZipUtility.ZipFiles(new string[] { receipt }, zip);
            string serverKey = Path.Combine(Application.StartupPath, "../../taxserver/certs/ServerKey.key");
            byte[] package = CAUtility.EncrytAndSignWithAbstract(File.ReadAllBytes(zip), "", serverKey,
                Path.Combine(account.Group.CADirectory, CAUtility.UserCertFileName), "", CALoadType.File, manager.SWJGCertFile);
            File.Delete(zip);
            // VerifyDecrytUnZipHZ with true must return exactly the original receipt bytes after
            // verifying, decrypting and unzipping the package.
            Assert.Equal(File.ReadAllBytes(receipt), account.VerifyDecrytUnZipHZ(package, true));
        }

        [Fact]
        public void WrongKeyPasswordIsRefused()
        {
            Account account = NewAccount("S7003", Nsrsbh);
            // Only the password differs from a working account, so the refusal can come from the
            // key password alone.
            account.Password = "12345678";

            LoginProgress login = Login(account);

            Assert.False(login.LoginFlag);
            Assert.Contains("私钥密码错误", login.LoginProgressMessage);
        }

        [Fact]
        public void UploadWithoutLoginIsRefusedAndNothingIsRecorded()
        {
            // A new session (no cookie yet for this account): the server refuses the batch.
            Account account = NewAccount("S7004", Nsrsbh);
            // ConnectServer starts a fresh session without LoginProgress, so SendRZSJ meets a
            // server that has no login for this account.
            manager.ConnectServer(server.Url);

            Assert.Throws<ApplicationException>(() => account.SendRZSJ());

            Assert.Equal(0, Query("SELECT RZXH FROM RZSF", "S7004").Rows.Count);
            Assert.Equal("00", Query("SELECT RZZT FROM DKL", "S7004").Rows[0]["RZZT"]);
        }

        [Fact]
        public void ResendFromTheMainWindowUploadsTheBatchAgainAndBringsItsReceipt()
        {
            Account account = NewAccount("S7005", Nsrsbh);
            Assert.True(Login(account).LoginFlag);
            account.SendRZSJ();
            DataTable sent = Query("SELECT FSPC, RZXH FROM RZSF", "S7005");
            // Sent longer ago than the server's resend interval (3 hours); as after a restart, no session.
            DataBase db = DataBaseFactory.CreateDataBase();
            // The send time is moved five hours back, past the three-hour resend interval, so the
            // batch counts as due for resending.
            DBCommandWrapper age = db.GetSqlStringCommandWrapper("UPDATE RZSF SET FS_SJ=" + db.ParameterToken + "FS_SJ");
            age.AddInParameter(db.ParameterToken + "FS_SJ", DbType.DateTime, DateTime.Now.AddHours(-5));
            db.ExecuteNonQuery(age);
            manager.ConnectServer(server.Url);
            // Clearing FJCSHashtable along with the reconnect leaves the Manager in the state it
            // would have after a restart.
            manager.FJCSHashtable.Clear();

            manager.CurrentAccount = account;
            int columns = 0;
            // The handlers type the account password and accept, count the batch grid's columns
            // before pressing buttonSend, and answer Yes.
            using (MainFrame.FormMain window = new MainFrame.FormMain())
            using (new Dialogs(delegate(Form form) { Dialogs.Find<TextBox>(form).Text = "88888888"; form.DialogResult = DialogResult.OK; },
                delegate(Form form) { columns = Dialogs.Find<DataGrid>(form).TableStyles[0].GridColumnStyles.Count; ((Button)Dialogs.Named(form, "buttonSend")).PerformClick(); },
                Dialogs.Answer(DialogResult.Yes)))
                typeof(MainFrame.FormMain).GetMethod("menuItemResend_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
            // The batch's invoices in the style's 10 columns only.
            Assert.Equal(10, columns);

            DataTable rzsf = Query("SELECT FSPC, RZXH FROM RZSF", "S7005");
            // A resend keeps the batch number FSPC but gets a new RZXH, and the DKL rows follow
            // the new RZXH.
            Assert.Equal(sent.Rows[0]["FSPC"], rzsf.Rows[0]["FSPC"]);
            Assert.NotEqual(sent.Rows[0]["RZXH"], rzsf.Rows[0]["RZXH"]);
            Assert.Equal(rzsf.Rows[0]["RZXH"], Query("SELECT RZXH FROM DKL", "S7005").Rows[0]["RZXH"]);
            // After the resend, GetDRZSJCFFSPCList returns no batches for this account.
            Assert.Equal(0, new InvoiceData().GetDRZSJCFFSPCList("S7005", 3).Count);
            account.ReceiveHZ(null);
            // The receipt fetched after the resend is named "HZ" followed by the new RZXH.
            Assert.Equal("HZ" + rzsf.Rows[0]["RZXH"], Query("SELECT HZHM FROM RZSF", "S7005").Rows[0]["HZHM"]);
            // Releasing the Manager means the next test's Manager reads the database anew, and the
            // closed window's views no longer receive its events.
            TestLayout.ReleaseManager();
        }
    }
}
