/*
 * Drives the operator-management screens as a user would. Each test seeds rows with direct SQL,
 * arms a timer-based answerer for any dialog before clicking the button that opens it, then checks
 * both the form's bound data set and the database. The database is reset only once per process, so
 * rows stay between tests; each test therefore uses its own BH values.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.UserManager;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 012: operator management as a user drives it (dialogs answered when they open).
    /// </summary>
    public class UserManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, but TestLayout copies the template database
        /// only on the first call, so every test after that sees the rows the earlier ones left.
        /// </summary>
        private readonly Manager.Manager manager = TestLayout.Manager();

        /// <summary>
        /// Reads a designer field by name, public or not; if no field has that name, GetField
        /// returns null and the call throws.
        /// </summary>
        private static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
        }

        /// <summary>Runs act on the first visible form of type T once it is open (a modal dialog).</summary>
        private static void WhenOpen<T>(Action<T> act) where T : Form
        {
            // This is a WinForms timer, so it ticks only while a message loop runs. Arm it before
            // the click: if the click opens a modal dialog, PerformClick does not return until the
            // dialog closes, and the tick comes from that dialog's own loop.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is T && form.Visible)
                    {
                        // The timer is stopped before act runs. act may click into a further modal
                        // dialog, as the FormYHGL step does, and a live timer would then find this
                        // form still visible and run act on it again.
                        timer.Stop();
                        timer.Dispose();
                        act((T)form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next message box (Mono's MessageBoxForm) with result.</summary>
        private static void AnswerMessageBox(DialogResult result)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // The message box type is matched by its name string. Setting DialogResult on
                    // a modal form closes it with that result.
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        timer.Stop();
                        timer.Dispose();
                        form.DialogResult = result;
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// The parameter is appended to sql, so sql must end just before the value, as in "SELECT
        /// COUNT(*) FROM CZY WHERE BH=". The token plus "BH" becomes both the placeholder and the
        /// parameter name.
        /// </summary>
        private static object Scalar(string sql, string bh)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql + db.ParameterToken + "BH");
            command.AddInParameter(db.ParameterToken + "BH", DbType.String, bh);
            return db.ExecuteScalar(command);
        }

        private static void Execute(string sql)
        {
            DataBase db = DataBaseFactory.CreateDataBase();
            db.ExecuteNonQuery(db.GetSqlStringCommandWrapper(sql));
        }

        private static Form Host(Control control)
        {
            Form form = new Form();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // Lets the messages queued by Show be handled, so the control's load work is done
            // before the test reads its state.
            Application.DoEvents();
            return form;
        }

        private static DataRow FindRow(DataTable table, string bh)
        {
            // Deleted rows are skipped because reading a field of a deleted DataRow throws. A null
            // result means no live row holds that BH.
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted && row["BH"].ToString() == bh)
                    return row;
            return null;
        }

        /// <summary>
        /// Runs act on FormMultiUserManager shown as the multi-user edition (VersionType 2) shows it,
        /// then closes it and puts the settings back.
        /// </summary>
        private void WithMultiUserManager(Action<FormMultiUserManager> act)
        {
            string config = Path.Combine(manager.ConfigDirectory, "VersionSetting.xml");
            string saved = File.ReadAllText(config);
            // The edition is switched before the form is constructed. If the file does not hold
            // exactly <VersionType>0</VersionType>, it is written back unchanged.
            File.WriteAllText(config, saved.Replace("<VersionType>0</VersionType>", "<VersionType>2</VersionType>"));
            FormMultiUserManager form = new FormMultiUserManager();
            try
            {
                form.Show();
                Application.DoEvents();
                act(form);
            }
            finally
            {
                form.Close();
                // The setting is restored even when act throws, so later tests see the original
                // edition.
                File.WriteAllText(config, saved);
            }
        }

        [Fact]
        public void MultiUserListShowsAnAddedOperatorWithBothRolesAndHidesTheAdministrator()
        {
            WithMultiUserManager(form =>
            {
                // Armed before buttonAdd, because that click blocks while FormDetail is open.
                WhenOpen<FormDetail>(detail =>
                {
                    Get<TextBox>(detail, "textBoxBH").Text = "M01";
                    Get<TextBox>(detail, "textBoxXM").Text = "多机甲";
                    Get<CheckBox>(detail, "checkBoxSMLR").Checked = true;
                    Get<CheckBox>(detail, "checkBoxSQHZ").Checked = true;
                    Click(detail, "buttonOK");
                });
                Click(form, "buttonAdd");

                DataTable list = Get<DataSet10>(form, "dataSet10").Tables["userManager1"];
                // Both checked roles show in QX as one string joined with "、". The administrator
                // row "manager" is not listed at all.
                Assert.Equal("扫描录入、收取回执", FindRow(list, "M01")["QX"]);
                Assert.Null(FindRow(list, "manager"));
            });
        }

        /// <summary>
        /// A delete that the database refuses is shown and rolled back: the operator keeps its
        /// roles, and the next delete, once allowed, goes through on the same connection.
        /// </summary>
        [Fact]
        public void MultiUserDeleteThatTheDatabaseRefusesIsShownAndRolledBack()
        {
            Execute("INSERT INTO CZY(BH, XM, MM, YHLX) VALUES('D02', '拒删', '', '1')");
            Execute("INSERT INTO CZY_JS(BH, JS) VALUES('D02', '1')");
            WithMultiUserManager(form =>
            {
                DataSet10 list = Get<DataSet10>(form, "dataSet10");
                Func<int> delete = delegate
                {
                    // buttonDelete acts on the binding manager's current row, so the position is
                    // moved to D02 first.
                    form.BindingContext[list, "userManager1"].Position = list.Tables["userManager1"].Rows.IndexOf(FindRow(list.Tables["userManager1"], "D02"));
                    using (Dialogs dialogs = new Dialogs(Dialogs.Answer(DialogResult.Yes)))
                    {
                        Click(form, "buttonDelete");
                        // Counts the texts the Dialogs helper recorded during the click.
                        return dialogs.Texts.Count;
                    }
                };

                // Only this trigger makes the database refuse to delete CZY rows; it is dropped
                // once the first attempt has been checked.
                Execute("CREATE TRIGGER CZY_KEEP BEFORE DELETE ON CZY BEGIN SELECT RAISE(ABORT, 'in use'); END");
                // Two texts are expected: the confirmation answered Yes and the refusal that is
                // shown.
                Assert.Equal(2, delete());
                // D02's single CZY_JS row is still there, so the role delete made before the
                // refused CZY delete was rolled back.
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CZY_JS WHERE BH=", "D02")));
                Execute("DROP TRIGGER CZY_KEEP");
                // Once allowed, only the confirmation appears and the operator row is removed.
                Assert.Equal(1, delete());
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CZY WHERE BH=", "D02")));
            });
        }

        [Fact]
        public void AccountsOfAGroupChosenInFormYHGLAreGrantedToTheOperator()
        {
            Execute("INSERT INTO ZHZ(ZBH, ZM) VALUES('G300', '授权组')");
            // Both accounts belong to group G300, so choosing the group must grant two accounts.
            Execute("INSERT INTO ZHXX(ZH, NSRSBH, NSRMC) VALUES('Y300A', '310000000300001', '甲'), ('Y300B', '310000000300002', '乙')");
            Execute("INSERT INTO ZHZ_CY(ZBH, ZH) VALUES('G300', 'Y300A'), ('G300', 'Y300B')");
            UserControlCZYGL control = new UserControlCZYGL();
            Form host = Host(control);
            try
            {
                WhenOpen<FormXXZL>(detail =>
                {
                    Get<TextBox>(detail, "textBoxBH").Text = "P01";
                    Get<TextBox>(detail, "textBoxXM").Text = "代理甲";
                    Get<CheckBox>(detail, "checkBoxFS").Checked = true;
                    // This is armed inside the outer act and before buttonAddZH, because that
                    // click blocks while FormYHGL is open. The outer timer is already stopped, so
                    // it does not fire again.
                    WhenOpen<FormYHGL>(yhgl =>
                    {
                        // Every item whose Text is "G300" is selected and every other item is
                        // deselected.
                        foreach (ListViewItem item in Get<ListView>(yhgl, "listViewZHZ").Items)
                            item.Selected = item.Text == "G300";
                        Click(yhgl, "buttonAddZ");
                    });
                    Click(detail, "buttonAddZH");
                    Click(detail, "buttonOK");
                });
                Click(control, "buttonAdd");

                Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CZY_SQ WHERE BH=", "P01")));
                DataRow listed = FindRow(Get<DataSet20>(control, "dataSet20").CZYGL, "P01");
                // HS matches the two grants written to CZY_SQ, and QX lists only the FS role that
                // was checked.
                Assert.Equal(2, listed["HS"]);
                Assert.Equal("发送", listed["QX"]);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void DeletingAnOperatorRemovesItsRolesAndGrantsAndTheAdministratorStaysHidden()
        {
            Execute("INSERT INTO CZY(BH, XM, MM, YHLX) VALUES('D01', '待删', '', '1')");
            // Roles 1 and 3 are expected to show in QX as the same joined text as the two
            // checkboxes in the multi-user test.
            Execute("INSERT INTO CZY_JS(BH, JS) VALUES('D01', '1'), ('D01', '3')");
            // The grant row names account Y400A, which has no ZHXX row. The delete must still
            // remove it.
            Execute("INSERT INTO CZY_SQ(BH, ZH) VALUES('D01', 'Y400A')");
            UserControlCZYGL control = new UserControlCZYGL();
            Form host = Host(control);
            try
            {
                DataSet20 list = Get<DataSet20>(control, "dataSet20");
                Assert.Null(FindRow(list.CZYGL, "manager"));
                DataRow row = FindRow(list.CZYGL, "D01");
                Assert.Equal("扫描录入、收取回执", row["QX"]);
                control.BindingContext[list, "CZYGL"].Position = list.CZYGL.Rows.IndexOf(row);

                // Armed before the click so the confirmation box is answered Yes while
                // buttonDelete is blocked on it.
                AnswerMessageBox(DialogResult.Yes);
                Click(control, "buttonDelete");

                // All three tables lose their D01 rows, and the row leaves the bound list as well.
                Assert.Null(FindRow(list.CZYGL, "D01"));
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CZY WHERE BH=", "D01")));
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CZY_JS WHERE BH=", "D01")));
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM CZY_SQ WHERE BH=", "D01")));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void AdministratorPasswordChangesOnlyWithTheRightOldPassword()
        {
            Execute("UPDATE CZY SET MM='old' WHERE BH='manager'");
            FormGGDLMM wrong = new FormGGDLMM();
            wrong.Show();
            Get<TextBox>(wrong, "textBoxYMM").Text = "bad";
            Get<TextBox>(wrong, "textBoxXMM").Text = "new";
            Get<TextBox>(wrong, "textBoxQRMM").Text = "new";
            // The wrong old password leads to a message box, answered OK. MM must still be "old"
            // afterwards.
            AnswerMessageBox(DialogResult.OK);
            Click(wrong, "buttonOK");
            wrong.Close();
            Assert.Equal("old", Scalar("SELECT MM FROM CZY WHERE BH=", "manager"));

            FormGGDLMM right = new FormGGDLMM();
            right.Show();
            Get<TextBox>(right, "textBoxYMM").Text = "old";
            Get<TextBox>(right, "textBoxXMM").Text = "new";
            Get<TextBox>(right, "textBoxQRMM").Text = "new";
            // No message box is armed here, and the change with the right old password is checked
            // in the database.
            Click(right, "buttonOK");
            right.Close();
            Assert.Equal("new", Scalar("SELECT MM FROM CZY WHERE BH=", "manager"));
        }
    }
}
