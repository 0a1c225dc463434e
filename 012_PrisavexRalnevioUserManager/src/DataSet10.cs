using System.Data;

namespace Prisavex.Ralnevio.UserManager
{
	/// <summary>
	/// 多机用户操作员管理的数据集：表 userManager1 是操作员列表（编号、姓名、权限）。
	/// FormMultiUserManager 读库时另用 Fill 加入表 bhxm、qx。
	/// </summary>
	public class DataSet10 : DataSet
	{
		public DataSet10()
		{
			this.DataSetName = "DataSet10";
			DataTable userManager1 = new DataTable("userManager1");
			userManager1.Columns.Add("BH", typeof(string));
			userManager1.Columns.Add("XM", typeof(string));
			userManager1.Columns.Add("QX", typeof(string));
			this.Tables.Add(userManager1);
		}
	}
}
