/*
 * Interface over System.IO file, directory and zip calls, so callers reach the file system only
 * through these members, each matching a File, Directory or ZipFile method of the same shape.
 */
using System.IO;
using System.IO.Compression;

namespace Elvafen.Integration.Winner
{
    public interface ISystemIOWrapper
    {
        bool FileExists(string path);
        void FileCopy(string sourceFileName, string destFileName, bool overwrite);
        void FileDelete(string path);
        /// <summary>
        /// The returned FileStream is disposable; the caller owns it and must dispose it to release
        /// the file handle.
        /// </summary>
        FileStream FileOpenRead(string path);
        DirectoryInfo DirectoryCreateDirectory(string path);
        void DirectoryDelete(string path, bool recursive);
        bool DirectoryExists(string path);
        /// <summary>
        /// searchOption defaults to TopDirectoryOnly, so subfolders are skipped unless
        /// AllDirectories is passed.
        /// </summary>
        string[] DirectoryGetFiles(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly);
        /// <summary>
        /// The returned ZipArchive is disposable and keeps the archive file open until the caller
        /// disposes it.
        /// </summary>
        ZipArchive ZipFileOpen(string archiveFileName, ZipArchiveMode mode);
        FileInfo[] DirectoryInfoGetFiles(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly);
        string[] DirectoryGetDirectories(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly);
    }
}
