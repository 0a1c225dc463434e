/*
 * Three version modes that XML serialization writes as the digits 0, 1 and 2.
 */
namespace Prisavex.Ralnevio.Data.VersionSetting
{
	public enum VersionSettingVersionType
	{		
		[System.Xml.Serialization.XmlEnumAttribute("0")]
		SingleUser,
		
		[System.Xml.Serialization.XmlEnumAttribute("1")]
		ProxyUser,
		
		[System.Xml.Serialization.XmlEnumAttribute("2")]
		MultiUser,
	}
}
