/*
 * Flags a data row's JQBH as wrong when it disagrees with MW1, the MW1 value read after
 * BaseValidator.ValidateMW runs on the row; rows passing BaseValidator.HZFWFP, or already flagged,
 * are left as they are.
 */
using System.Data;

using Prisavex.Ralnevio.Manager;

namespace Prisavex.Ralnevio.Validation
{
	public class InterValidator
	{
		#region methods

		public InterValidator()
		{
		}

		public static void ValidateMWJQBH(DataRow dataRow)
		{
			if (BaseValidator.HZFWFP(dataRow))
				return;

			if (dataRow["JQBHERROR"] as string == "1" || dataRow["MWERROR"] as string == "1")
				return;

			string jqbh = dataRow["JQBH"] as string;
			string mw = dataRow["MW"] as string;
			BaseValidator.ValidateMW(dataRow, (jqbh != null && jqbh.Length > 0) ? new int[] { 28 } : new int[] { 21, 27 });

			string mw1 = dataRow["MW1"] as string;

			dataRow["JQBHERROR"] = "0";
			dataRow["JQBHERRORMESSAGE"] = string.Empty;

			// A 28-character MW1 requires a 12-character JQBH, so a 3-character JQBH errors; any
			// other MW1 requires JQBH to be empty.
			int length = (mw1 != null && mw1.Length == 28) ? 12 : 0;
			if ((length == 0 && jqbh != null && jqbh.Length > 0) ||
				(length > 0 && (jqbh == null || jqbh.Length != length)))
			{
				dataRow["JQBHERROR"] = "1";
				dataRow["JQBHERRORMESSAGE"] = "机器编号有误！";
			}
		}

		#endregion
	}
}
