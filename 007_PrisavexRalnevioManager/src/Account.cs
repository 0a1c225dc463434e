/*
 * Keeps one taxpayer account's identity, its group and its folders, and carries its exchange with
 * the tax server. Sending collects the account's '00' invoices into DataSetToSend, writes them as
 * XML, zips, signs and encrypts that file, and uploads it. On success it records the batch in RZSF
 * and moves the invoices to '01'. Receiving fetches the receipt list, downloads each receipt, and
 * decrypts and unpacks it where it carries a payload, then updates DKL and the RZSF receipt
 * columns. Both paths need a logged-in manager and set the manager's cached-list flags to invalid
 * when they finish.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Prisavex.Ralnevio.CA;
using Prisavex.Ralnevio.Data.Net;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Zip;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 帐户：一个纳税人的电子申报帐号，属于一个组，有自己的文件夹
    /// </summary>
    public class Account
    {
        /// <summary>
        /// 电子申报帐号 (ZHXX.ZH)
        /// </summary>
        public string Dzbszhh;

        /// <summary>
        /// 帐户名称 (ZHXX.ZHMC)
        /// </summary>
        public string AccountName;

        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string Nsrsbm;

        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string NSRMC;

        /// <summary>
        /// 税务机关代码
        /// </summary>
        public string SWJGDM;

        /// <summary>
        /// CA 证书口令
        /// </summary>
        public string Password;

        /// <summary>
        /// 帐户是否用密码保护
        /// </summary>
        public bool UsePasswordProtect;

        /// <summary>
        /// 帐户保护密码 (ZHXX.SYMM)
        /// </summary>
        public string SYMM;

        /// <summary>
        /// 特殊修改：本月认证未通过的发票可以修改后再认证
        /// </summary>
        public bool TSXG;

        public Group Group;

        /// <summary>
        /// 帐户的文件夹，由组设置
        /// </summary>
        public string RootDirectory;

        /// <summary>
        /// This field is created lazily and then kept, so every send of this Account reuses the
        /// same DataSetManager.
        /// </summary>
        private DataSetManager dataSetToSend;

        public Account()
        {
        }

        /// <summary>
        /// An account from its ZHXX row.
        /// </summary>
        public Account(DataRow row)
        {
            Dzbszhh = row[DataTableAccount.ColumnZH] as string;
            AccountName = row[DataTableAccount.ColumnZHMC] as string;
            SYMM = row[DataTableAccount.ColumnSYMM] as string;
            Nsrsbm = row[DataTableAccount.ColumnNSRSBH] as string;
            NSRMC = row[DataTableAccount.ColumnNSRMC] as string;
            SWJGDM = row[DataTableAccount.ColumnSWJGDM] as string;
            UsePasswordProtect = row[DataTableAccount.ColumnMMBHBZ] as string == "Y";
        }

        public string DataDirectory
        {
            get { return SubDirectory("Data"); }
        }

        public string PictureDirectory
        {
            get { return SubDirectory("Picture"); }
        }

        /// <summary>
        /// The invoices being sent, with the tables of the program's DataSet.
        /// </summary>
        public DataSetManager DataSetToSend
        {
            get
            {
                if (dataSetToSend == null)
                    dataSetToSend = new DataSetManager();
                return dataSetToSend;
            }
        }

        private string SubDirectory(string name)
        {
            // RootDirectory must be set first, because Path.Combine fails on null; the folder is
            // created on demand on each access.
            string dir = Path.Combine(RootDirectory, name);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }

        #region 发送数据和收取回执

        private Manager manager
        {
            get { return Manager.GetManagerInstance(); }
        }

        /// <summary>
        /// 税务机关的证书：组指定的，否则程序配置里的
        /// </summary>
        private string SWJGCertFile
        {
            // A non-empty group certificate wins. A null or empty one falls back to the
            // program-wide certificate.
            get { return Group.SWJGCAFile != null && Group.SWJGCAFile.Length > 0 ? Group.SWJGCAFile : manager.SWJGCertFile; }
        }

        /// <summary>
        /// 回执列表的下载请求
        /// </summary>
        public HZXZQQ GetHZXZQQ()
        {
            HZXZQQ hzxzqq = new HZXZQQ();
            hzxzqq.ZHH = Dzbszhh;
            hzxzqq.NSRSBH = Nsrsbm;
            hzxzqq.CAXLH = Group.CAXLH;
            return hzxzqq;
        }

        /// <summary>
        /// 发送数据（先由 LoginProgress 登录）：帐户尚未发送的发票（RZZT '00'）写成数据文件，压缩，
        /// 用帐户的CA证书签名、以税务机关的证书加密后上传；成功后记下发送批次（RZSF），发票转为
        /// 未收到回执（RZZT '01'，带发送批次 FSPC 和服务器给的认证序号 RZXH）。返回发送的份数，
        /// 没有要发送的发票时为 0；服务器拒收时抛出异常，发票不变。
        /// 已发送待认证数据重发：cfpc 是 FormDRZSJCF 选中的批次，上传它载入 DataSetToSend 的发票（含修改），
        /// 批次的 RZSF 行和发票记下新的发送时间和认证序号
        /// </summary>
        public int SendRZSJ(string cfpc = null)
        {
            InvoiceData invoiceData = InvoiceData.Instance;
            DataSetManager dataSet = DataSetToSend;
            // A first send loads the '00' invoices into the shared DataSetToSend. A resend uses
            // whatever the caller has already put there.
            if (cfpc == null)
            {
                TZCXSqlSelect select = new TZCXSqlSelect();
                select.ZHH = Dzbszhh;
                select.RZZT = new string[] { "00" };
                invoiceData.LoadTZCXResult(select, dataSet);
            }
            DataTableDKL dkl = dataSet.DataTableDKL;
            // This returns before any file, signature or network work, so an account with nothing
            // to send leaves no traces.
            if (dkl.Rows.Count == 0)
                return 0;

            // 数据文件按发送批次命名，压缩包留在帐户的数据文件夹里
            string fspc = cfpc ?? invoiceData.GenerateFSPC(Dzbszhh);
            string xmlFile = Path.Combine(DataDirectory, fspc + ".xml");
            string zipFile = Path.Combine(DataDirectory, fspc + ".zip");
            WriteRZSJ(dkl, fspc, xmlFile);
            ZipUtility.ZipFiles(new string[] { xmlFile }, zipFile);
            // Only the zip stays in the Data folder. The XML is removed once it has been packed.
            File.Delete(xmlFile);
            byte[] package = CAUtility.EncrytAndSign(File.ReadAllBytes(zipFile), Password, Group.KeyFileName, SWJGCertFile, "", Group.CAType);

            RZSJB rzsjb = new RZSJB();
            rzsjb.ZHH = Dzbszhh;
            rzsjb.NSRSBH = Nsrsbm;
            rzsjb.CAXLH = Group.CAXLH;
            // FSRQ uses the server's date rather than the local clock.
            rzsjb.FSRQ = manager.ServerDate.ToString("yyyyMMdd");
            rzsjb.FSPC = fspc;
            rzsjb.WJM = Path.GetFileName(zipFile);
            rzsjb.JMBZ = "1";
            rzsjb.HYFPBZ = "0";
            rzsjb.YSJMSJB = Convert.ToBase64String(package);
            RZFSXY rzfsxy = manager.HttpClient.SendRZSJ(rzsjb);
            // The failure is thrown before any table or database change, so the invoices stay at
            // '00'. The zip file is left on disk.
            if (rzfsxy.Result != RZFSResult.Success)
                throw new ApplicationException("发送失败：" + rzfsxy.FHXX);

            DateTime fssj = manager.ServerTime;
            DataTableRZFS rzsf = dataSet.DataTableRZFS;
            // The RZSF table is cleared so that the later insert or update writes just this
            // batch's row.
            rzsf.Clear();
            DataRow row = rzsf.NewRow();
            row[DataTableRZFS.ColumnZHH] = Dzbszhh;
            row[DataTableRZFS.ColumnRZXH] = rzfsxy.RZXH;
            row[DataTableRZFS.ColumnNSRSBH] = Nsrsbm;
            row[DataTableRZFS.ColumnFSSJ] = fssj;
            row[DataTableRZFS.ColumnFSRQ] = fssj.Date;
            row[DataTableRZFS.ColumnFSWJM] = rzsjb.WJM;
            row[DataTableRZFS.ColumnFSFS] = dkl.Rows.Count;
            // Totals come from the rows in hand. The empty case has already returned, so SUM
            // always has rows to add.
            row[DataTableRZFS.ColumnFSJEHJ] = dkl.Compute("SUM(JE)", "");
            row[DataTableRZFS.ColumnFSSEHJ] = dkl.Compute("SUM(SE)", "");
            row[DataTableRZFS.ColumnFSPC] = fspc;
            rzsf.Rows.Add(row);
            // A new batch is inserted. A resend updates the existing RZSF row with the new time
            // and RZXH.
            if (cfpc == null)
                invoiceData.InsertRZSFAfterSend(dataSet, null);
            else
            {
                // AcceptChanges then SetModified turns the newly added row into a Modified one, so
                // the adapter issues an UPDATE instead of an INSERT.
                row.AcceptChanges();
                row.SetModified();
                invoiceData.UpdateRZSF(dataSet, null);
            }

            // Each invoice carries the batch, the send time and the server's RZXH, which later
            // receipts are matched by.
            foreach (DataRow invoice in dkl.Rows)
            {
                invoice["RZZT"] = "01";
                invoice["FSPC"] = fspc;
                invoice["FSSJ"] = fssj;
                invoice["RZXH"] = rzfsxy.RZXH;
            }
            invoiceData.UpdateDKLDataSet(dataSet);
            // These flags are set to invalid so that the pending, awaiting-receipt and status
            // lists reload on their next display.
            manager.TZWFSDataValid = false;
            manager.TZWSHZDataValid = false;
            manager.TZCLZTDataValid = false;
            return dkl.Rows.Count;
        }

        /// <summary>
        /// 数据文件：批次的帐户、发送批次和每张发票
        /// </summary>
        private void WriteRZSJ(DataTable dkl, string fspc, string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // The XML is written as UTF-8 without a byte-order mark.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("RZSJ");
                writer.WriteElementString("ZHH", Dzbszhh);
                writer.WriteElementString("NSRSBH", Nsrsbm);
                writer.WriteElementString("FSPC", fspc);
                foreach (DataRow invoice in dkl.Rows)
                {
                    writer.WriteStartElement("FP");
                    writer.WriteElementString("FPDM", invoice["FPDM"] as string);
                    writer.WriteElementString("FPHM", invoice["FPHM"] as string);
                    // Missing dates or amounts become empty elements. Amounts use two decimals in
                    // invariant culture, so 1234.5 is written as "1234.50" in any locale.
                    writer.WriteElementString("KPRQ", invoice["KPRQ"] is DateTime ? ((DateTime)invoice["KPRQ"]).ToString("yyyyMMdd") : "");
                    writer.WriteElementString("JE", invoice["JE"] is decimal ? ((decimal)invoice["JE"]).ToString("0.00", CultureInfo.InvariantCulture) : "");
                    writer.WriteElementString("SE", invoice["SE"] is decimal ? ((decimal)invoice["SE"]).ToString("0.00", CultureInfo.InvariantCulture) : "");
                    writer.WriteElementString("XFSBH", invoice["XFSBH"] as string);
                    writer.WriteElementString("GFSBH", invoice["GFSBH"] as string);
                    writer.WriteElementString("MW", invoice["MW"] as string);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// 收取回执（先由 LoginProgress 登录），同 FormProxyAutoReceive 的收取：取回执列表，逐封下载；
        /// 认证回执验证、解密、解压后更新底账和回执，异常回执把批次的发票标为异常。progress 收到进度
        /// 文字（可为 null）。返回处理的回执封数；服务器报错时抛出异常
        /// </summary>
        public int ReceiveHZ(Action<string> progress)
        {
            Prisavex.Ralnevio.Net.HttpClient httpClient = manager.HttpClient;
            Report(progress, "正在获取回执列表...");
            HZXZQQXY hzxzqqxy = httpClient.DownloadHzlb(GetHZXZQQ());
            // A server error message is checked before the list, so an error with an empty list
            // still throws instead of returning 0.
            if (hzxzqqxy != null && hzxzqqxy.CWXX != null && hzxzqqxy.CWXX.Length > 0)
                throw new ApplicationException(hzxzqqxy.CWXX);
            if (hzxzqqxy == null || hzxzqqxy.HZH == null || hzxzqqxy.HZH.Length == 0)
            {
                Report(progress, "无可下载回执");
                return 0;
            }

            int count = 0;
            // The index is 1-based for the progress text. For example, with 3 receipts the second
            // one shows "共3封回执。当前第2封，" and reads HZH[1].
            for (int index = 1; index <= hzxzqqxy.HZH.Length; index++)
            {
                string prog = "共" + hzxzqqxy.HZH.Length + "封回执。当前第" + index + "封，";
                Report(progress, prog + "正在下载...");
                HZXZ hzxz = new HZXZ();
                hzxz.NSRSBH = Nsrsbm;
                hzxz.ZHH = Dzbszhh;
                hzxz.HZHM = hzxzqqxy.HZH[index - 1].Value;
                RZHzsjb hzsjb = httpClient.DownloadRZHz(hzxz);
                // An error on one receipt stops the loop. Receipts handled before it stay applied.
                if (hzsjb.CWXX != null && hzsjb.CWXX.Length > 0)
                    throw new ApplicationException(hzsjb.CWXX);

                // Types 0 and 2 are handled only when they carry a payload. An empty payload is
                // still counted.
                if (hzsjb.HZLX == "0" || hzsjb.HZLX == "2")
                {
                    if (hzsjb.YSJMSJB != null && hzsjb.YSJMSJB.Length > 0)
                    {
                        Report(progress, prog + "正在解密验证...");
                        // The digest format is chosen by the presence of a non-empty JDCAXLH.
                        byte[] hzbytes = VerifyDecrytUnZipHZ(hzsjb.YSJMSJB, hzsjb.JDCAXLH != null && hzsjb.JDCAXLH.Length > 0);
                        UpdateDKLAndRZHZ(hzsjb, hzbytes);
                    }
                }
                else if (hzsjb.HZLX == "1")
                    UpdateDKLAndRZHZ(hzsjb, null);
                else if (hzsjb.HZLX == "3")
                    Report(progress, hzsjb.YCLXMC);
                // The count covers every receipt downloaded, not only those that changed the
                // ledger.
                count++;
            }
            return count;
        }

        private static void Report(Action<string> progress, string message)
        {
            if (progress != null)
                progress(message);
        }

        /// <summary>
        /// 回执数据包：验证税务机关的签名，用帐户的CA证书解密，解压，返回回执文件的内容。
        /// jdca（回执带 JDCAXLH）时数据包是摘要格式（长度、证书、长度、数字信封、长度、PEM签名）
        /// </summary>
        public byte[] VerifyDecrytUnZipHZ(byte[] ysjmsjb, bool jdca)
        {
            // The payload is signed by the tax authority's certificate and decrypted with the
            // account's key file and password.
            byte[] zip = jdca
                ? CAUtility.VerifyAndDecrytWithAbstract(ysjmsjb, Password, Group.KeyFileName, "", SWJGCertFile, Group.CAType)
                : CAUtility.VerifyAndDecryt(ysjmsjb, Password, Group.KeyFileName, "", SWJGCertFile, Group.CAType);
            // Each receipt unpacks in its own GUID folder under HZ, so receipts in the same run
            // cannot overwrite each other's files.
            string dir = Path.Combine(SubDirectory("HZ"), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string zipFile = Path.Combine(dir, "HZ.zip");
                File.WriteAllBytes(zipFile, zip);
                string unzipDir = Path.Combine(dir, "HZ");
                ZipUtility.UnZip(zipFile, unzipDir);
                // Only the first file found is returned, and none at all is an error.
                string[] files = Directory.GetFiles(unzipDir);
                if (files.Length == 0)
                    throw new ApplicationException("回执数据包是空的！");
                return File.ReadAllBytes(files[0]);
            }
            finally
            {
                // The folder is removed in finally, on success and on failure alike, so HZ keeps
                // only the saved receipt XML files.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// 按回执更新底账：认证回执（HZLX 0/2）的每张发票按认证结果 RZJG 转为认证通过或未通过，
        /// 回执文件存入帐户的 HZ 文件夹；异常回执（HZLX 1）把批次的发票转为异常。回执记入发送记录
        /// （RZSF 的 HZ_ 各列），收件箱就显示它
        /// </summary>
        public void UpdateDKLAndRZHZ(RZHzsjb hzsjb, byte[] hzbytes)
        {
            InvoiceData invoiceData = InvoiceData.Instance;
            // SCSJ must match "yyyyMMdd HHmmss" exactly, or ParseExact throws before anything is
            // updated.
            DateTime scsj = DateTime.ParseExact(hzsjb.SCSJ, "yyyyMMdd HHmmss", null);
            // By default the certification month is the first day of SCSJ's month.
            DateTime rzyf = new DateTime(scsj.Year, scsj.Month, 1);
            decimal jehj = 0, sehj = 0;
            if (hzsjb.HZLX == "1")
                invoiceData.UpdateDKLRowAfterYCHZ(hzsjb);
            else if (hzbytes != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(new MemoryStream(hzbytes));
                string yf = StaticLib.DereializeElement(doc.DocumentElement, "RZYF");
                // A six-character RZYF in the file replaces that default. Any other length keeps
                // the SCSJ month.
                if (yf.Length == 6)
                    rzyf = DateTime.ParseExact(yf, "yyyyMM", null);
                DataTable table = new DataTableDKL();
                // DataTableDKL has no SDSJ column, otherwise Add would throw; each row borrows
                // this table's schema to pass one invoice's result.
                table.Columns.Add("SDSJ", typeof(DateTime));
                foreach (XmlNode fp in doc.DocumentElement.SelectNodes("FP"))
                {
                    DataRow row = table.NewRow();
                    row["FPDM"] = StaticLib.DereializeElement(fp, "FPDM");
                    row["FPHM"] = StaticLib.DereializeElement(fp, "FPHM");
                    row["RZJG"] = StaticLib.DereializeElement(fp, "RZJG");
                    row["RZRQ"] = scsj;
                    row["SDSJ"] = manager.ServerTime;
                    row["HZHM"] = hzsjb.HZHM;
                    row["FHJE"] = StaticLib.ToDecimal(StaticLib.DereializeElement(fp, "JE"));
                    row["FHSE"] = StaticLib.ToDecimal(StaticLib.DereializeElement(fp, "SE"));
                    row["CWDM"] = StaticLib.DereializeElement(fp, "CWDM");
                    row["CWXX"] = StaticLib.DereializeElement(fp, "CWXX");
                    invoiceData.UpdateDKLRowAfterRZJGHZ(row);
                    // The totals add the amounts echoed back in the receipt, not the amounts that
                    // were sent.
                    jehj += (decimal)row["FHJE"];
                    sehj += (decimal)row["FHSE"];
                }
                // The file is named after HZHM, so a receipt downloaded again overwrites its
                // earlier copy.
                File.WriteAllBytes(Path.Combine(SubDirectory("HZ"), hzsjb.HZHM + ".xml"), hzbytes);
            }

            // The row comes from a throwaway table and is never added to it. UpdateRZSFRow only
            // reads its values, keyed by ZHH and RZXH.
            DataRow rzsf = new DataTableRZFS().NewRow();
            rzsf[DataTableRZFS.ColumnZHH] = Dzbszhh;
            rzsf[DataTableRZFS.ColumnRZXH] = hzsjb.RZXH;
            rzsf[DataTableRZFS.ColumnHZHM] = hzsjb.HZHM;
            rzsf[DataTableRZFS.ColumnHZSCSJ] = scsj;
            rzsf[DataTableRZFS.ColumnHZSDSJ] = manager.ServerTime;
            rzsf[DataTableRZFS.ColumnHZRZYF] = rzyf;
            rzsf[DataTableRZFS.ColumnHZFS] = StaticLib.ToInt(hzsjb.FS);
            rzsf[DataTableRZFS.ColumnHZBFFS] = StaticLib.ToInt(hzsjb.BFFS);
            rzsf[DataTableRZFS.ColumnHZJEHJ] = jehj;
            rzsf[DataTableRZFS.ColumnHZSEHJ] = sehj;
            rzsf[DataTableRZFS.ColumnHZLX] = hzsjb.HZLX;
            rzsf[DataTableRZFS.ColumnHZYCLXDM] = hzsjb.YCLXDM;
            // An empty YCLXMC leaves the column at DBNull rather than an empty string.
            if (hzsjb.YCLXMC != null && hzsjb.YCLXMC.Length > 0)
                rzsf[DataTableRZFS.ColumnHZYCLXMC] = hzsjb.YCLXMC;
            invoiceData.UpdateRZSFRow(rzsf);

            // Receipts change the awaiting, passed, failed and status lists, so all four are set
            // to invalid.
            manager.TZWSHZDataValid = false;
            manager.TZRZTGDataValid = false;
            manager.TZRZWTGDataValid = false;
            manager.TZCLZTDataValid = false;
        }

        #endregion
    }
}
