/*
 * Holds one account group: its CA settings, its caption and a Hashtable of Account objects keyed
 * by Dzbszhh. The group directory lies under the manager's DataDirectory in the Single version and
 * under SharePath otherwise, and the directory getters create the folders on first use.
 * Deserialize and Serialize move CAPath, CAXLH, OnlyThisCA, FixedURL and the caption to and from
 * GroupConfig.xml in that directory. AddAccount and DeleteAccount keep the group's table and the
 * manager's AccountHashtable in step and, in the Single version, manage each account's database
 * file or directory.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading;

using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.CA;
using Prisavex.Ralnevio.Manager;

using Prisavex.Ralnevio.ScannerBase;

namespace Prisavex.Ralnevio.Manager.HY
{
	/// <summary>
	/// 信用证书组
	/// </summary>
	public class Group
	{
		/// <summary>
		/// These are static fields rather than constants, so they can be reassigned at run time;
		/// GroupCaption compares against DefaultGroupName to choose its fallback.
		/// </summary>
		public static string DefaultGroupName = "DefaultGroup";
		public static string DefaultGroupCaption = "默认组";
		public const string ValueMemberString = "GroupName";
		public const string DisplayMemberString = "GroupCaption";
		public string CAXLH;
		public string FixedURL;
		public bool OnlyThisCA = false;
		/// <summary>
		/// CAType, SWJGCAFile, SJS and SJSQM are neither written by Serialize nor read by
		/// Deserialize, so they last only as long as this object.
		/// </summary>
		public CALoadType CAType;
		public string CAPath;
		public string SWJGCAFile;

		public string SJS;
		public string SJSQM;

		private string groupName;
		private string groupCaption;
		private Account oneAccount;
		/// <summary>
		/// Keyed by account.Dzbszhh; AddAccount and DeleteAccount update it together with the
		/// manager's AccountHashtable.
		/// </summary>
		public Hashtable Accounts;

		public Group()
		{
			Accounts = new Hashtable();
		}

		/// <summary>
		/// For a USB CA the marker string "USB" is returned instead of a path; CertFileName has no
		/// such branch and always points into CADirectory.
		/// </summary>
		public string KeyFileName
		{
			get
			{
				if(CAType == CALoadType.USB)
					return "USB";
				else
					return Path.Combine(CADirectory, "UserKey.key");
			}
		}

		public string CertFileName
		{
			get
			{
				return Path.Combine(CADirectory, "UserCert.der");
			}
		}

		public string GroupName
		{
			get
			{
				return groupName;
			}
			set
			{
				groupName = value;
			}
		}

		/// <summary>
		/// Falls back when the caption is null or empty: for example, GroupName "DefaultGroup" with
		/// no caption gives "默认组", and GroupName "A" gives "A".
		/// </summary>
		public string GroupCaption
		{
			get
			{
				if(groupCaption == null || groupCaption.Length == 0)
					if(GroupName == DefaultGroupName)
						return DefaultGroupCaption;
					else
						return GroupName;
				else
					return groupCaption;
			}
			set
			{
				groupCaption = value;
			}
		}

		/// <summary>
		/// Picks the first account the Hashtable enumerates, whose order is not defined, and caches
		/// it. It picks again only when the cached account has been removed and others remain, so
		/// once Accounts is empty a previously cached account is still returned.
		/// </summary>
		public Account OneAccount
		{
			get
			{
				if(oneAccount == null)
				{
					if(Accounts.Count > 0)
					{
						IEnumerator ie = Accounts.Values.GetEnumerator(); 
						ie.MoveNext(); 
						oneAccount = ie.Current as Account;
					}
				}
				else if(!Accounts.ContainsValue(oneAccount) && Accounts.Count > 0)
				{
					IEnumerator ie = Accounts.Values.GetEnumerator(); 
					ie.MoveNext(); 
					oneAccount = ie.Current as Account;
				}
				return oneAccount;
			}
		}

		/// <summary>
		/// Each read checks for the directory and may create it, so even path lookups such as
		/// CADirectory or configFileName touch the file system.
		/// </summary>
		public string GroupDirectory
		{
			get
			{
				string groupDir = Path.Combine(manager.DataDirectory, GroupName);
				if(manager.VersionType != VersionType.Single)
					groupDir = Path.Combine(manager.SharePath, GroupName);
				if(!Directory.Exists(groupDir))
					Directory.CreateDirectory(groupDir);
				return groupDir;
			}
		}

		private string configFileName
		{
			get
			{
				return Path.Combine(GroupDirectory, "GroupConfig.xml");
			}
		}

		public string CADirectory
		{
			get
			{
				string dir = Path.Combine(GroupDirectory, "CA");
				if(!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				return dir;
			}
		}

		private Manager hyManager
		{
			get
			{
				return Manager.GetManagerInstance();
			}
		}

		private Prisavex.Ralnevio.Manager.Manager manager
		{
			get
			{
				return Prisavex.Ralnevio.Manager.Manager.GetManagerInstance();
			}
		}

		public void Deserialize()
		{
			if(File.Exists(configFileName))
			{
				try
				{
					// Reads with the system default encoding, the same encoding Serialize names in
					// the XML declaration.
					StreamReader sr = new StreamReader(this.configFileName, System.Text.Encoding.Default);
					string strFile;
					try
					{strFile = sr.ReadToEnd(); sr.Close();}
					finally
					{sr.Close();}

					// Begin Deserialize strFile
					XmlDocument doc = new XmlDocument();
					// A null XmlResolver keeps the parser from fetching any external DTD or entity
					// the file refers to.
					doc.XmlResolver = null;
					doc.LoadXml(strFile);

					CAPath = StaticLib.DereializeElement(doc.DocumentElement, "/GroupConfig/CAPath");
					CAXLH = StaticLib.DereializeElement(doc.DocumentElement, "/GroupConfig/CAXLH");
					OnlyThisCA = StaticLib.ParseBooleanString(StaticLib.DereializeElement(doc.DocumentElement, "/GroupConfig/OnlyThisCA"), true);
					GroupCaption = StaticLib.DereializeElement(doc.DocumentElement, "/GroupConfig/GroupCaption");
					FixedURL = StaticLib.DereializeElement(doc.DocumentElement, "/GroupConfig/FixedURL");

					XmlNode node = doc.DocumentElement.SelectSingleNode("/GroupConfig/Wz");
					
				}
				catch
				{
					// Any read or parse failure rewrites the file from the current in-memory
					// fields, replacing the unreadable config; fields already assigned before the
					// failure keep their new values.
					this.Serialize();
				}

			}

		}

		public void BeginSerialize()
		{
			// Runs Serialize on a new thread and returns at once; nothing waits for it, and an
			// exception there never reaches the caller.
			ThreadStart ts = new ThreadStart(Serialize);
			Thread td = new Thread(ts);
			td.Start();
		}

		public void Serialize()
		{
			// Serialize Begin
			XmlDocument doc = new XmlDocument();
			XmlElement elRoot = doc.CreateElement("GroupConfig");
			doc.AppendChild(elRoot);

			XmlDeclaration xmldecl;
			xmldecl = doc.CreateXmlDeclaration("1.0", Encoding.Default.BodyName, null);
			doc.InsertBefore(xmldecl, elRoot);

			XmlComment comment = doc.CreateComment("系统设置");
			doc.InsertBefore(comment, elRoot);

			XmlElement el;
			el = doc.CreateElement("CAPath");
			el.InnerText = CAPath;
			elRoot.AppendChild(el);

			el = doc.CreateElement("CAXLH");
			el.InnerText = CAXLH;
			elRoot.AppendChild(el);

			el = doc.CreateElement("OnlyThisCA");
			el.InnerText = OnlyThisCA.ToString();
			elRoot.AppendChild(el);

			el = doc.CreateElement("FixedURL");
			el.InnerText = FixedURL;
			elRoot.AppendChild(el);

			// The element name comes from DisplayMemberString ("GroupCaption"), which matches the
			// path Deserialize reads. It is written through the getter, so a fallback caption is
			// saved as if it were a real caption.
			el = doc.CreateElement(HY.Group.DisplayMemberString);
			el.InnerText = GroupCaption;
			elRoot.AppendChild(el);

			// Save File
			doc.Save(configFileName);
		}

		public void AddAccount(Account account)
		{
			// The manager table is updated first: Hashtable.Add throws ArgumentException on a
			// duplicate Dzbszhh, so a duplicate there leaves the group untouched, while a
			// duplicate only in Accounts leaves the account in the manager table.
			hyManager.AccountHashtable.Add(account.Dzbszhh, account);
			Accounts.Add(account.Dzbszhh, account);
			account.Group = this;
			account.RootDirectory = Path.Combine(GroupDirectory, account.Dzbszhh);

			

			// In the Single version the template database is extracted once from the ScannerBase
			// assembly's embedded resource into ConfigDirectory, then copied over any existing
			// HYRZ.mdb in the account's DataDirectory.
			if(manager.VersionType == VersionType.Single)
			{
				string templateDBFilePath = Path.Combine(manager.ConfigDirectory, "HYRZ.mdb");
				if(!File.Exists(templateDBFilePath))
				{
					FileStream fs = new FileStream(templateDBFilePath, FileMode.Create);
					Stream resourceSteam = typeof(Scanner).Assembly.GetManifestResourceStream("Prisavex.Ralnevio.ScannerBase.HYRZ.mdb");
					byte[] bytes = new byte[resourceSteam.Length];
					resourceSteam.Read(bytes, 0, bytes.Length);
					fs.Write(bytes,0, bytes.Length);
					fs.Close();

				}		
				File.Copy(templateDBFilePath, Path.Combine(account.DataDirectory, "HYRZ.mdb"), true);

			}

		}

		public void DeleteAccount(Account account)
		{
			// Cleanup runs before the account leaves both tables. InvoiceData is used only outside
			// the Single version, and the account's directory is deleted only in the Single
			// version.
			if(manager.VersionType != VersionType.Single)
			{
				InvoiceData invoiceData = new InvoiceData();
				invoiceData.DeleteAccount(account.Dzbszhh);
			}
			hyManager.DataSetManager.DeleteAccount(account.Dzbszhh);
			manager.HttpClient.UnInitialLogin(account.Dzbszhh);
			hyManager.AccountHashtable.Remove(account.Dzbszhh);
			Accounts.Remove(account.Dzbszhh);
			if(manager.VersionType == VersionType.Single)
			{
				if(Directory.Exists(account.RootDirectory))
				{
					StaticLib.DeleteDirectory(account.RootDirectory);
				}
			}

		}





	}
}
