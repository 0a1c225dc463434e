/*
 * Tests the invoice data layer and the validators. Database tests add rows to the tables of the
 * Manager's DataSetManager and write them through InvoiceData or direct DataBase commands, then
 * read counts or objects back. One test releases the Manager singleton and gets a new one, so what
 * start-up loads from the stored data is checked as well. The validator tests use a free-standing
 * DataRow whose string columns hold both the validators' inputs and the ERROR and ERRORMESSAGE
 * outputs they write.
 */
using System;
using System.Data;
using System.IO;
using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Validation;
using Xunit;

namespace Prisavex.Ralnevio.Tests
{
    /// <summary>
    /// Part 007 on the Access database (through the Jet stand-in) and part 013's validators.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets the Manager from
        /// TestLayout.Manager() when it starts. The group and service-code tests add rows to its
        /// tables.
        /// </summary>
        private readonly Manager.Manager manager = TestLayout.Manager();

        /// <summary>
        /// Only ZHH, FPHM, RZZT and LRSJ vary between calls. FPDM, the amounts and KPRQ (three days
        /// before LRSJ) are fixed, so the counts below depend only on account, entry month and
        /// status.
        /// </summary>
        private static void AddInvoice(DataTable dkl, string zhh, string fphm, string rzzt, DateTime lrsj)
        {
            DataRow row = dkl.NewRow();
            row["ZHH"] = zhh;
            row["FPDM"] = "1100061130";
            row["FPHM"] = fphm;
            row["KPRQ"] = lrsj.AddDays(-3);
            row["JE"] = 1000.50m;
            row["SE"] = 170.09m;
            row["RZZT"] = rzzt;
            row["LRSJ"] = lrsj;
            dkl.Rows.Add(row);
        }

        [Fact]
        public void InvoicesInsertedThroughInvoiceDataReadBackByMonthAndStatus()
        {
            DataSetManager dataSet = new DataSetManager();
            DateTime may = new DateTime(2026, 5, 10, 9, 30, 0);
            // Data: R001 has two rows in May (10 May with RZZT 00 and 15 May with 10) and one on
            // 10 June, and R002 has one May row. Only R001 is passed to InsertDKL.
            AddInvoice(dataSet.DataTableDKL, "R001", "00000001", "00", may);
            AddInvoice(dataSet.DataTableDKL, "R001", "00000002", "10", may.AddDays(5));
            AddInvoice(dataSet.DataTableDKL, "R001", "00000003", "00", may.AddMonths(1));
            AddInvoice(dataSet.DataTableDKL, "R002", "00000004", "00", may);
            InvoiceData invoiceData = new InvoiceData();
            invoiceData.InsertDKL("R001", dataSet);

            // The count for May is 2 and for June is 1, so the counts group by the month of LRSJ,
            // and the R002 row is not counted for R001.
            Assert.Equal(2, invoiceData.GetLRFS("R001", may));
            Assert.Equal(1, invoiceData.GetLRFS("R001", may.AddMonths(1)));
            Assert.Equal(1, invoiceData.GetWFFS("R001", may));
            Assert.Equal(1, invoiceData.GetRZTGFS("R001", may));
            Assert.Equal(1, invoiceData.GetGRZFS("R001", may));

            // Deleting 00000001, the only May row of R001 with RZZT 00, drops GetWFFS from 1 to 0.
            // So that count included the 00 row.
            invoiceData.DeleteDKLRow("R001", "1100061130", "00000001");
            Assert.Equal(0, invoiceData.GetWFFS("R001", may));
        }

