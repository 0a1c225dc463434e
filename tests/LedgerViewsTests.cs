/*
 * xUnit tests that drive the ledger views and forms on accounts built by LedgerData. Each test
 * uses its own account number, so the ledgers of different tests do not overlap. Views are shown
 * in a window through Dialogs.Host. Modal dialogs are answered in the order they open by the
 * Dialogs queue, and its Texts hold what they said. Results are checked in the grids and again in
 * the database, through InvoiceData loads or direct SQL on DKL. Some tests change manager state
 * (tax parameters, version type, a validity flag); the last test releases the manager in a finally
 * block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.Data.Net;
using Prisavex.Ralnevio.Manager.HY;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 003's invoice ledger (发票台帐) on an account with invoices of every status.
    /// </summary>
    public class LedgerViewsTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets the manager that
        /// TestLayout.Manager returns at that time.
        /// </summary>
        private readonly Manager.Manager manager = TestLayout.Manager();

        /// <summary>
        /// ProcessDialogKey is protected on Control, so reflection is used to feed navigation keys
        /// to a grid the way a key press would. It returns true when the key was handled.
        /// </summary>
        private static readonly System.Reflection.MethodInfo processDialogKey = typeof(Control).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        /// <summary>
        /// Deleted rows are skipped because reading their fields throws. Sorting makes the
        /// comparison independent of query order, and the cast to string[] requires FPHM values to
        /// be strings.
        /// </summary>
        private static string[] FPHMs(DataTable table)
        {
            ArrayList list = new ArrayList();
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted)
                    list.Add(row["FPHM"]);
            list.Sort();
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Reads DKL directly instead of a view's table, so it shows whether a deletion reached the
        /// database. The count is parsed from its string form, so any numeric type returned by the
        /// scalar works.
        /// </summary>
        private static bool InDatabase(string zhh, string fphm)
        {
            Manager.DataBase db = Manager.DataBaseFactory.CreateDataBase();
            Manager.DBCommandWrapper command = db.GetSqlStringCommandWrapper("SELECT COUNT(*) FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH AND FPHM=" + db.ParameterToken + "FPHM");
            command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, zhh);
            command.AddInParameter(db.ParameterToken + "FPHM", DbType.String, fphm);
            return int.Parse(db.ExecuteScalar(command).ToString()) > 0;
        }

        [Fact]
        public void EachTabOfTheLedgerShowsTheRowsOfItsStatus()
        {
            // The expected tab counts follow EveryStatus: unsent 01 and 02; waiting 13, 21, 22 and
            // 61; failed 12 and 31; exception 41, 42 and 51.
            LedgerData data = LedgerData.EveryStatus(manager, "3200000001");
            using (UserControlHYFptz fptz = new UserControlHYFptz())
            using (Form form = Dialogs.Host(fptz))
            {
                fptz.RefreshData();
                Assert.Equal(2, Dialogs.Find<TZDataGridBase>(fptz.GetCurrentControl()).Count);
                fptz.ShiftPage2WSHZ();
                Assert.Equal(4, Dialogs.Find<TZDataGridBase>(fptz.GetCurrentControl()).Count);
                fptz.ShiftPage2RZWTG();
                Assert.Equal(2, Dialogs.Find<TZDataGridBase>(fptz.GetCurrentControl()).Count);
                fptz.ShifPage2CLYC();
                Assert.Equal(3, Dialogs.Find<TZDataGridBase>(fptz.GetCurrentControl()).Count);
            }

            InvoiceData invoiceData = new InvoiceData();
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(new Manager.DataTableDKL());
            // The same data set is reused for every load, so each assertion relies on a load
            // leaving only its own rows in DKL.
            invoiceData.LoadWSHZData(data.Account.Dzbszhh, dataSet);
            Assert.Equal(new string[] { "00000013", "00000021", "00000022", "00000061" }, FPHMs(dataSet.Tables["DKL"]));
            invoiceData.LoadRZWTGFPData(data.Account.Dzbszhh, dataSet);
            Assert.Equal(new string[] { "00000012", "00000031" }, FPHMs(dataSet.Tables["DKL"]));
            // Only invoice 31 has failed twice; 12 failed once.
            invoiceData.LoadRZLCWTGData(data.Account.Dzbszhh, dataSet);
            Assert.Equal(new string[] { "00000031" }, FPHMs(dataSet.Tables["DKL"]));
            // The -4 and -7 results and the exception receipt land here, while 43 from the same
            // batch passed.
            invoiceData.LoadCLYCData(data.Account.Dzbszhh, dataSet);
            Assert.Equal(new string[] { "00000041", "00000042", "00000051" }, FPHMs(dataSet.Tables["DKL"]));
            // 认证通过 by send date: batch A was sent 40 days ago, batch D an hour ago.
            invoiceData.LoadRZTGFPData(data.Account.Dzbszhh, dataSet, data.Now.AddDays(-10), data.Now);
            Assert.Equal(new string[] { "00000043" }, FPHMs(dataSet.Tables["DKL"]));
            invoiceData.LoadRZTGFPData(data.Account.Dzbszhh, dataSet, data.Now.AddDays(-41), data.Now);
            Assert.Equal(new string[] { "00000011", "00000043" }, FPHMs(dataSet.Tables["DKL"]));
        }

        /// <summary>
        /// Deleting a waiting invoice is refused within 31 days of sending and allowed after that.
        /// </summary>
        [Fact]
        public void InvoiceWithoutReceiptIsDeletedOnly31DaysAfterSending()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000002");
            using (UserControlTZWSHZ wshz = new UserControlTZWSHZ())
            using (Form form = Dialogs.Host(wshz))
            {
                wshz.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(wshz);
                // Row 0 is batch A's invoice 13, sent 40 days ago; row 1 is batch B's 21, sent 2 hours ago.
                grid.Position = 1;
                // The refusal is a message box answered with OK; its text names the 31-day limit.
                using (Dialogs dialogs = new Dialogs(Dialogs.Answer(DialogResult.OK)))
                {
                    wshz.DeleteFP();
                    Assert.Contains("31天以内", dialogs.Texts[0]);
                }
                Assert.True(InDatabase(data.Account.Dzbszhh, "00000021"));
                grid.Position = 0;
                // For the 40-day-old invoice, Yes answers the confirmation and the row goes, so
                // the grid drops from 4 rows to 3.
                using (Dialogs dialogs = new Dialogs(Dialogs.Answer(DialogResult.Yes)))
                    wshz.DeleteFP();
                Assert.False(InDatabase(data.Account.Dzbszhh, "00000013"));
                Assert.Equal(3, grid.Count);
            }
        }

        [Fact]
        public void TwiceFailedInvoiceOfThisMonthIsDeletedOnlyAfterItsDataIsTypedAgain()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000003");
            // The account's TSXG flag is set before the view loads.
            data.Account.TSXG = true;
            using (UserControlTZRZWTG rzwtg = new UserControlTZRZWTG())
            using (Form form = Dialogs.Host(rzwtg))
            {
                // Loading this view opens a message box, which is answered with OK.
                using (new Dialogs(Dialogs.Answer(DialogResult.OK)))
                    rzwtg.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(rzwtg);
                grid.Position = 1;
                // The row under the cursor is read from the binding's current row, so the test
                // checks it has the right invoice before deleting.
                Assert.Equal("00000031", ((DataRowView)grid.BindingContext[grid.DataSource, grid.DataMember].Current)["FPHM"]);

                // The confirmation is cancelled: the invoice stays.
                using (new Dialogs(Dialogs.Answer(DialogResult.Yes), Dialogs.Answer(DialogResult.Cancel)))
                    rzwtg.DeleteFP();
                Assert.True(InDatabase(data.Account.Dzbszhh, "00000031"));

                // A wrong invoice number is refused; the right data deletes it.
                Action<Form> confirm = delegate(Form confirmForm)
                {
                    Dialogs.Named(confirmForm, "textBoxFPDM").Text = LedgerData.FPDM;
                    Dialogs.Named(confirmForm, "textBoxFPHM").Text = "00000031";
                    Dialogs.Named(confirmForm, "textBoxGFSBH").Text = data.Account.Nsrsbm;
                    Dialogs.Named(confirmForm, "textBoxXFSBH").Text = "310115000000777";
                    Dialogs.Named(confirmForm, "textBoxJE").Text = "1031";
                    Dialogs.Named(confirmForm, "textBoxSE").Text = "110";
                    Dialogs.Named(confirmForm, "textBoxKPRQ").Text = data.Now.AddHours(-3).Date.AddDays(-3).ToString("yyyy-MM-dd");
                    ((Button)Dialogs.Named(confirmForm, "buttonDelete")).PerformClick();
                };
                // Yes to the first question, the data form filled and submitted, then Yes to the
                // message that follows.
                using (new Dialogs(Dialogs.Answer(DialogResult.Yes), confirm, Dialogs.Answer(DialogResult.Yes)))
                    rzwtg.DeleteFP();
                Assert.False(InDatabase(data.Account.Dzbszhh, "00000031"));
            }
        }

        [Fact]
        public void FailedInvoiceNamedByItsIndexIsTheOneOpenedForEditing()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000009");
            using (UserControlHYFptz fptz = new UserControlHYFptz())
            using (Form form = Dialogs.Host(fptz))
            {
                fptz.ShiftPage2RZWTG();
                // Invoice 31 is the second row and has failed twice: it may only be looked at.
                using (Dialogs dialogs = new Dialogs(Dialogs.Answer(DialogResult.No)))
                {
                    // The invoice is named by its SY value, which Scan sets to "SY" plus the
                    // number. The refusal message is answered with No.
                    fptz.EditRZWTGFP("SY00000031");
                    Assert.Contains("两次认证未通过发票不能再次修改", dialogs.Texts[0]);
                }
            }
        }

        [Fact]
        public void ProcessingStatusFollowsReceiptTypeAndTimeSinceSending()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000004");
            using (Prisavex.Ralnevio.App.HY.UserControlTZCLZT clzt = new Prisavex.Ralnevio.App.HY.UserControlTZCLZT())
            using (Form form = Dialogs.Host(clzt))
            {
                clzt.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(clzt);
                // Maps each batch to its status text. A later row with the same batch would
                // overwrite an earlier one.
                DataTable table = ((DataSet)grid.DataSource).Tables["CLZT"];
                Hashtable status = new Hashtable();
                foreach (DataRow row in table.Rows)
                    status[row["FSPC"]] = row["CLZT"];
                // F was sent a minute ago, E has an exception receipt, and B has waited two hours
                // with no receipt.
                Assert.Equal("已发送到网站", status["F"]);
                Assert.Equal("已收到处理异常", status["E"]);
                Assert.Equal("税务机关处理中，请耐心等待…", status["B"]);
            }
        }

        [Fact]
        public void LedgerQuerySelectsWhatTheQueryDialogAsks()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000005");
            InvoiceData invoiceData = new InvoiceData();
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(new Manager.DataTableDKL());
            using (FormTzcx formTzcx = new FormTzcx())
            {
                ((ComboBox)Dialogs.Named(formTzcx, "comboBoxRZZT")).SelectedIndex = 4;
                invoiceData.LoadTZCXResult(formTzcx.SQLSELECT, dataSet);
                Assert.Equal(new string[] { "00000012", "00000031" }, FPHMs(dataSet.Tables["DKL"]));

                Dialogs.Named(formTzcx, "textBoxFPHM").Text = "00000031";
                invoiceData.LoadTZCXResult(formTzcx.SQLSELECT, dataSet);
                Assert.Equal(new string[] { "00000031" }, FPHMs(dataSet.Tables["DKL"]));

                ((ComboBox)Dialogs.Named(formTzcx, "comboBoxRZZT")).SelectedIndex = 0;
                // Index 0 with an entry period from 50 to 30 days ago returns all of batch A,
                // which was entered 45 days ago, whatever each invoice's status. The unsent
                // invoices, entered yesterday, fall outside the period.
                Dialogs.Named(formTzcx, "textBoxFPHM").Text = "";
                ((CheckBox)Dialogs.Named(formTzcx, "checkBoxLRSJ")).Checked = true;
                ((DateTimePicker)Dialogs.Named(formTzcx, "dateTimePickerLRSJFrom")).Value = data.Now.AddDays(-50);
                ((DateTimePicker)Dialogs.Named(formTzcx, "dateTimePickerLRSJTo")).Value = data.Now.AddDays(-30);
                invoiceData.LoadTZCXResult(formTzcx.SQLSELECT, dataSet);
                Assert.Equal(new string[] { "00000011", "00000012", "00000013" }, FPHMs(dataSet.Tables["DKL"]));
            }
        }

        [Fact]
        public void EditedInvoiceIsSavedAndShownInItsTab()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000006");
            using (UserControlFptz fptz = new UserControlFptz())
            using (Form form = Dialogs.Host(fptz))
            {
                fptz.ShiftPage2WFS();
                fptz.RefreshData();
                // The edit form is answered by setting the amount on its input control and calling
                // its private OK handler through reflection, as a click on OK would.
                Action<Form> edit = delegate(Form formFpxg)
                {
                    ((FormFpxg)formFpxg).userControlSglr1.JE = 2345m;
                    formFpxg.GetType().GetMethod("buttonOk_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(formFpxg, new object[] { null, EventArgs.Empty });
                };
                using (new Dialogs(edit))
                    fptz.Mend_Invoice();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(fptz.GetCurrentControl());
                DataRowView current = (DataRowView)grid.BindingContext[grid.DataSource, grid.DataMember].Current;
                Assert.Equal(2345m, current["JE"]);
            }
            InvoiceData invoiceData = new InvoiceData();
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(new Manager.DataTableDKL());
            // Reads the invoice back from the database to confirm the new amount was saved, not
            // only shown.
            invoiceData.LoadTZCXResult(new TZCXSqlSelect { ZHH = data.Account.Dzbszhh, FPHM = "00000001" }, dataSet);
            Assert.Equal(2345m, dataSet.Tables["DKL"].Rows[0]["JE"]);
        }

        [Fact]
        public void ClearPicturesShowsTheirSizeAndDeletesThoseOfCertifiedInvoices()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000007");
            Manager.DataBase db = Manager.DataBaseFactory.CreateDataBase();
            // Invoice 43 has passed and 00000001 is unsent. Each gets a 1,500,000-byte picture
            // file recorded in its row.
            foreach (string fphm in new string[] { "00000043", "00000001" })
            {
                Manager.DBCommandWrapper command = db.GetSqlStringCommandWrapper("UPDATE DKL SET TPWJM=" + db.ParameterToken + "TPWJM WHERE ZHH=" + db.ParameterToken + "ZHH AND FPHM=" + db.ParameterToken + "FPHM");
                command.AddInParameter(db.ParameterToken + "TPWJM", DbType.String, fphm + ".jpg");
                command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, data.Account.Dzbszhh);
                command.AddInParameter(db.ParameterToken + "FPHM", DbType.String, fphm);
                db.ExecuteNonQuery(command);
                File.WriteAllBytes(Path.Combine(data.Account.PictureDirectory, fphm + ".jpg"), new byte[1500000]);
            }
            string certifiedSize = null, totalSize = null;
            using (FormClearPic formClearPic = new FormClearPic())
            {
                // The labels are read before OK is clicked, since the click closes the form. The
                // form itself is the first modal dialog seen, so the count message is Texts[1].
                Action<Form> chooseCertified = delegate(Form form)
                {
                    certifiedSize = Dialogs.Named(form, "labelRZXFCapacity").Text;
                    totalSize = Dialogs.Named(form, "labelTotalCapacity").Text;
                    ((RadioButton)Dialogs.Named(form, "radioButtoRZXF")).Checked = true;
                    ((Button)Dialogs.Named(form, "buttonOK")).PerformClick();
                };
                using (Dialogs dialogs = new Dialogs(chooseCertified, Dialogs.Answer(DialogResult.OK)))
                {
                    formClearPic.ShowDialog();
                    Assert.Equal("1个图片文件被删除！", dialogs.Texts[1]);
                }
            }
            // 1,500,000 bytes shows as 1.50 and two files as 3.00; only the certified invoice's
            // picture is deleted.
            Assert.Equal("( 1.50 M )", certifiedSize);
            Assert.Equal("( 3.00 M )", totalSize);
            Assert.False(File.Exists(Path.Combine(data.Account.PictureDirectory, "00000043.jpg")));
            Assert.True(File.Exists(Path.Combine(data.Account.PictureDirectory, "00000001.jpg")));
        }

        [Fact]
        public void ResendListsTheBatchesWaitingLongerThanTheIntervalAndLoadsTheChosenOne()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000008");
            FJCSCXXY fjcs = new FJCSCXXY();
            // Sets the resend interval for the account's tax authority. Batches sent two hours ago
            // are listed, while those sent an hour or less ago are not.
            fjcs.CFJG = "1.5";
            manager.FJCSHashtable[data.Account.SWJGDM] = fjcs;
            using (FormDRZSJCF formDRZSJCF = new FormDRZSJCF())
            {
                ArrayList batches = new ArrayList();
                Action<Form> look = delegate(Form form)
                {
                    ComboBox comboBox = (ComboBox)Dialogs.Named(form, "comboBoxFSPC");
                    foreach (object item in comboBox.Items)
                        batches.Add(item);
                    // Choosing batch B fills in its send file, which is the account number plus
                    // "B". OK then loads B's two invoices into the account's data set to send.
                    comboBox.SelectedItem = "B";
                    Assert.Equal(data.Account.Dzbszhh + "B", Dialogs.Named(form, "textBoxRZXH").Text);
                    form.DialogResult = DialogResult.OK;
                };
                using (new Dialogs(look))
                    Assert.Equal(DialogResult.OK, formDRZSJCF.ShowDialog());
                Assert.Equal(new object[] { "C1", "B" }, batches.ToArray());
                Assert.Equal("B", formDRZSJCF.FSPC);
                Assert.Equal(new string[] { "00000021", "00000022" }, FPHMs(data.Account.DataSetToSend.DataTableDKL));
            }
        }

        [Fact]
        public void ClickedRowBecomesCurrentForTheStatusBarAndTheActions()
        {
            LedgerData.EveryStatus(manager, "3200000010");
            using (UserControlTZWSHZ wshz = new UserControlTZWSHZ())
            using (Form form = Dialogs.Host(wshz))
            {
                wshz.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(wshz);
                // What a click on (or the arrow keys to) the third row does.
                grid.CurrentCell = new DataGridCell(2, 1);
                Assert.Equal("当前行：第3行", Dialogs.Find<StatusBar>(wshz).Panels[0].Text);
                Assert.Equal(2, grid.BindingContext[grid.DataSource, grid.DataMember].Position);
            }
        }

        [Fact]
        public void EmptyReadOnlyGridsTakeAndLoseFocus()
        {
            // 清单打印 lists the current account; neither grid may throw (which ended the program).
            new LedgerData(manager, "3200000011");
            using (UserManager.FormYHGL picker = new UserManager.FormYHGL(null))
            using (FormDyqd list = new FormDyqd())
                foreach (Form form in new Form[] { picker, list })
                {
                    form.Show();
                    Application.DoEvents();
                    Dialogs.Find<DataGrid>(form).Focus();
                    Dialogs.Find<Button>(form).Focus();
                }
        }

        [Fact]
        public void MoveKeysInAnEmptyGridAreIgnoredAndTabMovesOn()
        {
            LedgerData data = new LedgerData(manager, "3200000014");
            using (UserControlTZWSHZ wshz = new UserControlTZWSHZ())
            using (Form form = Dialogs.Host(wshz))
            {
                // The extra button gives Tab a control to move to after the grid; after the last
                // key, Tab, focus must be on it.
                Button next = new Button();
                form.Controls.Add(next);
                wshz.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(wshz);
                // Each of these ended the program while the grid had no rows.
                foreach (Keys key in new Keys[] { Keys.Right, Keys.Left, Keys.Up, Keys.Down, Keys.Home, Keys.End, Keys.PageUp, Keys.PageDown, Keys.Shift | Keys.Tab, Keys.Tab })
                {
                    grid.Focus();
                    // Each key, applied to the empty grid, must be reported as handled.
                    Assert.True((bool)processDialogKey.Invoke(grid, new object[] { key }));
                }
                Assert.Same(next, form.ActiveControl);
                data.Scan(data.Now, "00000001", "00000002");
                data.Send("A", "3200000014A", data.Now, "00000001", "00000002");
                // Clearing the flag makes the refresh load the two new waiting invoices, so Down
                // can move the position from 0 to 1.
                manager.TZWSHZDataValid = false;
                wshz.RefreshData();
                processDialogKey.Invoke(grid, new object[] { Keys.Down });
                Assert.Equal(1, grid.BindingContext[grid.DataSource, grid.DataMember].Position);
            }
        }

        [Fact]
        public void LedgerGridsShowOnlyTheColumnsOfTheirTableStyle()
        {
            LedgerData.EveryStatus(manager, "3200000012");
            using (UserControlHYFptz fptz = new UserControlHYFptz())
            using (Form form = Dialogs.Host(fptz))
            {
                // Any message box opened by the tab switch is closed with Cancel.
                using (new Dialogs())
                    fptz.ShiftPage2RZWTG();
                // Walks the whole control tree with a stack, checking the first table style of
                // every ledger grid it meets.
                Stack<Control> controls = new Stack<Control>(new Control[] { fptz });
                while (controls.Count > 0)
                {
                    Control control = controls.Pop();
                    foreach (Control child in control.Controls)
                        controls.Push(child);
                    // A column Mono's grid adds for a field is headed by the field's name.
                    if (control is TZDataGridBase)
                        foreach (DataGridColumnStyle column in ((DataGrid)control).TableStyles[0].GridColumnStyles)
                            Assert.NotEqual(column.MappingName, column.HeaderText);
                }
            }
        }

        [Fact]
        public void PrintedListKeepsThePassedCopyOfAnInvoiceAndLeavesOutTheRowDeletedByTheUser()
        {
            LedgerData data = new LedgerData(manager, "3200000015");
            data.Scan(data.Now.AddHours(-2), "00000001", "00000002", "00000003");
            data.Send("A", "3200000015A", data.Now.AddHours(-1), "00000001", "00000002", "00000003");
            // 00000001 and 00000002 carry the same cipher text; the first failed, the second passed.
            data.Result("00000001", "0", "01000000");
            data.Result("00000002", "1", null);
            data.Result("00000003", "1", null);
            Manager.DataBase db = Manager.DataBaseFactory.CreateDataBase();
            Manager.DBCommandWrapper other = db.GetSqlStringCommandWrapper("UPDATE DKL SET MW=" + db.ParameterToken + "MW WHERE FPHM=" + db.ParameterToken + "FPHM");
            other.AddInParameter(db.ParameterToken + "MW", DbType.String, LedgerData.MW.Replace('0', '9'));
            other.AddInParameter(db.ParameterToken + "FPHM", DbType.String, "00000003");
            db.ExecuteNonQuery(other);
            using (FormDyqd list = new FormDyqd())
            using (Dialogs dialogs = new Dialogs(Dialogs.Answer(DialogResult.Yes)))
            {
                list.Show();
                Application.DoEvents();
                DateTimePicker from = (DateTimePicker)Dialogs.Named(list, "dateTimePickerFSRQC"), to = (DateTimePicker)Dialogs.Named(list, "dateTimePickerFSRQZ");
                to.Value = DateTime.Now;
                from.Value = DateTime.Today;
                ((ComboBox)Dialogs.Named(list, "comboBoxRZJG")).SelectedIndex = 0;
                ((Button)Dialogs.Named(list, "buttonCx")).PerformClick();
                DataGrid grid = (DataGrid)Dialogs.Named(list, "dataGridQd");
                DataTable table = ((DataSet)grid.DataSource).Tables[grid.DataMember];
                Assert.Equal(new string[] { "00000002", "00000003" }, FPHMs(table));

                // The Delete key takes 00000003 out of the list once the user says yes.
                grid.CurrentRowIndex = table.Rows.IndexOf(table.Select("FPHM='00000003'")[0]);
                grid.Focus();
                processDialogKey.Invoke(grid, new object[] { Keys.Delete });
                Assert.Equal(new string[] { "00000002" }, FPHMs(table));

                // Preview and print put back the period of the query, whichever way the pickers moved since.
                from.Value = DateTime.Today.AddDays(-30);
                to.Value = DateTime.Today.AddDays(-20);
                ((Button)Dialogs.Named(list, "buttonpreview")).PerformClick();
                Assert.Equal(DateTime.Today, from.Value);
                Assert.Equal("合计:  1  份", Dialogs.Named(list, "labelHJZS").Text);
                ((Button)Dialogs.Named(list, "buttonPrint")).PerformClick();
                // Printing marks the account's send record with "Y" in FLD1.
                Assert.Equal("Y", SendReceiveTests.Query("SELECT FLD1 FROM RZSF", data.Account.Dzbszhh).Rows[0]["FLD1"]);
            }
        }

        [Fact]
        public void LedgerQueryFromEitherMainViewShowsAndPrintsItsRows()
        {
            LedgerData data = LedgerData.EveryStatus(manager, "3200000013");
            Group group = (Group)manager.Groups[0];
            try
            {
                MainFrame.UserControlPrisavex standard = new MainFrame.UserControlPrisavex();
                using (Form host = Dialogs.Host(standard))
                {
                    standard.LoadAccounts();
                    standard.SelectGroupNode(group, data.Account);
                    Query(standard, standard.TaiZhangChaXun, standard.GetPrintGrid);
                }
                // The version type is switched before the second main view is created.
                manager.VersionType = Manager.VersionType.HY_MAC_INVOICE;
                MainFrame.UserControlHyrz hy = new MainFrame.UserControlHyrz();
                using (Form host = Dialogs.Host(hy))
                {
                    hy.LoadAccounts();
                    hy.SelectGroupNode(group, data.Account);
                    Query(hy, hy.TaiZhangChaXun, hy.GetPrintGrid);
                }
            }
            finally
            {
                // The manager is released even when an assertion fails.
                TestLayout.ReleaseManager();
            }
        }

        /// <summary>
        /// The query dialog is accepted with its default choices. The 13 expected rows are all of
        /// EveryStatus's invoices: 2 unsent, 3 in batch A and 8 entered three hours ago.
        /// </summary>
        private static void Query(Control view, Action query, Func<ArrayList> printList)
        {
            using (new Dialogs(form => ((Button)Dialogs.Named(form, "buttonOK")).PerformClick()))
                query();
            TZDataGridBase grid = (TZDataGridBase)Dialogs.Named(view, "dataGridTZCX");
            Assert.Equal(13, grid.Count);
            // A last row with non-zero height shows that the grid laid out all its rows, not just
            // counted them.
            Assert.True(grid.GetCellBounds(12, 0).Height > 0);
            // The grid the print list returns must include this query grid.
            Assert.Contains(grid, printList().ToArray());
        }
    }
}
