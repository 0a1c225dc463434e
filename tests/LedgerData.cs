/*
 * Builds a test account and fills its ledger through the same InvoiceData calls the program makes,
 * so that tests find invoices in each certification status. The constructor creates the account,
 * registers it in the manager and makes it current. Scan inserts invoices at status 00. Send
 * copies those rows, moves them to 01 with the batch data, and records the send. Result and
 * Receipt then apply per-invoice results and per-file receipts. An invoice must be scanned before
 * it is sent, and sent before results or receipts name it, because Send looks each number up among
 * the loaded rows. EveryStatus chains these calls into one fixed ledger.
 */
using System;
using System.Data;
using Prisavex.Ralnevio.Data.Net;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// An account whose ledger holds invoices of every status, put there as the program does it:
    /// InsertDKL for the scanned invoices, UpdateDKLDataSet and InsertRZSFAfterSend for a send,
    /// UpdateDKLRowAfterRZJGHZ / UpdateDKLRowAfterYCHZ and UpdateRZSFRow for the receipts.
    /// </summary>
    public class LedgerData
    {
        /// <summary>
        /// Every invoice gets this code, so the key used to find a row is account, this code and
        /// the invoice number.
        /// </summary>
        public const string FPDM = "3100061130";
        /// <summary>
        /// Every scanned invoice gets this same cipher text; one test replaces its '0' characters
        /// with '9' to give a single invoice a different one.
        /// </summary>
        public const string MW = "0123456789/*-+<>01234" + "56789/*-+<>0123456789" + "/*-+<>0123456789/*-+<" + ">0123456789/*-+<>0123";

        public readonly Account Account;
        /// <summary>
        /// Taken once from the server, so EveryStatus's relative times and the result and receipt
        /// timestamps follow the database clock rather than the test machine's.
        /// </summary>
        public readonly DateTime Now;
        private readonly InvoiceData invoiceData = new InvoiceData();
        private readonly Manager.Manager manager;

        public LedgerData(Manager.Manager manager, string zh)
        {
            this.manager = manager;
            Now = manager.ServerTime;
            DataRow accountRow = manager.DataSetManager.DataTableAccount.NewRow();
            accountRow["ZH"] = zh;
            // zh is padded left with zeros to 11 characters and cut to its first 11, so
            // "3200000001" gives "310103200000001".
            accountRow["NSRSBH"] = "3101" + zh.PadLeft(11, '0').Substring(0, 11);
            accountRow["NSRMC"] = "测试公司" + zh;
            accountRow["SWJGDM"] = "13101000000";
            invoiceData.NewAccount(accountRow);
            Account = new Account(accountRow);
            // The account goes into the first group and becomes current, because the views under
            // test work on the manager's current account.
            manager.NewAccount((Group)manager.Groups[0], Account);
            manager.CurrentAccount = Account;
        }

        /// <summary>
        /// Scans (inserts) invoices fphm... with status 00, entered at lrsj.
        /// </summary>
        public void Scan(DateTime lrsj, params string[] fphms)
        {
            // A fresh DataSetManager, so InsertDKL receives only the rows built here.
            DataSetManager dataSet = new DataSetManager();
            foreach (string fphm in fphms)
            {
                DataRow row = dataSet.DataTableDKL.NewRow();
                row["ZHH"] = Account.Dzbszhh;
                row["FPDM"] = FPDM;
                row["FPHM"] = fphm;
                row["SY"] = "SY" + fphm;
                row["KPRQ"] = lrsj.Date.AddDays(-3);
                // The amount is 1000 plus the number's last two digits: "00000031" gives 1031,
                // which the deletion test types back.
                row["JE"] = 1000m + int.Parse(fphm) % 100;
                row["SE"] = 110m;
                row["XFSBH"] = "310115000000777";
                row["GFSBH"] = Account.Nsrsbm;
                row["MW"] = MW;
                row["RZZT"] = "00";
                row["SMPC"] = lrsj.ToString("yyyyMMdd");
                row["LRSJ"] = lrsj;
                row["FPZLDM"] = "08";
                dataSet.DataTableDKL.Rows.Add(row);
            }
            // The SL column is added after the rows exist and is then set to 0.11 on each row
            // before the insert.
            dataSet.DataTableDKL.Columns.Add("SL", typeof(decimal));
            foreach (DataRow row in dataSet.DataTableDKL.Rows)
                row["SL"] = 0.11m;
            invoiceData.InsertDKL(Account.Dzbszhh, dataSet);
        }

        /// <summary>
        /// Sends invoices fphm... at fssj as batch fspc (send file rzxh): status 01 and an RZSF row.
        /// </summary>
        public void Send(string fspc, string rzxh, DateTime fssj, params string[] fphms)
        {
            DataSetManager dataSet = new DataSetManager();
            // The lookups below read the manager's DKL table, so this load comes first; a number
            // that was never scanned finds no row, and the copy fails.
            invoiceData.GetDKLSet(Account.Dzbszhh);
            decimal je = 0, se = 0;
            foreach (string fphm in fphms)
            {
                DataRow loaded = manager.DataSetManager.DataTableDKL.Rows.Find(new object[] { Account.Dzbszhh, FPDM, fphm });
                DataRow row = dataSet.DataTableDKL.NewRow();
                // Expression columns are skipped because their values are computed and cannot be
                // assigned.
                foreach (DataColumn column in dataSet.DataTableDKL.Columns)
                    if (column.Expression.Length == 0)
                        row[column.ColumnName] = loaded[column.ColumnName];
                dataSet.DataTableDKL.Rows.Add(row);
                // Accepting the copied values before changing four fields leaves the row Modified
                // with the loaded values as its originals, like a loaded row that was then edited.
                row.AcceptChanges();
                row["RZZT"] = "01";
                row["FSPC"] = fspc;
                row["FSSJ"] = fssj;
                row["RZXH"] = rzxh;
                je += (decimal)row["JE"];
                se += (decimal)row["SE"];
            }
            invoiceData.UpdateDKLDataSet(dataSet);

            DataTable rzsf = new DataTable("RZSF");
            foreach (string name in new string[] { "ZHH", "RZXH", "NSRSBH", "FS_WJM", "FSPC" })
                rzsf.Columns.Add(name, typeof(string));
            rzsf.Columns.Add("FS_SJ", typeof(DateTime));
            rzsf.Columns.Add("FS_RQ", typeof(DateTime));
            rzsf.Columns.Add("FS_FS", typeof(int));
            rzsf.Columns.Add("FS_JEHJ", typeof(decimal));
            rzsf.Columns.Add("FS_SEHJ", typeof(decimal));
            DataSet send = new DataSet();
            send.Tables.Add(rzsf);
            rzsf.Rows.Add(new object[] { Account.Dzbszhh, rzxh, Account.Nsrsbm, rzxh + ".xml", fspc, fssj, fssj.Date, fphms.Length, je, se });
            invoiceData.InsertRZSFAfterSend(send, null);
        }

        /// <summary>
        /// The certification result rzjg for invoice fphm (1 passed, 0 failed, -4, -7, ...), with
        /// the error code cwdm.
        /// </summary>
        public void Result(string fphm, string rzjg, string cwdm)
        {
            // One result record for a single invoice. CWXX is set only when an error code is
            // given; both dates are Now, and the returned amounts are fixed.
            DataTable table = new DataTable();
            foreach (string name in new string[] { "RZJG", "HZHM", "CWDM", "CWXX", "FPDM", "FPHM" })
                table.Columns.Add(name, typeof(string));
            table.Columns.Add("RZRQ", typeof(DateTime));
            table.Columns.Add("SDSJ", typeof(DateTime));
            table.Columns.Add("FHJE", typeof(decimal));
            table.Columns.Add("FHSE", typeof(decimal));
            table.Rows.Add(new object[] { rzjg, "HZ" + fphm, cwdm, cwdm == null ? null : "认证不符", FPDM, fphm, Now, Now, 1000m, 100m });
            invoiceData.UpdateDKLRowAfterRZJGHZ(table.Rows[0]);
        }

        /// <summary>
        /// The send file rzxh's receipt: hzlx 0 is a certification receipt, 1 a processing
        /// exception (its invoices go to status 30).
        /// </summary>
        public void Receipt(string rzxh, string hzlx)
        {
            // One receipt record for the send file, with a count of 1 and 0 for HZ_BFFS. The
            // exception code and name are filled only for type "1".
            DataTable table = new DataTable();
            foreach (string name in new string[] { "ZHH", "RZXH", "HZHM", "HZ_LX", "HZ_YCLXDM", "HZ_YCLXMC" })
                table.Columns.Add(name, typeof(string));
            foreach (string name in new string[] { "HZ_SCSJ", "HZ_SDSJ", "HZ_RZYF" })
                table.Columns.Add(name, typeof(DateTime));
            foreach (string name in new string[] { "HZ_FS", "HZ_BFFS" })
                table.Columns.Add(name, typeof(int));
            foreach (string name in new string[] { "HZ_JEHJ", "HZ_SEHJ" })
                table.Columns.Add(name, typeof(decimal));
            table.Rows.Add(new object[] { Account.Dzbszhh, rzxh, "HZ" + rzxh, hzlx, hzlx == "1" ? "01" : null, hzlx == "1" ? "数据异常" : null,
                Now, Now, Now, 1, 0, 1000m, 110m });
            invoiceData.UpdateRZSFRow(table.Rows[0]);
            // An exception receipt is also applied to the invoices of the file, dated Now in
            // "yyyyMMdd HHmmss" form.
            if (hzlx == "1")
            {
                RZHzsjb receipt = new RZHzsjb();
                receipt.ZHH = Account.Dzbszhh;
                receipt.RZXH = rzxh;
                receipt.HZHM = "HZ" + rzxh;
                receipt.SCSJ = Now.ToString("yyyyMMdd HHmmss");
                invoiceData.UpdateDKLRowAfterYCHZ(receipt);
            }
        }

        /// <summary>
        /// The whole ledger: 2 unsent (00000001-2); batch A sent 40 days ago with one passed (11),
        /// one failed (12) and one still waiting (13); batch B sent two hours ago waiting (21, 22);
        /// batch C sent and failed twice this month (31); batch D with -4, -7 and passed results (41, 42, 43);
        /// batch E answered by an exception receipt (51); batch F sent a minute ago (61).
        /// </summary>
        public static LedgerData EveryStatus(Manager.Manager manager, string zh)
        {
            LedgerData data = new LedgerData(manager, zh);
            DateTime now = data.Now;
            // The unsent invoices are entered yesterday. Batch A is entered 45 days ago and sent
            // 40 days ago, which is old enough for the 31-day deletion rule.
            data.Scan(now.AddDays(-1), "00000001", "00000002");
            data.Scan(now.AddDays(-45), "00000011", "00000012", "00000013");
            data.Send("A", zh + "A", now.AddDays(-40), "00000011", "00000012", "00000013");
            data.Result("00000011", "1", null);
            data.Result("00000012", "0", "10000000");
            // A certification receipt for file A arrives, yet invoice 13 has no result and so
            // stays waiting.
            data.Receipt(zh + "A", "0");
            data.Scan(now.AddHours(-3), "00000021", "00000022", "00000031", "00000041", "00000042", "00000043", "00000051", "00000061");
            data.Send("B", zh + "B", now.AddHours(-2), "00000021", "00000022");
            // Invoice 31 is sent twice, in batches C1 and C2, and fails each time with the same
            // error code.
            data.Send("C1", zh + "C1", now.AddHours(-2), "00000031");
            data.Result("00000031", "0", "01000000");
            data.Send("C2", zh + "C2", now.AddHours(-1), "00000031");
            data.Result("00000031", "0", "01000000");
            data.Send("D", zh + "D", now.AddHours(-1), "00000041", "00000042", "00000043");
            data.Result("00000041", "-4", null);
            data.Result("00000042", "-7", null);
            data.Result("00000043", "1", null);
            data.Send("E", zh + "E", now.AddHours(-1), "00000051");
            // Batch E gets only the exception receipt, so invoice 51 has no certification result.
            data.Receipt(zh + "E", "1");
            data.Send("F", zh + "F", now.AddMinutes(-1), "00000061");
            return data;
        }
    }
}
