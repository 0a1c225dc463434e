using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Prisavex.Ralnevio.Data;
using Prisavex.Ralnevio.Data.XTCS;
using Prisavex.Ralnevio.Manager.HY;
using Prisavex.Ralnevio.Net;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.Manager
{
    /// <summary>
    /// 管理者：程序的设置、数据库、组和帐户，以及当前选中的组和帐户
    /// </summary>
    public class Manager
    {
        private static Manager instance;

        private Account currentAccount;
        private Group currentGroup;
        private TimeSpan serverTimeOffset = TimeSpan.Zero;

        public VersionType VersionType = VersionType.Single;
        public DataBaseType DBType = DataBaseType.Access;
        public string ConnectionString;
        public bool RunAsProxy;

        public string ConfigDirectory;
        public string DataDirectory;
        public string SharePath;

        public LocalSetting LocalSetting;
        public DataSetManager DataSetManager = new DataSetManager();

        /// <summary>
        /// The groups, each holding its accounts.
        /// </summary>
        public ArrayList Groups = new ArrayList();

        /// <summary>
        /// Every account, by Dzbszhh.
        /// </summary>
        public Hashtable AccountHashtable = new Hashtable();

        /// <summary>
        /// 服务器参数 (FJCS)
        /// </summary>
        public Hashtable FJCSHashtable = new Hashtable();

        public Prisavex.Ralnevio.Net.HttpClient HttpClient = new Prisavex.Ralnevio.Net.HttpClient();

        /// <summary>
        /// 操作员号
        /// </summary>
        public string CZH = "manager";

        /// <summary>
        /// 认证期限（天）：开票日期在此之内的发票可以认证
        /// </summary>
        public int TS = 180;

        // 台帐各页的数据是否仍然有效；无效时该页重新加载
        public bool TZWFSDataValid;
        public bool TZWSHZDataValid;
        public bool TZRZWTGDataValid;
        public bool TZRZTGDataValid;
        public bool TZQTFPDataValid;
        public bool TZCLZTDataValid;
        public bool TZCXDataValid;

        public event EventHandler OnAccountSelectChanged;
        public event EventHandler OnGroupSelectChanged;
        public event EventHandler OnNewAccount;

        /// <summary>
        /// Reads Config/VersionSetting.xml and Config/LocalSetting.xml beside the exe's folder,
        /// then the groups and accounts from the database.
        /// </summary>
        public Manager()
        {
            string root = new DirectoryInfo(Application.StartupPath).Parent.FullName;
            ConfigDirectory = Path.Combine(root, "Config");
            DataDirectory = Path.Combine(root, "Data");
            if (!Directory.Exists(DataDirectory))
                Directory.CreateDirectory(DataDirectory);
            SharePath = DataDirectory;
            ReadVersionSetting(Path.Combine(ConfigDirectory, "VersionSetting.xml"));
            LocalSetting.DeSerial(Path.Combine(ConfigDirectory, "LocalSetting.xml"), out LocalSetting);
            // The database layer asks for the instance while the groups load.
            if (instance == null)
                instance = this;
            LoadGroups();
        }

        public static Manager GetManagerInstance()
        {
            if (instance == null)
                instance = new Manager();
            return instance;
        }

        /// <summary>
        /// Forgets the instance, so that the next GetManagerInstance reads the settings and the
        /// database anew (after a restore).
        /// </summary>
        internal static void ReleaseManagerInstance()
        {
            instance = null;
        }

        public Account CurrentAccount
        {
            get { return currentAccount; }
            set
            {
                currentAccount = value;
                // 台帐各页的数据属于原来的帐户
                TZWFSDataValid = TZWSHZDataValid = TZRZWTGDataValid = TZRZTGDataValid = false;
                TZQTFPDataValid = TZCLZTDataValid = TZCXDataValid = false;
                if (OnAccountSelectChanged != null)
                    OnAccountSelectChanged(this, EventArgs.Empty);
            }
        }

        public Group CurrentGroup
        {
            get { return currentGroup; }
        }

        /// <summary>
        /// Sets the current group and tells the listeners which control made the change.
        /// </summary>
        public void SetCurrentGroup(object sender, Group group)
        {
            currentGroup = group;
            if (OnGroupSelectChanged != null)
                OnGroupSelectChanged(sender, EventArgs.Empty);
        }

        public bool IsDefaultGroup(string groupName)
        {
            return groupName == Group.DefaultGroupName;
        }

        /// <summary>
        /// 服务器时间：本机时钟加上与服务器的差
        /// </summary>
        public DateTime ServerTime
        {
            get { return DateTime.Now + serverTimeOffset; }
            set { serverTimeOffset = value - DateTime.Now; }
        }

        public DateTime ServerDate
        {
            get { return ServerTime.Date; }
        }

        /// <summary>
        /// Adds an account made in the program to its group and tells the views; sender of
        /// OnNewAccount is the account.
        /// </summary>
        public void NewAccount(Group group, Account account)
        {
            group.AddAccount(account);
            if (OnNewAccount != null)
                OnNewAccount(account, EventArgs.Empty);
        }

        /// <summary>
        /// VersionType 0/1/2 is single user, proxy or multi user; the optional Edition names a
        /// VersionType for the local editions. CurrentType picks the connectionString element.
        /// </summary>
        private void ReadVersionSetting(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            switch (doc.SelectSingleNode("/VersionSetting/VersionType").InnerText)
            {
                case "1":
                    VersionType = VersionType.Manage;
                    RunAsProxy = true;
                    break;
                case "2":
                    VersionType = VersionType.NetWork;
                    break;
                default:
                    VersionType = VersionType.Single;
                    break;
            }
            XmlNode edition = doc.SelectSingleNode("/VersionSetting/Edition");
            if (edition != null && edition.InnerText.Length > 0)
                VersionType = (VersionType)Enum.Parse(typeof(VersionType), edition.InnerText);
            XmlNode share = doc.SelectSingleNode("/VersionSetting/SharePath");
            if (share != null && share.InnerText.Length > 0)
                SharePath = share.InnerText;

            string currentType = doc.SelectSingleNode("/VersionSetting/DBConfig/CurrentType").InnerText;
            XmlNode connection = doc.SelectNodes("/VersionSetting/DBConfig/connectionString").Item(int.Parse(currentType));
            switch (currentType)
            {
                case "1":
                    DBType = DataBaseType.SqlServer;
                    ConnectionString = JoinParameters(connection);
                    break;
                case "2":
                    DBType = DataBaseType.Oracle;
                    ConnectionString = JoinParameters(connection);
                    break;
                default:
                    DBType = DataBaseType.Access;
                    string path = Path.Combine(Application.StartupPath, connection.SelectSingleNode("Path").InnerText);
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetFullPath(path) + ";";
                    break;
            }
        }

        /// <summary>
        /// "name=value;" for each parameter element (first attribute the name, second the value).
        /// </summary>
        private static string JoinParameters(XmlNode connection)
        {
            string result = "";
            foreach (XmlNode parameter in connection.SelectNodes("parameters/parameter"))
                result += parameter.Attributes.Item(0).InnerText + "=" + parameter.Attributes.Item(1).InnerText + ";";
            return result;
        }

        /// <summary>
        /// Builds the groups from ZHZ and puts each ZHXX account into the groups ZHZ_CY names;
        /// accounts in no group, and a missing default group, go to the default group.
        /// </summary>
        private void LoadGroups()
        {
            DataSetManager.LoadAccounts();
            Hashtable groupsByName = new Hashtable();
            foreach (DataRow row in DataSetManager.DataTableGroup.Rows)
            {
                Group group = new Group();
                group.GroupName = row[DataTableGroup.ColumnBH] as string;
                group.GroupCaption = row[DataTableGroup.ColumnZM] as string;
                group.CAXLH = row[DataTableGroup.ColumnCAXH] as string;
                group.OnlyThisCA = DataSetManager.DataTableGroup.GetZDCABZ(row[DataTableGroup.ColumnZDCABZ] as string);
                group.CAType = DataSetManager.DataTableGroup.GetWJCABZ(row[DataTableGroup.ColumnWJCABZ] as string);
                Groups.Add(group);
                groupsByName[group.GroupName] = group;
            }
            if (!groupsByName.ContainsKey(Group.DefaultGroupName))
            {
                Group defaultGroup = new Group();
                defaultGroup.GroupName = Group.DefaultGroupName;
                Groups.Insert(0, defaultGroup);
                groupsByName[defaultGroup.GroupName] = defaultGroup;
            }
            foreach (DataRow row in DataSetManager.DataTableAccount.Rows)
            {
                Account account = new Account(row);
                DataRow[] members = DataSetManager.DataTableZHZCY.Select(DataTableZHZCY.ColumnZH + "='" + account.Dzbszhh.Replace("'", "''") + "'");
                Group group = members.Length > 0 ? groupsByName[members[0][DataTableZHZCY.ColumnBH]] as Group : null;
                group = group ?? (Group)groupsByName[Group.DefaultGroupName];
                // A second Manager (FormProxyRZQKQD makes one to list the groups) keeps its accounts to
                // itself: only the instance's go into its AccountHashtable and get folders.
                if (instance == this) group.AddAccount(account); else group.Accounts.Add(account.Dzbszhh, account);
            }
            foreach (Group group in Groups)
                group.Deserialize();
        }

        #region 认证错误代码

        /// <summary>
        /// 错误代码 CWDM 依次为下列字段各给一位，'1' 表示该字段与密文不符
        /// </summary>
        private static readonly string[] ErrorCodeFields = new string[] {
            "FPDM", "FPHM", "GFSBH", "XFSBH", "JE", "SE", "KPRQ", "MW" };

        /// <summary>
        /// 认证未通过发票的错误代码 cwdm 是否标出字段 field 有错
        /// </summary>
        public static bool FieldHasError(string cwdm, string field)
        {
            int index = Array.IndexOf(ErrorCodeFields, field);
            return cwdm != null && index >= 0 && index < cwdm.Length && cwdm[index] == '1';
        }

        #endregion

        #region 税务服务器：发送数据和收取回执

        private TypeWzdm wz;

        /// <summary>
        /// 税务服务器网站：Config/XTCS.xml 里的 Wz（服务器列表和权值）；ServerURL 是连通的那一个
        /// </summary>
        public TypeWzdm WZ
        {
            get
            {
                if (wz == null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(StaticLib.GetFileContent(Path.Combine(ConfigDirectory, "XTCS.xml")));
                    wz = TypeWzdm.Deserialize(doc.SelectSingleNode("/XTCS/Wz"));
                }
                return wz;
            }
        }

        /// <summary>
        /// 帐户组用USB证书：证书只初始化一次，随机数签名由组保存（Group.SJS/SJSQM）
        /// </summary>
        public bool InitialUSBOnce;

        /// <summary>
        /// 税务机关的证书：发送数据的数字信封发给它，回执的签名用它验证
        /// </summary>
        public string SWJGCertFile
        {
            get { return Path.Combine(ConfigDirectory, "SWJGCert.der"); }
        }

        /// <summary>
        /// 连接税务服务器（fixedUrl 不空时只连它，否则按服务器列表的权值），并同步服务器时间；
        /// 连不通时抛出 WebException
        /// </summary>
        public DateTime ConnectServer(string fixedUrl)
        {
            if (HttpClient.Config == null)
                HttpClient.Config = new HttpConfig();
            ServerTime = WZ.CheckURLList(fixedUrl, HttpClient);
            return ServerTime;
        }

        #endregion
    }
}
