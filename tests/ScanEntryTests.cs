/*
 * Tests scanning of invoice sheets and the scan-entry dialog built on it. Each test writes sheets,
 * each an image plus a text file of KEY=value lines, into a fresh temp folder; an environment
 * variable points the scanners at that folder. Scan gathers one FpInfo per page from the
 * AfterScanOnePage event, and Item hands out a clone of a stored setting so a test can change it
 * freely. The dialog tests script the user with Dialogs handlers, then check the entry control's
 * fields, the error marks and message texts, the saved picture and the rows the ledger controls
 * later show. Dispose clears the variable and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Prisavex.Ralnevio.App;
using Prisavex.Ralnevio.App.HY;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.ScannerBase;
using ScanSetting = Prisavex.Ralnevio.ScannerBase.ScanSetting;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Scan entry: part 011's scanners over the native stand-ins (stubs/Scanner), and 003's scan dialog.
    /// </summary>
    public class ScanEntryTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, named with a GUID in N format (32 hex digits, no
        /// dashes), so sheets from other tests never appear in its scans.
        /// </summary>
        private readonly string source = Path.Combine(Path.GetTempPath(), "scan-source-" + Guid.NewGuid().ToString("N"));

        public ScanEntryTests()
        {
            // This is called only for its setup; its return value is not used here.
            TestLayout.Manager();
            Directory.CreateDirectory(source);
            // The stand-in scanners take their sheets from here instead of ScanSource beside them.
            Environment.SetEnvironmentVariable("PRISAVEX_SCAN_SOURCE", source);
        }

        public void Dispose()
        {
            // The variable is process-wide, so it is cleared before the folder and its sheets are
            // deleted recursively.
            Environment.SetEnvironmentVariable("PRISAVEX_SCAN_SOURCE", null);
            Directory.Delete(source, true);
        }

        /// <summary>
        /// Lays a sheet in the stand-in scanner: the sample invoice image with the given fields as its text.
        /// </summary>
        private void AddSheet(string name, string fields)
        {
            // A sheet is a pair of files sharing one base name: the sample image as name.png and
            // the fields as name.txt. File.Copy does not overwrite, so reusing a name within one
            // test throws.
            File.Copy(Path.Combine(Application.StartupPath, "ScanSource", "invoice1.png"), Path.Combine(source, name + ".png"));
            File.WriteAllText(Path.Combine(source, name + ".txt"), fields);
        }

        private static List<FpInfo> Scan(ScanSettingItem item)
        {
            List<FpInfo> pages = new List<FpInfo>();
            Scanner scanner = new Scanner();
            scanner.SetScannerType(item);
            // The sender of each event is that page's FpInfo, so the list fills in event order,
            // which the feeder test checks.
            scanner.GetScanner().AfterScanOnePage += (sender, e) => pages.Add((FpInfo)sender);
            scanner.GetScanner().BatScanOcr(IntPtr.Zero);
            return pages;
        }

        private static ScanSettingItem Item(string id)
        {
            // GetInstance is called with the regular parameter type before the ID lookup. The
            // returned item is cloned so changes such as the feeder block below stay local to the
            // test.
            ScanSetting.GetInstance(ScannerParamType.常规.ToString());
            return (ScanSettingItem)ScanSetting.GetSettingItemByID(id).Clone();
        }

        [Fact]
        public void ScanGivesTheImageWithTheFieldsOfItsText()
        {
            AddSheet("a", "FPDM=3100262130\nFPHM=0045127\nKPRQ=261120\nJE=12500.00\nSE=1625.00\nGFSBH=310101123456789\n"
                + "XFSBH=320102987654321\nMW1=0324<6*+81-/9>>42017*3<+564\n");

            // The sheet is scanned with the first item of the local settings. Fields missing from
            // the text, such as MW2, come back empty, while given values come through unchanged,
            // including the leading zero of the number.
            List<FpInfo> pages = Scan(TestLayout.Manager().LocalSetting.Item[0]);

            FpInfo fp = Assert.Single(pages);
            Assert.True(File.Exists(fp.FileName));
            Assert.Equal("3100262130", fp.Fpdm);
            Assert.Equal("0045127", fp.Fphm);
            Assert.Equal("261120", fp.Kprq);
            Assert.Equal("12500.00", fp.Je);
            Assert.Equal("1625.00", fp.Se);
            Assert.Equal("310101123456789", fp.Gfnsrsbm);
            Assert.Equal("320102987654321", fp.Xfnsrsbm);
            Assert.Equal("0324<6*+81-/9>>42017*3<+564", fp.Mw1);
            Assert.Equal("", fp.Mw2);
            Assert.Null(fp.ErrorMessage);
        }

        [Fact]
        public void FlatbedWithoutPaperFailsWithTheScannersMessage()
        {
            // Setting 2 is scanned with no sheet in the folder. The exception's message must equal
            // the scanner's own text for code 2.
            ScannerException error = Assert.Throws<ScannerException>(() => Scan(Item("2")));
            Assert.Equal(SAScanner.GetScanErrorMessage(2), error.Message);
        }

        [Fact]
        public void FeederScansEverySheetAndStopsWhenEmpty()
        {
            AddSheet("a", "FPHM=00000001\n");
            AddSheet("b", "FPHM=00000002\n");
            ScanSettingItem epson = Item("4");
            // The cloned setting 4 gets a feeder block with rotation "0" and right "2100". Both
            // sheets must come back in the order a then b, and the scan ends once none is left.
            epson.ADFSetting = new ScanSettingItemADFSetting();
            epson.ADFSetting.Rotate = "0";
            epson.ADFSetting.Right = "2100";

            List<FpInfo> pages = Scan(epson);

            Assert.Equal(new string[] { "00000001", "00000002" }, pages.ConvertAll(p => p.Fphm).ToArray());
        }

        [Fact]
        public void WenTongEngineScansWithItsSettingsFileAndKeepsItPerScanner()
        {
            AddSheet("a", "FPHM=00000003\n");
            // A default Twain setting for the faint-writing parameter set is saved before scanning
            // with setting 0. Afterwards the Twain current setting carries its brightness while
            // the Epson one still reads 0, so settings are kept per scanner type.
            WTScanSetting faint = WTScanSetting.GetDefaultScan(WenTongScannerType.Twain, ScannerParamType.字迹较淡);
            WTScanSetting.Save(faint);

            FpInfo fp = Assert.Single(Scan(Item("0")));

            Assert.Equal("00000003", fp.Fphm);
            Assert.Equal(faint.ScanImageBright, WTScanSetting.GetCurrentScan(WenTongScannerType.Twain).ScanImageBright);
            Assert.Equal(0, WTScanSetting.GetCurrentScan(WenTongScannerType.Epson).ScanImageBright);
            Scanner.ScannerTernimate();
        }

        /// <summary>
        /// The fields of a sheet the checks pass for account (KPRQ five days ago), with changes.
        /// </summary>
        private static string Fields(LedgerData data, params string[] changes)
        {
            // The defaults pass the entry checks for the account: the buyer number is the
            // account's own, and the date is five days back, written as six yyMMdd digits.
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields["FPDM"] = "3100262130";
            fields["FPHM"] = "00451207";
            fields["KPRQ"] = DateTime.Today.AddDays(-5).ToString("yyMMdd");
            fields["JE"] = "12500.00";
            fields["SE"] = "1625.00";
            fields["GFSBH"] = data.Account.Nsrsbm;
            fields["XFSBH"] = "320102987654321";
            fields["MW1"] = "0324<6*+81-/9>>42017*3<+564";
            fields["MW2"] = "-/75+*<1093>>46*28-01+7/530";
            fields["MW3"] = "8>1<9+-*3/06274>>5<+198*03+";
            fields["MW4"] = "*5/0+-38<7>1962<4/+*08-71>6";
            // Each change is split at its first '=' and sets that key, so "FPHM=0045127" replaces
            // the eight-digit number with a seven-digit one and "FYJ=1" adds a new key.
            foreach (string change in changes)
                fields[change.Substring(0, change.IndexOf('='))] = change.Substring(change.IndexOf('=') + 1);
            string text = "";
            // Each field becomes one KEY=value line ending in a newline, the format AddSheet
            // writes to the .txt file.
            foreach (KeyValuePair<string, string> field in fields)
                text += field.Key + "=" + field.Value + "\n";
            return text;
        }

        /// <summary>
        /// The user's part in the scan dialog: scan, then OK; the dialog is cancelled when OK does
        /// not close it.
        /// </summary>
        private static Action<Form> ScanThenOk()
        {
            return delegate(Form form)
            {
                // When a check fails, OK leaves the dialog open, so Cancel is clicked to make
                // ShowDialog return instead of hanging the test.
                FormTssm formTssm = (FormTssm)form;
                formTssm.buttontsSm.PerformClick();
                formTssm.buttonTsYes.PerformClick();
                if (formTssm.DialogResult != DialogResult.OK)
                    formTssm.buttonTsCancel.PerformClick();
            };
        }

        [Fact]
        public void ScannedInvoiceIsSavedAndShownAsNotYetSent()
        {
            LedgerData data = new LedgerData(TestLayout.Manager(), "3200000601");
            AddSheet("a", Fields(data));
            FormTssm formTssm = new FormTssm();
            // ShowDialog returns OK only when the scanned fields pass and OK closes the dialog.
            // The asserts then read the parsed number, amount and date.
            using (new Dialogs(ScanThenOk()))
                Assert.Equal(DialogResult.OK, formTssm.ShowDialog());

            Assert.Equal("00451207", formTssm.userControlSglr1.FPHM);
            Assert.Equal(12500m, formTssm.userControlSglr1.JE);
            Assert.Equal(DateTime.Today.AddDays(-5), formTssm.userControlSglr1.KPRQ);
            Assert.NotNull(formTssm.pictureBox1.Image);
            // TPWJM holds only the picture's file name, which is resolved against the account's
            // picture directory.
            string picture = formTssm.userControlSglr1.DataRow["TPWJM"] as string;
            Assert.True(File.Exists(Path.Combine(data.Account.PictureDirectory, picture)));
            // Once this row is inserted, the not-yet-sent list must show it with status 00 and
            // with MW1 to MW4 joined in order into one MW value.
            InvoiceData.Instance.InsertSMLR(formTssm.userControlSglr1.DataRow);

            using (UserControlTZWFS wfs = new UserControlTZWFS())
            using (Dialogs.Host(wfs))
            {
                wfs.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(wfs);
                DataRowView row = (DataRowView)grid.BindingContext[grid.DataSource, grid.DataMember].Current;
                Assert.Equal(1, grid.BindingContext[grid.DataSource, grid.DataMember].Count);
                Assert.Equal("00451207", row["FPHM"]);
                Assert.Equal("00", row["RZZT"]);
                Assert.Equal(picture, row["TPWJM"]);
                Assert.Equal("0324<6*+81-/9>>42017*3<+564-/75+*<1093>>46*28-01+7/5308>1<9+-*3/06274>>5<+198*03+*5/0+-38<7>1962<4/+*08-71>6", row["MW"]);
            }
        }

        [Fact]
        public void ScannedInvoiceIsEditedButNotGivenTheNumberOfAnother()
        {
            LedgerData data = new LedgerData(TestLayout.Manager(), "3200000605");
            // The ledger already holds number 00000001 with the same code, so the later edit to
            // that number collides with it.
            data.Scan(data.Now, "00000001");
            AddSheet("a", Fields(data, "FPDM=" + LedgerData.FPDM));
            using (FormTssm formTssm = new FormTssm())
            {
                using (new Dialogs(ScanThenOk()))
                    formTssm.ShowDialog();
                InvoiceData.Instance.InsertSMLR(formTssm.userControlSglr1.DataRow);
            }

            Dialogs dialogs;
            using (UserControlFptz fptz = new UserControlFptz())
            using (Dialogs.Host(fptz))
            {
                fptz.RefreshData();
                TZDataGridBase grid = Dialogs.Find<TZDataGridBase>(fptz.GetCurrentControl());
                CurrencyManager rows = (CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember];
                // The scanned invoice's row, then 修改: another invoice's number is refused, a new amount saved.
                grid.Position = ((DataRowView)rows.Current)["FPHM"] as string == "00451207" ? 0 : 1;
                Action<Form> edit = delegate(Form form)
                {
                    FormFpxg formFpxg = (FormFpxg)form;
                    // The private OK handler is invoked twice. First with the taken number, which
                    // must be refused with a message, then with the original number and a new
                    // amount, which must be saved.
                    MethodInfo ok = typeof(FormFpxg).GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                    formFpxg.userControlSglr1.FPHM = "00000001";
                    ok.Invoke(formFpxg, new object[] { null, EventArgs.Empty });
                    formFpxg.userControlSglr1.FPHM = "00451207";
                    formFpxg.userControlSglr1.JE = 2345m;
                    ok.Invoke(formFpxg, new object[] { null, EventArgs.Empty });
                    form.Close();
                };
                // The edit script handles the edit form and the OK answer handles message boxes.
                // Afterwards Texts holds two entries, and the second carries the duplicate
                // message.
                using (dialogs = new Dialogs(edit, Dialogs.Answer(DialogResult.OK)))
                    fptz.Mend_Invoice();
                Assert.Equal(2345m, ((DataRowView)rows.Current)["JE"]);
            }
            Assert.Contains("该发票已在台帐中！", dialogs.Texts[1]);
            Assert.Equal(2, dialogs.Texts.Count);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(new Manager.DataTableDKL());
            // Reloading through the ledger query shows that the new amount reached the database,
            // with XGBZ reading N.
            new InvoiceData().LoadTZCXResult(new TZCXSqlSelect { ZHH = data.Account.Dzbszhh, FPHM = "00451207" }, dataSet);
            Assert.Equal(2345m, dataSet.Tables["DKL"].Rows[0]["JE"]);
            Assert.Equal("N", dataSet.Tables["DKL"].Rows[0]["XGBZ"]);
        }

        [Fact]
        public void WrongFieldIsMarkedAndTheInvoiceIsNotSaved()
        {
            LedgerData data = new LedgerData(TestLayout.Manager(), "3200000602");
            AddSheet("a", Fields(data, "FPHM=0045127"));
            FormTssm formTssm = new FormTssm();
            // The seven-digit number fails the checks, so the script cancels the dialog and no row
            // is inserted.
            Dialogs dialogs = new Dialogs(ScanThenOk(), Dialogs.Answer(DialogResult.OK));
            using (dialogs)
                Assert.Equal(DialogResult.Cancel, formTssm.ShowDialog());

            // The ErrorProvider is a private field of UserControlSglr, read by reflection. Only
            // the number box is marked; the code box carries an empty error.
            ErrorProvider marks = (ErrorProvider)typeof(UserControlSglr).GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(formTssm.userControlSglr1);
            Assert.Equal("发票号码有误！", marks.GetError(formTssm.userControlSglr1.textBoxFphm));
            Assert.Equal("", marks.GetError(formTssm.userControlSglr1.textBoxFpdm));
            Assert.Contains("发票号码有误！", dialogs.Texts[1]);
        }

        [Fact]
        public void ChecksNameEachWrongField()
        {
            LedgerData data = new LedgerData(TestLayout.Manager(), "3200000603");
            // Seven fields are changed at once, each in a way the checks must reject. Among them:
            // the tax is set above the 12500.00 amount, the date is three days ahead and one
            // cipher character is replaced. Every error must be named in the message, but the
            // untouched amount must not be.
            AddSheet("a", Fields(data, "FPDM=310026213", "FPHM=004512070", "GFSBH=31010112345", "XFSBH=32010298765432A-",
                "SE=13000.00", "KPRQ=" + DateTime.Today.AddDays(3).ToString("yyMMdd"), "MW2=-/75+*<1093>>46*28-01+7/5X0"));
            FormTssm formTssm = new FormTssm();
            Dialogs dialogs = new Dialogs(ScanThenOk(), Dialogs.Answer(DialogResult.OK));
            using (dialogs)
                formTssm.ShowDialog();

            foreach (string error in new string[] { "发票代码有误！", "发票号码有误！", "购方识别号有误！", "销方识别号有误！", "税额有误！", "开票日期晚于录入日期！", "密文有误！" })
                Assert.Contains(error, dialogs.Texts[1]);
            Assert.DoesNotContain("金额有误！", dialogs.Texts[1]);
        }

        [Fact]
        public void CopyKeepsItsPictureButNotItsFieldsWhenCopiesAreNotAccepted()
        {
            LedgerData data = new LedgerData(TestLayout.Manager(), "3200000604");
            // FYJ=1 marks the sheet as a copy. The local setting refuses copies, so after scanning
            // the picture remains and isFyj is set, but the number and seller fields stay empty.
            AddSheet("a", Fields(data, "FYJ=1"));
            FormTssm formTssm = new FormTssm();
            using (new Dialogs(delegate(Form form) { ((FormTssm)form).buttontsSm.PerformClick(); form.Close(); }))
                formTssm.ShowDialog();

            Assert.False(TestLayout.Manager().LocalSetting.AcceptFYJ);
            Assert.True(formTssm.myFaPiao.isFyj);
            Assert.Equal("", formTssm.userControlSglr1.FPHM);
            Assert.Equal("", formTssm.userControlSglr1.XFSBH);
            Assert.True(File.Exists(formTssm.myFaPiao.FileName));
        }
    }
}
