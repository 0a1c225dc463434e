/*
 * Three database kinds that XML serialization writes as the digits 0, 1 and 2.
 */
namespace Prisavex.Ralnevio.Data.VersionSetting
{
	public enum connectionStringTypeName
	{	
		[System.Xml.Serialization.XmlEnumAttribute("0")]
		Access,
		
		[System.Xml.Serialization.XmlEnumAttribute("1")]
		SQLServer,
		
		[System.Xml.Serialization.XmlEnumAttribute("2")]
		Oracle,
	}
}
