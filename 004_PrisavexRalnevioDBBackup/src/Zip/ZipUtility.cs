/*
 * Builds zip archives from a whole directory, several named directories or a flat list of files,
 * and extracts an archive into a directory. Each of the three writers deletes any existing output
 * file first, so an archive is built new rather than added to.
 */
using System.IO;
using System.IO.Compression;

namespace Prisavex.Ralnevio.Zip
{
    /// <summary>
    /// zip 文件的压缩和解压
    /// </summary>
    public class ZipUtility
    {
        /// <summary>
        /// 把目录下的全部文件和子目录压缩为 zipFileName，目录本身不进压缩包
        /// </summary>
        public static void ZipDirectory(string directory, string zipFileName)
        {
            // CreateFromDirectory fails when the target file already exists, so the old archive is
            // removed first; File.Delete does nothing when the file is absent.
            File.Delete(zipFileName);
            ZipFile.CreateFromDirectory(directory, zipFileName);
        }

        /// <summary>
        /// 把几个目录压缩为 zipFileName，每个目录以自己的名字放在压缩包里
        /// </summary>
        public static void ZipDirectory(string[] directories, string zipFileName)
        {
            File.Delete(zipFileName);
            using (ZipArchive archive = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
            {
                foreach (string directory in directories)
                {
                    // Trimming the trailing separator lets GetFileName return the folder's own
                    // name: C:\data\db\ gives db, the prefix of every entry from that folder.
                    string name = Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar));
                    // Only files are enumerated, so empty subdirectories are not stored;
                    // C:\data\db\sub\a.mdf becomes the entry db/sub/a.mdf.
                    foreach (string file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                        archive.CreateEntryFromFile(file, name + "/" + file.Substring(directory.TrimEnd(Path.DirectorySeparatorChar).Length + 1).Replace(Path.DirectorySeparatorChar, '/'));
                }
            }
        }

        /// <summary>
        /// 把几个文件压缩为 zipFileName，都放在压缩包的根上
        /// </summary>
        public static void ZipFiles(string[] files, string zipFileName)
        {
            File.Delete(zipFileName);
            using (ZipArchive archive = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
            }
        }

        /// <summary>
        /// 把 zipFileName 解压到 directory，同名文件被覆盖
        /// </summary>
        public static void UnZip(string zipFileName, string directory)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFileName))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(directory, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Folder entries have an empty Name, so they only get their directory created
                    // above; file entries overwrite any existing target.
                    if (entry.Name.Length > 0)
                        entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
