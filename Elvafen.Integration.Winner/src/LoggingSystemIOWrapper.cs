/*
 * Wraps another ISystemIOWrapper and logs around each call without changing arguments, results or
 * exceptions. Every method writes a "Calling" line, forwards to the inner wrapper exactly once,
 * and writes a "Completed" line only when that call returns. If the inner call throws, the method
 * logs the exception under the operation's name and rethrows it unchanged. The listing and zip
 * methods log more at Debug: a JSON array of returned names, built with Serde.SerializeJson.
 * Otherwise they log only a count.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    public sealed class LoggingSystemIOWrapper : ISystemIOWrapper
    {
        /// <summary>
        /// Does all the real file-system work; this class adds nothing but log lines around it.
        /// </summary>
        private readonly ISystemIOWrapper _inner;
        private readonly ILogger<LoggingSystemIOWrapper> _logger;

        public LoggingSystemIOWrapper(ISystemIOWrapper inner, ILogger<LoggingSystemIOWrapper> logger)
        {
            _inner = inner;
            _logger = logger;
        }

        public DirectoryInfo DirectoryCreateDirectory(string path)
        {
            // The "Calling" line comes before the inner call, so a call that hangs or throws still
            // shows in the log with its arguments.
            _logger.LogInformation("Calling DirectoryCreateDirectory path={0}", path);
            DirectoryInfo result;
            try
            {
                result = _inner.DirectoryCreateDirectory(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "DirectoryCreateDirectory");
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see exactly what the inner wrapper threw; the error line only records which
                // operation failed.
                throw;
            }
            // Reached only when the inner call returned normally, so a "Calling" line with no
            // matching "Completed" line marks a failure or a call still running.
            _logger.LogInformation("Completed DirectoryCreateDirectory");
            return result;
        }

        public void DirectoryDelete(string path, bool recursive)
        {
            _logger.LogInformation("Calling DirectoryDelete path={0}, recursive={1}", path, recursive);
            try
            {
                _inner.DirectoryDelete(path, recursive);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "DirectoryDelete");
                throw;
            }
            _logger.LogInformation("Completed DirectoryDelete");
        }

        public bool DirectoryExists(string path)
        {
            _logger.LogInformation("Calling DirectoryExists path={0}", path);
            bool result;
            try
            {
                result = _inner.DirectoryExists(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "DirectoryExists");
                throw;
            }
            // The boolean is logged at Information, so existence checks show their answer even
            // when Debug is off.
            _logger.LogInformation("Completed DirectoryExists result={0}", result);
            return result;
        }

        public string[] DirectoryGetFiles(string path, string searchPattern,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Here the Information line only marks the call, and the arguments go to a separate
            // Debug line. Checking IsEnabled first skips building that message when Debug is off.
            _logger.LogInformation("Calling DirectoryGetFiles");
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Calling DirectoryGetFiles path={0}, searchPattern={1}, searchOption={2}", path,
                    searchPattern, searchOption);
            }
            string[] result;
            try
            {
                result = _inner.DirectoryGetFiles(path, searchPattern, searchOption);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "DirectoryGetFiles");
                throw;
            }
            // With Debug on and a non-null result, the line lists bare names, because
            // Path.GetFileName strips the directory (C:\in\a.txt becomes a.txt), yet the line
            // itself is written at Information. Otherwise only the array length is logged, and a
            // null result leaves no count.
            if (_logger.IsEnabled(LogLevel.Debug) && result != null)
            {
                var resultJson = Serde.SerializeJson(result.Select(Path.GetFileName));
                _logger.LogInformation("Completed DirectoryGetFiles result=[{0}]", resultJson);
            }
            else
            {
                _logger.LogInformation("Completed DirectoryGetFiles result=({0})", result?.Length);
            }
            return result;
        }

        public FileInfo[] DirectoryInfoGetFiles(string path, string searchPattern,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            _logger.LogInformation("Calling DirectoryInfoGetFiles");
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Calling DirectoryInfoGetFiles path={0}, searchPattern={1}, searchOption={2}", path,
                    searchPattern, searchOption);
            }
            FileInfo[] result;
            try
            {
                result = _inner.DirectoryInfoGetFiles(path, searchPattern, searchOption);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "DirectoryInfoGetFiles");
                throw;
            }
            // FileInfo.Name already excludes the directory, so the logged list matches the shape
            // of DirectoryGetFiles' list.
            if (_logger.IsEnabled(LogLevel.Debug) && result != null)
            {
                var resultJson = Serde.SerializeJson(result.Select(fi => fi.Name));
                _logger.LogInformation("Completed DirectoryInfoGetFiles result=[{0}]", resultJson);
            }
            else
            {
                _logger.LogInformation("Completed DirectoryInfoGetFiles result=({0})", result?.Length);
            }
            return result;
        }

        public string[] DirectoryGetDirectories(string path, string searchPattern,
            SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Unlike the two file listings, this method has no Debug line with its arguments.
            _logger.LogInformation("Calling DirectoryGetDirectories");
            string[] result;
            try
            {
                result = _inner.DirectoryGetDirectories(path, searchPattern, searchOption);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "DirectoryGetDirectories");
                throw;
            }
            // The directories are serialized as full paths, not trimmed to names as in the file
            // listings.
            if (_logger.IsEnabled(LogLevel.Debug) && result != null)
            {
                var resultJson = Serde.SerializeJson(result);
                _logger.LogInformation("Completed DirectoryGetDirectories result=[{0}]", resultJson);
            }
            else
            {
                _logger.LogInformation("Completed DirectoryGetDirectories result=({0})", result?.Length);
            }
            return result;
        }

        public void FileCopy(string sourceFileName, string destFileName, bool overwrite)
        {
            _logger.LogInformation("Calling FileCopy sourceFileName={0}, destFileName={1}, overwrite={2}",
                sourceFileName, destFileName, overwrite);
            try
            {
                _inner.FileCopy(sourceFileName, destFileName, overwrite);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "FileCopy");
                throw;
            }
            _logger.LogInformation("Completed FileCopy");
        }

        public void FileDelete(string path)
        {
            _logger.LogInformation("Calling FileDelete path={0}", path);
            try
            {
                _inner.FileDelete(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "FileDelete");
                throw;
            }
            _logger.LogInformation("Completed FileDelete");
        }

        public bool FileExists(string path)
        {
            _logger.LogInformation("Calling FileExists path={0}", path);
            bool result;
            try
            {
                result = _inner.FileExists(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "FileExists");
                throw;
            }
            _logger.LogInformation("Completed FileExists result={0}", result);
            return result;
        }

        public FileStream FileOpenRead(string path)
        {
            _logger.LogInformation("Calling FileOpenRead path={0}", path);
            FileStream result;
            try
            {
                result = _inner.FileOpenRead(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "FileOpenRead");
                throw;
            }
            // For a FileStream, Length is the file's size in bytes. The open stream is returned
            // unread, and the caller must dispose it.
            _logger.LogInformation("Completed FileOpenRead result=({0})", result?.Length);
            return result;
        }

        public ZipArchive ZipFileOpen(string archiveFileName, ZipArchiveMode mode)
        {
            _logger.LogInformation("Calling ZipFileOpen archiveFileName={0}, mode={1}", archiveFileName, mode);
            ZipArchive result;
            try
            {
                result = _inner.ZipFileOpen(archiveFileName, mode);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "ZipFileOpen");
                throw;
            }
            // Building the completion message reads the archive's Entries, which can throw. For
            // example, an archive opened in Create mode does not support reading Entries, and a
            // null result reaches the else branch and fails there. The catch then writes a plain
            // completion line, and the archive is still returned.
            try
            {
                if (_logger.IsEnabled(LogLevel.Debug) && result != null)
                {
                    var resultJson = Serde.SerializeJson(result.Entries.Select(x => x.Name));
                    _logger.LogInformation("Completed ZipFileOpen result=[{0}]", resultJson);
                }
                else
                {
                    _logger.LogInformation("Completed ZipFileOpen result=({0})", result.Entries?.Count);
                }
            }
            catch
            {
                _logger.LogInformation("Completed ZipFileOpen", result);
            }
            return result;
        }
    }
}
