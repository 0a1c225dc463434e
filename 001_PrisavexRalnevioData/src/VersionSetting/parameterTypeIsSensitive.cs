/*
 * The @ prefix lets the keywords false and true serve as member names.
 */
namespace Prisavex.Ralnevio.Data.VersionSetting
{
	public enum parameterTypeIsSensitive {
		
		@false,
		
		@true,
	}
}
