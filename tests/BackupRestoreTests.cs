/*
 * Runs the backup and restore forms from start to finish. Seed puts one account and one invoice
 * for B901 into the shared database. Backup then runs FormBackupProgress into a zip under the temp
 * folder, and Restore runs FormRestoreProgress from that zip into emptied or partly filled tables.
 * The tests check each table's status, its counts and the values that come back. Run drives either
 * form: it shows the form, pumps messages while a Dialogs instance answers any message box, waits
 * for the form's work thread and then reads the form's result grid. The last copy test calls the
 * forms' private InsertTable through reflection on two Jet databases made from the program's
 * template.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Prisavex.Ralnevio.DBBackup;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Zip;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 004: backup of the database and account folders into one zip, and restore of its tables.
    /// </summary>
    public class BackupRestoreTests
    {
        private readonly Manager.Manager manager = TestLayout.Manager();

        /// <summary>
        /// Reads the table list embedded in the program assembly, so the test covers the same
        /// tables as the forms' list; the restore test expects one result row per name here.
        /// </summary>
        private static string[] Tables()
        {
            BackupTables tables;
            BackupTables.DeSerial(typeof(FormBackupProgress).Assembly.GetManifestResourceStream("Prisavex.Ralnevio.DBBackup.BackupTables.xml"), out tables);
            List<string> names = new List<string>();
            foreach (TypeTable t in tables.Table)
                names.Add(t.TableName);
            return names.ToArray();
        }

        /// <summary>
        /// The table name is joined into the SQL as is, so only names from Tables or literals go
        /// here.
        /// </summary>
        private static int Count(string table)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            return Convert.ToInt32(db.ExecuteScalar(db.GetSqlStringCommandWrapper("SELECT COUNT(*) FROM " + table)));
        }

        /// <summary>Rows of table whose column is value.</summary>
        private static int Count(string table, string column, string value)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            // The value goes in as a parameter named V, with the database's own parameter prefix,
            // rather than being joined into the SQL.
            DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT COUNT(*) FROM " + table + " WHERE " + column + "=" + db.ParameterToken + "V");
            command.AddInParameter(db.ParameterToken + "V", DbType.String, value);
            return Convert.ToInt32(db.ExecuteScalar(command));
        }

        private static void Empty(string table)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            db.ExecuteNonQuery(db.GetSqlStringCommandWrapper("DELETE FROM " + table));
        }

        /// <summary>
        /// Adds rows only when they are missing, so tests that run one after another still leave
        /// one B901 account and one B901 invoice; the round-trip test reads just that invoice back.
        /// </summary>
        private void Seed(string zh)
        {
            InvoiceData invoiceData = new InvoiceData();
            if (Count("ZHXX", "ZH", zh) == 0)
            {
                DataRow account = manager.DataSetManager.DataTableAccount.NewRow();
                account["ZH"] = zh;
                account["NSRSBH"] = "310101000000" + zh;
                account["NSRMC"] = "备份公司" + zh;
                invoiceData.NewAccount(account);
            }
            if (Count("DKL", "ZHH", zh) > 0)
                return;
            DataSetManager dataSet = new DataSetManager();
            DataRow row = dataSet.DataTableDKL.NewRow();
            row["ZHH"] = zh;
            row["FPDM"] = "3100061130";
            row["FPHM"] = "00009001";
            // KPRQ is a plain date, LRSJ carries seconds and JE has two decimals, so after a
            // restore the test can see whether time parts and decimals survived.
            row["KPRQ"] = new DateTime(2026, 4, 2);
            row["LRSJ"] = new DateTime(2026, 4, 5, 10, 15, 30);
            row["JE"] = 1234.56m;
            row["SE"] = 209.88m;
            row["RZZT"] = "00";
            dataSet.DataTableDKL.Rows.Add(row);
            invoiceData.InsertDKL(zh, dataSet);
        }

        /// <summary>
        /// Shows the form (its Load starts the work thread), answers the message boxes and returns
        /// the form's table list (TNAME, TABRECNUM, BACKRECNUM, STATUS). The work thread may not
        /// touch the window's controls: Mono then throws, as Windows does.
        /// </summary>
        private static DataTable Run(Form form, string threadField)
        {
            // While the worker runs, any touch of a control from its thread throws; the flag is
            // set back to false afterwards so later tests run with the default.
            Control.CheckForIllegalCrossThreadCalls = true;
            form.Show();
            // The field is public: GetField with no flags finds only public fields. It is read
            // after Show because the form's Load starts the thread.
            Thread worker = (Thread)form.GetType().GetField(threadField).GetValue(form);
            // Waits at most 60 seconds, pumping messages so the worker's calls to the window and
            // the Dialogs timer can run; a dialog with no queued answer is closed with Cancel.
            DateTime end = DateTime.Now.AddSeconds(60);
            using (new Dialogs())
                while (worker.IsAlive && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            Control.CheckForIllegalCrossThreadCalls = false;
            // Fails the test if the worker is still running when the deadline passes.
            Assert.False(worker.IsAlive);
            DataTable list = null;
            // The result list is the grid's DataSet table Table1; it stays null if the form has no
            // DataGrid.
            foreach (Control c in form.Controls)
                if (c is DataGrid)
                    list = ((DataSet)((DataGrid)c).DataSource).Tables["Table1"];
            form.Close();
            return list;
        }

        /// <summary>
        /// Always writes the same folder and file name, so each backup replaces the last; every
        /// table in the list must report 成功.
        /// </summary>
        private static string Backup()
        {
            string dir = Path.Combine(Path.GetTempPath(), "prisavex-backup-test");
            Directory.CreateDirectory(dir);
            FormBackupProgress form = new FormBackupProgress();
            form.labelZH.Text = "B901";
            form.labelPath.Text = dir;
            form.labelFileName.Text = "wsrzdbbackup-test.zip";
            DataTable list = Run(form, "BackupThread");
            foreach (DataRow row in list.Rows)
                Assert.Equal("成功", row["STATUS"]);
            return Path.Combine(dir, "wsrzdbbackup-test.zip");
        }

        private static DataTable Restore(string zip)
        {
            FormRestoreProgress form = new FormRestoreProgress();
            form.labelZH.Text = "B901";
            form.labelFileName.Text = zip;
            return Run(form, "RestoreThread");
        }

        [Fact]
        public void BackupThenRestoreIntoEmptiedDatabaseBringsEveryTableBack()
        {
            Seed("B901");
            string[] tables = Tables();
            Dictionary<string, int> before = new Dictionary<string, int>();
            foreach (string t in tables)
                before[t] = Count(t);

            string zip = Backup();
            // The backup zip must hold exactly two files: the database copy and the zipped data
            // directory.
            string unpacked = Path.Combine(Path.GetDirectoryName(zip), "unpacked");
            ZipUtility.UnZip(zip, unpacked);
            Assert.Equal(new[] { "DataDirectory.zip", "wsrzdbbackup.mdb" }, Directory.GetFiles(unpacked).Select(Path.GetFileName).OrderBy(f => f));
            Directory.Delete(unpacked, true);

            // With every table empty, the restore must insert all of the rows, so each count can
            // be compared with its count before the backup.
            foreach (string t in tables)
                Empty(t);
            DataTable list = Restore(zip);

            Assert.Equal(tables.Length, list.Rows.Count);
            foreach (DataRow row in list.Rows)
            {
                string t = (string)row["TNAME"];
                Assert.Equal("成功", row["STATUS"]);
                // TABRECNUM and BACKRECNUM must both equal the count before the backup, and so
                // must the table's count after the restore.
                Assert.Equal(before[t], row["TABRECNUM"]);
                Assert.Equal(before[t], row["BACKRECNUM"]);
                Assert.Equal(before[t], Count(t));
            }
            // Reads B901's invoice back to check that the date, the time with seconds and the
            // decimal amount were kept.
            DataBase db = DataBaseFactory.CreateDataBase();
            DBCommandWrapper select = db.GetSqlStringCommandWrapper("SELECT KPRQ, LRSJ, JE FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH");
            select.AddInParameter(db.ParameterToken + "ZHH", DbType.String, "B901");
            using (IDataReader r = db.ExecuteReader(select))
            {
                Assert.True(r.Read());
                Assert.Equal(new DateTime(2026, 4, 2), r.GetDateTime(0));
                Assert.Equal(new DateTime(2026, 4, 5, 10, 15, 30), r.GetDateTime(1));
                Assert.Equal(1234.56m, Convert.ToDecimal(r.GetValue(2)));
            }
        }

        [Fact]
        public void RestoreSkipsRowsAlreadyPresentAndCountsThem()
        {
            Seed("B901");
            string zip = Backup();
            // Counted after the backup, so the zip holds exactly these ZHXX and DKL rows.
            int accounts = Count("ZHXX");
            int invoices = Count("DKL", "ZHH", "B901");
            // Every table but ZHXX and DKL is emptied: their rows are already present when restored.
            foreach (string t in Tables())
                if (t != "ZHXX" && t != "DKL")
                    Empty(t);

            DataTable list = Restore(zip);

            // A row that is already present is skipped, not added twice, yet it still counts
            // toward ZHXX's BACKRECNUM.
            Assert.Equal(accounts, Count("ZHXX"));
            DataRow zhxx = list.Select("TNAME='ZHXX'")[0];
            Assert.Equal("成功", zhxx["STATUS"]);
            Assert.Equal(accounts, zhxx["BACKRECNUM"]);
            Assert.Equal(invoices, Count("DKL", "ZHH", "B901"));
        }

        /// <summary>
        /// Closing the window while the work runs stops the work as 取消 does; the window stays
        /// until the work thread has ended, and then closes.
        /// </summary>
        [Fact]
        public void ClosingWhileBackupOrRestoreRunsKeepsTheWindowUntilTheWorkHasStopped()
        {
            // Close is called while the work runs: the form must stay undisposed, and it is
            // disposed only once Run has seen the thread end.
            Seed("B901");
            string zip = Backup();
            FormBackupProgress backup = new FormBackupProgress();
            backup.labelPath.Text = Path.GetDirectoryName(zip);
            backup.labelFileName.Text = "wsrzdbbackup-closed.zip";
            FormRestoreProgress restore = new FormRestoreProgress();
            restore.labelFileName.Text = zip;
            foreach (Form form in new Form[] { backup, restore })
            {
                form.Show();
                // The work waits for this thread to show its first count, so it is still running.
                form.Close();
                Assert.False(form.IsDisposed);
                Run(form, form == backup ? "BackupThread" : "RestoreThread");
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>
        /// The copy of one table (InsertTable; backup from a server database, and restore): a row
        /// whose key is already in the target counts as copied; a row the target refuses for any
        /// other reason, or a target that is not open, fails the table.
        /// </summary>
        [Fact]
        public void TableCopyCountsRowsAlreadyThereAndFailsOnAnyOtherRefusal()
        {
            // The two database files are copied fresh from the template in a temp folder on each
            // open, replacing the files from the pass before.
            string dir = Path.Combine(Path.GetTempPath(), "prisavex-copy-test");
            Directory.CreateDirectory(dir);
            string template = Path.Combine(manager.ConfigDirectory, "PRISAVEX.mdb");
            // The program's OleDbConnection (the Jet stand-in is built into it).
            Type oleDbConnection = typeof(FormBackupProgress).Assembly.GetType("System.Data.OleDb.OleDbConnection");
            Func<string, DbConnection> open = delegate(string name)
            {
                File.Copy(template, Path.Combine(dir, name), true);
                DbConnection connection = (DbConnection)Activator.CreateInstance(oleDbConnection, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(dir, name));
                connection.Open();
                return connection;
            };
            Action<DbConnection, string> execute = delegate(DbConnection connection, string sql)
            {
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            };
            foreach (Form form in new Form[] { new FormBackupProgress(), new FormRestoreProgress() })
            {
                // The source's ZHZ_CY has no key: it holds the same row twice.
                DbConnection src = open("src.mdb"), des = open("des.mdb");
                execute(src, "DROP TABLE ZHZ_CY");
                execute(src, "CREATE TABLE ZHZ_CY (ZBH VARCHAR(50), ZH VARCHAR(50))");
                execute(src, "INSERT INTO ZHZ_CY VALUES ('G1', 'A')");
                execute(src, "INSERT INTO ZHZ_CY VALUES ('G1', 'A')");
                // The forms keep their connections in private fields, so the test sets them
                // directly and calls InsertTable without running the form.
                form.GetType().GetField("srcConn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, src);
                form.GetType().GetField("desConn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, des);
                Func<int> copy = () => (int)form.GetType().GetMethod("InsertTable", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { "ZHZ_CY" });

                // 2: the first row is inserted, and the second has the same key as a row now in
                // the target, which counts as copied.
                Assert.Equal(2, copy());
                // ZH is required in the target.
                execute(src, "INSERT INTO ZHZ_CY (ZBH) VALUES ('G2')");
                using (new Dialogs())
                {
                    // The row with no ZH is refused for another reason, so the table fails with
                    // -1; the error box it raises is closed by Dialogs.
                    Assert.Equal(-1, copy());
                    des.Close();
                    // A closed target also fails the table with -1.
                    Assert.Equal(-1, copy());
                }
                src.Close();
            }
        }

        [Fact]
        public void RestoreFromAFileThatIsNoBackupStartsNothingAndCloses()
        {
            // Plain text under a .zip name, so unzipping it fails.
            string file = Path.Combine(Path.GetTempPath(), "prisavex-no-backup.zip");
            File.WriteAllText(file, "no backup");
            FormRestoreProgress form = new FormRestoreProgress();
            form.labelFileName.Text = file;
            // Not modal, so that only the unzip error is answered and the form must close itself.
            using (new Dialogs())
                form.Show();
            // The form closed itself after the unzip error, and since RestoreThread is still null,
            // no work was started.
            Assert.True(form.IsDisposed);
            Assert.Null(form.RestoreThread);
        }
    }
}
