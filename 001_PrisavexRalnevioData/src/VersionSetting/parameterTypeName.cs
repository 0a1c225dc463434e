/*
 * Parameter keys. DataSource and UserID serialize with spaces, and the rest use their own names.
 */
namespace Prisavex.Ralnevio.Data.VersionSetting
{
	public enum parameterTypeName {
		
		[System.Xml.Serialization.XmlEnumAttribute("Data Source")]
		DataSource,
		
		Password,
		
		Provider,
		
		[System.Xml.Serialization.XmlEnumAttribute("User ID")]
		UserID,
		
		database,
		
		pwd,
		
		uid,
	}
}
