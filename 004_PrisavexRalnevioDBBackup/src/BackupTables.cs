/*
 * Reads the table list for a backup from an XML stream; on any parse error DeSerial logs it and
 * returns null instead of throwing.
 */
using System;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.DBBackup
{
	public class BackupTables
	{
		/// <summary>
		/// Each Table element becomes one array entry, in document order.
		/// </summary>
		[XmlElementAttribute("Table")]
		public TypeTable[] Table;

		/// <summary>生成实例
		/// </summary>
		public static void DeSerial(System.IO.Stream stream,out BackupTables sqlobj)
		{	
			try
			{
				XmlSerializer deserializer = new XmlSerializer(typeof(BackupTables));
				sqlobj = (BackupTables)deserializer.Deserialize(stream);
			}
			catch(Exception exp)
			{
				sqlobj = null;
                Prisavex.Ralnevio.Util.StaticLib.WrtieErrorLog(exp.ToString());
			}
		}
	}

	/// <summary>备份的表信息
	/// </summary>
	public class TypeTable
	{		
		public string TableName;
		public string Comment;			
	}
}
