/*
 * Forwards each call directly to the matching System.IO or ZipFile static method, with no checks,
 * logging or exception handling of its own. Exceptions from the framework reach the caller
 * unchanged. Returned streams and archives belong to the caller.
 */
using System.IO;
using System.IO.Compression;

namespace Elvafen.Integration.Winner
{
    public sealed class SystemIOWrapper : ISystemIOWrapper
    {
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void FileCopy(string sourceFileName, string destFileName, bool overwrite)
        {
            // With overwrite false, an existing destination file makes File.Copy throw
            // IOException.
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        public void FileDelete(string path)
        {
            // File.Delete does not throw when the file does not exist.
            File.Delete(path);
        }

        public FileStream FileOpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public DirectoryInfo DirectoryCreateDirectory(string path)
        {
            // Directory.CreateDirectory creates any missing parent directories and succeeds if the
            // directory already exists.
            return Directory.CreateDirectory(path);
        }

        public void DirectoryDelete(string path, bool recursive)
        {
            // With recursive false, a directory that is not empty makes Directory.Delete throw
            // IOException.
            Directory.Delete(path, recursive);
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public string[] DirectoryGetFiles(string path, string searchPattern,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        public ZipArchive ZipFileOpen(string archiveFileName, ZipArchiveMode mode)
        {
            // The caller must dispose the archive, which also writes any changes made in Update or
            // Create mode.
            return ZipFile.Open(archiveFileName, mode);
        }

        public FileInfo[] DirectoryInfoGetFiles(string path, string searchPattern,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return new DirectoryInfo(path).GetFiles(searchPattern, searchOption);
        }

        public string[] DirectoryGetDirectories(string path, string searchPattern,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return Directory.GetDirectories(path, searchPattern, searchOption);
        }
    }
}
