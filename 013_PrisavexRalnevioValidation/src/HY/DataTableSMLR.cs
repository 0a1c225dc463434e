/*
 * Holds manually entered invoices as rows of a DataTable named SMLR, where each checked field gets
 * an ERROR flag column and an ERRORMESSAGE column. Most Validate methods first reset their field
 * to "0" with an empty message, then set "1" or "2" with a message when a check fails.
 * ValidateData runs the field checks in a fixed order. ValidateDatabase then looks for a duplicate
 * in table DKL, and it skips that lookup when the code or number is already flagged "1". The
 * Is/Get methods read back the flags set by those checks.
 */
using System;
using System.Collections;
using System.Data;
using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.Validation.HY
{
	/// <summary>
	/// 手工录入（修改）发票的校验记录：票面字段，每个字段配一对 xxERROR（"0" 无误，"1" 有误，
	/// "2" 可能有误）和 xxERRORMESSAGE。
	/// </summary>
	public class DataTableSMLR : DataTable
	{
		/// <summary>
		/// 有错误标志的字段
		/// </summary>
		private static readonly string[] checkedFields = new string[] {
			"FPDM", "FPHM", "GFSBH", "XFSBH", "JE", "SE", "KPRQ", "MW1", "MW2", "MW3", "MW4", "MW", "FPZLDM", "JQBH" };

		/// <summary>
		/// 认得的发票种类代码
		/// </summary>
		private static readonly string[] fpzldmList = new string[] { "01", "02", "04", "08", "09" };

		public DataTableSMLR()
			: base("SMLR")
		{
			foreach (string name in new string[] { "ZHH", "SY", "GFSBH", "XFSBH", "FPDM", "FPHM", "MW1", "MW2", "MW3", "MW4", "MW", "FPZLDM", "JQBH", "TPWJM" })
				this.Columns.Add(name, typeof(string));
			this.Columns.Add("JE", typeof(decimal));
			this.Columns.Add("SE", typeof(decimal));
			this.Columns.Add("KPRQ", typeof(DateTime));
			this.Columns.Add("LRSJ", typeof(DateTime));
			this.Columns.Add("HZFW", typeof(int));
			// Only fields in checkedFields get a flag pair. ZHH, SY, TPWJM, LRSJ and HZFW have
			// none, so GetErrorList never reports on them.
			foreach (string field in checkedFields)
			{
				this.Columns.Add(field + "ERROR", typeof(string));
				this.Columns.Add(field + "ERRORMESSAGE", typeof(string));
			}
		}

		private static void SetError(DataRow dataRow, string field, string error, string message)
		{
			dataRow[field + "ERROR"] = error;
			dataRow[field + "ERRORMESSAGE"] = message;
		}

		public void ValidateFPDM(DataRow dataRow)
		{
			// The reset matters when a row is checked again after an edit: without it, an old "1"
			// would stay after the value is fixed.
			SetError(dataRow, "FPDM", "0", string.Empty);
			// The code passes when either the 10-length check or the 12-length check passes.
			if (!BaseValidator.ValidateNumber(10, dataRow["FPDM"] as string) && !BaseValidator.ValidateNumber(12, dataRow["FPDM"] as string))
				SetError(dataRow, "FPDM", "1", "发票代码有误！");
		}

		public void ValidateFPHM(DataRow dataRow)
		{
			BaseValidator.ValidateFPHM(dataRow);
		}

		/// <summary>
		/// 购方识别号：15 到 20 位字母或数字；与帐户的纳税人识别号不同时可能有误
		/// </summary>
		public void ValidateGFSBH(DataRow dataRow)
		{
			SetError(dataRow, "GFSBH", "0", string.Empty);
			string gfsbh = dataRow["GFSBH"] as string;
			if (!IsTaxNumber(gfsbh))
			{
				SetError(dataRow, "GFSBH", "1", "购方识别号有误！");
				return;
			}
			// The "2" warning is raised only when a current account exists and has a non-empty
			// Nsrsbm. With no account, a well-formed number stays at "0".
			Account account = Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().CurrentAccount;
			if (account != null && account.Nsrsbm != null && account.Nsrsbm.Length > 0 && account.Nsrsbm != gfsbh)
				SetError(dataRow, "GFSBH", "2", "购方识别号与本帐户的纳税人识别号不同！");
		}

		public void ValidateXFSBH(DataRow dataRow)
		{
			SetError(dataRow, "XFSBH", "0", string.Empty);
			string xfsbh = dataRow["XFSBH"] as string;
			if (!IsTaxNumber(xfsbh))
				SetError(dataRow, "XFSBH", "1", "销方识别号有误！");
			else if (xfsbh == dataRow["GFSBH"] as string)
				SetError(dataRow, "XFSBH", "2", "销方识别号与购方识别号相同！");
		}

		private static bool IsTaxNumber(string value)
		{
			// Lengths 15 through 20 are inclusive. char.IsLetterOrDigit also accepts non-ASCII
			// letters, so Chinese characters count as valid.
			if (value == null || value.Length < 15 || value.Length > 20)
				return false;
			foreach (char c in value)
				if (!char.IsLetterOrDigit(c))
					return false;
			return true;
		}

		public void ValidateJE(DataRow dataRow)
		{
			SetError(dataRow, "JE", "0", string.Empty);
			// DBNull fails the decimal test, so an empty amount is an error, and zero is an error
			// too.
			if (!(dataRow["JE"] is decimal) || (decimal)dataRow["JE"] <= 0)
				SetError(dataRow, "JE", "1", "金额有误！");
		}

		/// <summary>
		/// 税额不能为负，不能大于金额
		/// </summary>
		public void ValidateSE(DataRow dataRow)
		{
			SetError(dataRow, "SE", "0", string.Empty);
			// When JE is empty, only the sign of SE is checked. SE equal to JE passes: with JE
			// 100, SE 100 is fine and SE 100.01 gives "1".
			if (!(dataRow["SE"] is decimal) || (decimal)dataRow["SE"] < 0
				|| (dataRow["JE"] is decimal && (decimal)dataRow["SE"] > (decimal)dataRow["JE"]))
				SetError(dataRow, "SE", "1", "税额有误！");
		}

		/// <summary>
		/// 开票日期不能晚于录入日期；超过认证期限（管理者的 TS 天）的可能有误
		/// </summary>
		public void ValidateKPRQ(DataRow dataRow)
		{
			SetError(dataRow, "KPRQ", "0", string.Empty);
			if (!(dataRow["KPRQ"] is DateTime))
			{
				SetError(dataRow, "KPRQ", "1", "开票日期有误！");
				return;
			}
			// Only dates are compared; times of day are dropped. With TS 180, an invoice entered
			// 181 days after issue gets "2", while 180 days passes because the test is strictly
			// less-than.
			DateTime kprq = ((DateTime)dataRow["KPRQ"]).Date;
			DateTime lrsj = dataRow["LRSJ"] is DateTime ? ((DateTime)dataRow["LRSJ"]).Date : DateTime.Today;
			if (kprq > lrsj)
				SetError(dataRow, "KPRQ", "1", "开票日期晚于录入日期！");
			else if (kprq.AddDays(Prisavex.Ralnevio.Manager.Manager.GetManagerInstance().TS) < lrsj)
				SetError(dataRow, "KPRQ", "2", "开票日期已超过认证期限！");
		}

		/// <summary>
		/// 密文四行，每行 21 或 27 个字符（四行一样长）
		/// </summary>
		public void ValidateMW(DataRow dataRow)
		{
			BaseValidator.ValidateMW(dataRow, new int[] { 21, 27 });
		}

		public void ValidateFPZL(DataRow dataRow)
		{
			SetError(dataRow, "FPZLDM", "0", string.Empty);
			string fpzldm = dataRow["FPZLDM"] as string;
			// A null or empty type code passes. Only a non-empty code outside fpzldmList is
			// flagged.
			if (fpzldm != null && fpzldm.Length > 0 && Array.IndexOf(fpzldmList, fpzldm) < 0)
				SetError(dataRow, "FPZLDM", "1", "发票种类有误！");
		}

		/// <summary>
		/// 全部字段的校验
		/// </summary>
		public void ValidateData(DataRow dataRow)
		{
			// RowError is cleared here because IsRowError also counts it. ValidateDatabase does
			// not clear it.
			dataRow.RowError = string.Empty;
			ValidateFPDM(dataRow);
			ValidateFPHM(dataRow);
			ValidateGFSBH(dataRow);
			ValidateXFSBH(dataRow);
			ValidateJE(dataRow);
			ValidateSE(dataRow);
			ValidateKPRQ(dataRow);
			ValidateMW(dataRow);
			ValidateFPZL(dataRow);
		}

		/// <summary>
		/// 与底账对照：帐户中已有同一发票代码、号码的另一张发票（索引码不同）为重号
		/// </summary>
		public void ValidateDatabase(DataRow dataRow)
		{
			// Before any check has run, the flags are DBNull, which reads as null, so the query
			// still runs.
			if (dataRow["FPHMERROR"] as string == "1" || dataRow["FPDMERROR"] as string == "1")
				return;
			DataBase db = DataBaseFactory.CreateDataBase();
			string sql = "SELECT COUNT(*) FROM DKL WHERE ZHH=" + db.ParameterToken + "ZHH AND FPDM=" + db.ParameterToken
				+ "FPDM AND FPHM=" + db.ParameterToken + "FPHM";
			// When the row has its own SY, matches with that same SY are excluded, so the row does
			// not count itself. DKL rows with a NULL SY still count. When SY is DBNull, every
			// matching row counts.
			bool hasSY = dataRow["SY"] is string;
			if (hasSY)
				sql += " AND (SY IS NULL OR SY<>" + db.ParameterToken + "SY)";
			DBCommandWrapper command = db.GetSqlStringCommandWrapper(sql);
			command.AddInParameter(db.ParameterToken + "ZHH", DbType.String, dataRow["ZHH"]);
			command.AddInParameter(db.ParameterToken + "FPDM", DbType.String, dataRow["FPDM"]);
			command.AddInParameter(db.ParameterToken + "FPHM", DbType.String, dataRow["FPHM"]);
			if (hasSY)
				command.AddInParameter(db.ParameterToken + "SY", DbType.String, dataRow["SY"]);
			if (Int32.Parse(db.ExecuteScalar(command).ToString()) > 0)
				SetError(dataRow, "FPHM", "1", "该发票已在台帐中！");
		}

		public bool IsRowError(DataRow dataRow)
		{
			return GetErrorList(dataRow, "1").Count > 0 || dataRow.RowError.Length > 0;
		}

		public ArrayList GetRowErrorList(DataRow dataRow)
		{
			return GetErrorList(dataRow, "1");
		}

		public bool IsRowPossibleError(DataRow dataRow)
		{
			return GetErrorList(dataRow, "2").Count > 0;
		}

		public ArrayList GetRowPossibleErrorList(DataRow dataRow)
		{
			return GetErrorList(dataRow, "2");
		}

		/// <summary>
		/// 错误标志为 error 的字段的错误信息（相同的只列一次）
		/// </summary>
		private static ArrayList GetErrorList(DataRow dataRow, string error)
		{
			ArrayList list = new ArrayList();
			// Messages come out in checkedFields order. Fields whose flag differs from error, or
			// is DBNull, are skipped. When two fields carry the same message, it is listed once.
			foreach (string field in checkedFields)
				if (dataRow[field + "ERROR"] as string == error)
				{
					string message = dataRow[field + "ERRORMESSAGE"] as string;
					if (message != null && !list.Contains(message))
						list.Add(message);
				}
			return list;
		}
	}
}
