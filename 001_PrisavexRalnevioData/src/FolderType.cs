/*
 * Enumerates two folder categories, ToSend and Sent, with default numbering.
 */
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.Data
{
	/// <summary>
	/// 文件夹类型
	/// </summary>
    public enum FolderType
    {
        ToSend,
        Sent
    }
}