        [Fact]
        public void GroupWithTwoAccountsIsStoredAndLoadedAtStart()
        {
            DataRow groupRow = manager.DataSetManager.DataTableGroup.NewRow();
            groupRow[DataTableGroup.ColumnBH] = "G100";
            groupRow[DataTableGroup.ColumnZM] = "华东组";
            groupRow[DataTableGroup.ColumnZDCABZ] = "0";
            groupRow[DataTableGroup.ColumnWJCABZ] = "N";
            manager.DataSetManager.DataTableGroup.Rows.Add(groupRow);
            InvoiceData invoiceData = new InvoiceData();
            // UpdateGroupSet stores the new group row before the accounts and members that refer
            // to G100 are added.
            invoiceData.UpdateGroupSet();

            DataBase db = DataBaseFactory.CreateDataBase();
            foreach (string zh in new string[] { "G100A", "G100B" })
            {
                DataRow account = manager.DataSetManager.DataTableAccount.NewRow();
                account["ZH"] = zh;
                // For example, account G100A gets the taxpayer number 3101010000G100A and the name
                // 公司G100A, which is checked after restart for G100B.
                account["NSRSBH"] = "3101010000" + zh;
                account["NSRMC"] = "公司" + zh;
                invoiceData.NewAccount(account);
                // Member rows go straight into ZHZ_CY. Parameter names are built with
                // db.ParameterToken, so the statement uses the placeholder syntax of whichever
                // database DataBaseFactory returns.
                DBCommandWrapper member = db.GetSqlStringCommandWrapper("INSERT INTO ZHZ_CY(ZBH, ZH) VALUES(" + db.ParameterToken + "ZBH, " + db.ParameterToken + "ZH)");
                member.AddInParameter(db.ParameterToken + "ZBH", DbType.String, "G100");
                member.AddInParameter(db.ParameterToken + "ZH", DbType.String, zh);
                db.ExecuteNonQuery(member);
            }

            DataSet loaded = new DataSet();
            loaded.Tables.Add("YHGL");
            // LoadZH fills the YHGL table with the accounts of group G100, which means both
            // members inserted above.
            invoiceData.LoadZH(loaded, "YHGL", "G100");
            Assert.Equal(2, loaded.Tables["YHGL"].Rows.Count);

            // The program's start: a new Manager singleton on the database as it is now.
            TestLayout.ReleaseManager();
            // The group is found by GroupName and must come back with its caption, both accounts,
            // the account's name in AccountHashtable and an existing data directory for G100A.
            Manager.Manager started = Manager.Manager.GetManagerInstance();
            Group group = null;
            foreach (Group g in started.Groups)
                if (g.GroupName == "G100") group = g;
            Assert.NotNull(group);
            Assert.Equal("华东组", group.GroupCaption);
            Assert.Equal(2, group.Accounts.Count);
            Assert.Equal("公司G100B", ((Account)started.AccountHashtable["G100B"]).NSRMC);
            Assert.True(Directory.Exists(((Account)group.Accounts["G100A"]).DataDirectory));
        }

        [Fact]
        public void GroupConfigIsSavedAndReadBack()
        {
            Group saved = new Group();
            saved.GroupName = "G200";
            saved.GroupCaption = "配置组";
            saved.CAPath = "ca/path";
            saved.CAXLH = "00AB12";
            saved.OnlyThisCA = false;
            saved.FixedURL = "http://127.0.0.1:8089";
            saved.Serialize();

            // Only GroupName is set before Deserialize, so the name alone must locate what
            // Serialize wrote. The leading zeros of CAXLH and the false OnlyThisCA must survive
            // the round trip.
            Group read = new Group();
            read.GroupName = "G200";
            read.Deserialize();
            Assert.Equal("配置组", read.GroupCaption);
            Assert.Equal("ca/path", read.CAPath);
            Assert.Equal("00AB12", read.CAXLH);
            Assert.False(read.OnlyThisCA);
            Assert.Equal("http://127.0.0.1:8089", read.FixedURL);
        }

        /// <summary>
        /// HZFW is an int column set to 0 as the starting case. The string columns start as DBNull
        /// until a test sets them.
        /// </summary>
        private static DataRow ValidationRow()
        {
            DataTable table = new DataTable();
            foreach (string name in new string[] { "ZHH", "JQBH", "JQBHERROR", "JQBHERRORMESSAGE", "MW", "MW1", "MW2", "MW3", "MW4",
                "MW1ERROR", "MW2ERROR", "MW3ERROR", "MW4ERROR", "MWERROR",
                "MW1ERRORMESSAGE", "MW2ERRORMESSAGE", "MW3ERRORMESSAGE", "MW4ERRORMESSAGE", "MWERRORMESSAGE" })
                table.Columns.Add(name, typeof(string));
            table.Columns.Add("HZFW", typeof(int));
            DataRow row = table.NewRow();
            row["HZFW"] = 0;
            table.Rows.Add(row);
            return row;
        }

