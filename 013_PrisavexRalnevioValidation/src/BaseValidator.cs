/*
 * Validates fields of an invoice DataRow by writing "0"/"1" flags and message text into its paired
 * error columns, not by returning results. Each Validate method resets its own flags first, so a
 * row that is checked again loses old errors. ValidateJQBH and ValidateMW skip rows whose HZFW is
 * positive. ValidateMW also requires all four ciphertext fields to share one length, fixed by the
 * first field whose length appears in possibleLength.
 */
using System.Data;
using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.Validation
{
	public class BaseValidator
	{
		/// <summary>
		/// 校验发票号码
		/// </summary>
		/// <param name="dataRow">发票记录</param>
		public static void ValidateFPHM(DataRow dataRow)
		{
			// 初始化错误信息
			dataRow["FPHMERROR"] = "0";
			dataRow["FPHMERRORMESSAGE"] = string.Empty;

			// 校验发票号码
			if (!ValidateNumber(8, dataRow["FPHM"] as string))
			{
				dataRow["FPHMERROR"] = "1";
				dataRow["FPHMERRORMESSAGE"] = "发票号码有误！";
			}
		}

		/// <summary>
		/// 是否为回造发票
		/// </summary>
		/// <param name="dataRow">发票记录</param>
		/// <returns>是否为回造发票</returns>
		public static bool HZFWFP(DataRow dataRow)
		{
			// The as-cast gives null for DBNull or a non-int value, and null > 0 is false, so such
			// rows are not treated as HZFW rows.
			return (dataRow["HZFW"] as int? > 0);
		}

		/// <summary>
		/// 是否为服务场所企业
		/// </summary>
		/// <param name="dataRow">发票记录</param>
		/// <returns>结果</returns>
		public static bool FWS04(DataRow dataRow)
		{
			// Looks up the account row by the invoice's ZHH through the shared manager instance.
			DataRow accountDataRow = Manager.Manager.GetManagerInstance().DataSetManager.DataTableAccount.GetAccountRow(dataRow["ZHH"] as string);
			return (accountDataRow["FWSDM"] as string == "04");
		}

		/// <summary>
		/// 校验机器编号
		/// </summary>
		/// <param name="dataRow">发票记录</param>
		public static void ValidateJQBH(DataRow dataRow)
		{
			// 初始化
			dataRow["JQBHERROR"] = "0";
			dataRow["JQBHERRORMESSAGE"] = string.Empty;

			// 回造发票不用校验
			if (HZFWFP(dataRow))
			{
				return;
			}

			// 处理过滤
			var jqbh = dataRow["JQBH"] as string;
			// An empty or missing JQBH passes without an error, whereas FPHM must always be
			// exactly 8 digits.
			if (jqbh == null || jqbh.Length == 0)
			{
				return;
			}

			// 校验机器号码
			if (!ValidateNumber(12, jqbh))
			{
				dataRow["JQBHERROR"] = "1";
				dataRow["JQBHERRORMESSAGE"] = "机器编号有误！";
			}
		}

		/// <summary>
		/// 数字校验
		/// </summary>
		/// <param name="length">长度</param>
		/// <param name="number">数字</param>
		/// <returns>是否通过</returns>
		public static bool ValidateNumber(int length, string number)
		{
			// 长度处理过滤
			if (number == null || number.Length != length)
			{
				// For example, length 8 with "1234567" fails here before any character is scanned.
				return false;
			}

			// 遍历字符是否为数字
			for (int i = 0; i < number.Length; i++)
			{
				// char.IsDigit also accepts non-ASCII Unicode decimal digits.
				if (!char.IsDigit(number[i]))
				{
					return false;
				}
			}

			// 返回值
			return true;
		}
		
		/// <summary>
		/// 密文校验
		/// </summary>
		/// <param name="dataRow">发票记录</param>
		/// <param name="possibleLength">可能的加密长度</param>
		public static void ValidateMW(DataRow dataRow, int[] possibleLength)
		{
			// 初始化错误信息
			dataRow["MW1ERROR"] = "0";
			dataRow["MW2ERROR"] = "0";
			dataRow["MW3ERROR"] = "0";
			dataRow["MW4ERROR"] = "0";
			dataRow["MWERROR"] = "0";
			dataRow["MW1ERRORMESSAGE"] = string.Empty;
			dataRow["MW2ERRORMESSAGE"] = string.Empty;
			dataRow["MW3ERRORMESSAGE"] = string.Empty;
			dataRow["MW4ERRORMESSAGE"] = string.Empty;
			dataRow["MWERRORMESSAGE"] = string.Empty;

			// 回造发票不用校验密文
			if (dataRow["HZFW"] != System.DBNull.Value && (int)dataRow["HZFW"] > 0)
			{
				return;
			}

			// 检验字符集
			string[] mws = { dataRow["MW1"] as string, dataRow["MW2"] as string, dataRow["MW3"] as string, dataRow["MW4"] as string };
			string mwChars = "0123456789/*-+<>";

			// 校验密文
			int mwLength = -1;
			for (int i = 0; i < mws.Length; i++)
			{
				// Example: with possibleLength {84,108}, a 108-character MW1 fixes mwLength at
				// 108; an 84-character MW2 is in the list but does not match, so it falls through
				// to the error marking.
				if (mws[i] != null && System.Array.IndexOf(possibleLength, mws[i].Length) >= 0)
				{
					if (mwLength == -1)
					{
						mwLength = mws[i].Length;
					}
			
					if (mwLength == mws[i].Length)
					{
						int j = 0;
						for (; j < mwLength; j++)
						{
							if (mwChars.IndexOf(mws[i][j]) < 0)
							{
								break;
							}
						}
			
						// j reaches mwLength only when no character outside mwChars broke the
						// loop, and the continue skips the error marking.
						if (j == mwLength)
						{
							continue;
						}
					}
				}
			
				// 密文错误
				dataRow["MW" + (i + 1).ToString() + "ERROR"] = "1";
				dataRow["MW" + (i + 1).ToString() + "ERRORMESSAGE"] = "密文有误！";
				// Any failing field sets the combined flag, and no later field clears it.
				dataRow["MWERROR"] = "1";
				dataRow["MWERRORMESSAGE"] = "密文有误！";
			}
		}
	}
}
