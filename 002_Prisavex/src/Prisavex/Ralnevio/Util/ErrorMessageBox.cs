/*
 * Reads error entries from an XML file into a static table keyed by each entry's Id, and shows an
 * error by id and text in a modal form. The table is built on the first read of ErrorMessageList,
 * so the file-name setters only take effect if set before that read.
 */
using System.Collections;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.Util
{
	/// <summary>
	/// 错误信息显示类
	/// </summary>
	public class ErrorMessageBox
	{
		/// <summary>
		/// Stays null until an ErrMsg with a non-empty Id is added, so the getter tries loading
		/// again on every read while it is null.
		/// </summary>
		private static Hashtable errorMessageList = null;		//错误信息集合
		private static string errerMessageFileName;				//错误信息的配置文件
		private static string xslFileName;						//配置信息转换样式表
		
		#region	属性

		public static string ErrorMessageFileName
		{
			set
			{
				errerMessageFileName = value;
			}
		}

		public static string XslFileName
		{
			set
			{
				xslFileName = value;
			}
		}

		public static Hashtable ErrorMessageList
		{
			get
			{
				if (errorMessageList == null)
				{
					try
					{
						string configName;						//配置文件名
						//如果没有定义配置文件名则在程序所在目录寻找错误配置文件
						if (errerMessageFileName == null || errerMessageFileName.Length == 0)
							configName = Application.StartupPath + @"\ErrorMessage.xml";
						else
							configName = errerMessageFileName;	//使用自定义的配置文件
						//如果文件不存在则返回
						if (!File.Exists(configName))
							return null;
						//确认样式表文件所在的目录
						if (!File.Exists(xslFileName))
						{
							// If neither the set style sheet nor this fallback exists, the getter
							// returns null without reading the messages.
							if (File.Exists(Application.StartupPath + @"\Prisavex.Ralnevio.Style.ShowError.xsl"))
								xslFileName = Application.StartupPath + @"\Prisavex.Ralnevio.Style.ShowError.xsl";
							else
								return null;
						}
						
						//读取所有的错误信息
						XmlDocument doc = new XmlDocument();
						// With no resolver, external resources such as a DTD named by the file are
						// not fetched while loading.
						doc.XmlResolver = null;
						doc.Load(configName);
						XmlElement root = doc.DocumentElement;
						XmlNodeList list = root.SelectNodes("ErrMsg");
						if (list != null && list.Count > 0)
						{
							for (int i = 0; i < list.Count; i++)
							{
								XmlNode node = list.Item(i);
								if (node != null)
								{
									XmlNode id = node.SelectSingleNode("Id");
									if (id != null && id.InnerText != null && id.InnerText.Length > 0)
									{
										if (errorMessageList == null)
											errorMessageList = new Hashtable();
										// Stores the whole ErrMsg element's XML as the value. A
										// duplicate Id makes Add throw, and the empty catch keeps
										// the entries added before it.
										errorMessageList.Add(id.InnerText, node.OuterXml);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
				return errorMessageList;
			}
		}

		#endregion

		/// <summary>
		///	通过编号和错误消息显示错误信息
		/// </summary>
		public static void Show(string id, string message)
		{
			FormShowErrorMessage frm = new FormShowErrorMessage();
			frm.ErrorId = id;
			frm.ErrorMessage = message;
			// Blocks until the form is closed.
			frm.ShowDialog();
		}
	}
}
