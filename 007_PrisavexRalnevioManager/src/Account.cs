using System.Data;
using System.IO;
using Prisavex.Ralnevio.Manager.HY;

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
            string dir = Path.Combine(RootDirectory, name);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