        [Fact]
        public void ValidatorsCheckNumbersMachineNumberAndCipherLines()
        {
            // ValidateNumber(8, …) needs exactly eight digits: seven digits fail, and so does
            // eight characters with a letter.
            Assert.True(BaseValidator.ValidateNumber(8, "01234567"));
            Assert.False(BaseValidator.ValidateNumber(8, "0123456"));
            Assert.False(BaseValidator.ValidateNumber(8, "0123456A"));

            DataRow row = ValidationRow();
            row["JQBH"] = "49912345678";
            // The same eleven-character machine number gives JQBHERROR 1 when HZFW is 0 and 0 when
            // HZFW is 1, so the accepted length depends on HZFW.
            BaseValidator.ValidateJQBH(row);
            Assert.Equal("1", row["JQBHERROR"]);
            row["HZFW"] = 1;
            BaseValidator.ValidateJQBH(row);
            Assert.Equal("0", row["JQBHERROR"]);

            row = ValidationRow();
            // The line is 28 characters: digits and the symbols / * - + < >.
            string line = "0123456789/*-+<>0123456789/*";
            row["MW1"] = line;
            row["MW2"] = line;
            row["MW3"] = line;
            // MW4 keeps 28 characters but ends in A, a character outside that set. Only MW4ERROR
            // and the overall MWERROR become 1, and MW1 stays 0.
            row["MW4"] = line.Substring(0, 27) + "A";
            row["JQBH"] = "499123456789";
            InterValidator.ValidateMWJQBH(row);
            Assert.Equal("1", row["MW4ERROR"]);
            Assert.Equal("1", row["MWERROR"]);
            Assert.Equal("0", row["MW1ERROR"]);

            row = ValidationRow();
            foreach (string mw in new string[] { "MW1", "MW2", "MW3", "MW4" }) row[mw] = line;
            // With a twelve-character machine number, the four 28-character lines and the number
            // itself all pass.
            row["JQBH"] = "499123456789";
            InterValidator.ValidateMWJQBH(row);
            Assert.Equal("0", row["MWERROR"]);
            Assert.Equal("0", row["JQBHERROR"]);

            // Without a machine number the cipher lines are 21 or 27 long.
            row = ValidationRow();
            foreach (string mw in new string[] { "MW1", "MW2", "MW3", "MW4" }) row[mw] = line;
            // JQBH is left DBNull here, so the same 28-character lines that passed above now set
            // MWERROR.
            InterValidator.ValidateMWJQBH(row);
            Assert.Equal("1", row["MWERROR"]);
        }

        [Fact]
        public void ServiceVenueAccountIsRecognisedByItsServiceCode()
        {
            DataRow account = manager.DataSetManager.DataTableAccount.NewRow();
            account["ZH"] = "F04";
            account["FWSDM"] = "04";
            manager.DataSetManager.DataTableAccount.Rows.Add(account);
            DataRow other = manager.DataSetManager.DataTableAccount.NewRow();
            other["ZH"] = "F01";
            other["FWSDM"] = "01";
            manager.DataSetManager.DataTableAccount.Rows.Add(other);

            DataRow invoice = ValidationRow();
            invoice["ZHH"] = "F04";
            // The test expects the result to follow the FWSDM of the account whose ZH matches the
            // invoice's ZHH. F04 has FWSDM 04 and gives true, while F01 has 01 and gives false.
            Assert.True(BaseValidator.FWS04(invoice));
            invoice["ZHH"] = "F01";
            Assert.False(BaseValidator.FWS04(invoice));
        }
    }
}
