using Elvafen.Integration.Winner.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class BackupService : IBackupService
    {
        private readonly ILogger<BackupService> _logger;
        private readonly FolderSettings _folderSettings;
        private readonly ISystemIOWrapper _io;
        public BackupService(ILogger<BackupService> logger, FolderSettings folderSettings, ISystemIOWrapper io)
        {
            _logger = logger;
            _folderSettings = folderSettings;
            _io = io;
        }

        /// <summary>
        /// Copies the newest .drw or .bck file for the given name into the backups folder,
        /// overwriting any earlier backup of the same name. Returns false when neither file exists.
        /// </summary>
        public bool CreateBackup(string outputFolder, string outputFileName, DesignIdentifier identifier = null)
        {
            // validation
            if (string.IsNullOrEmpty(outputFolder) || !_io.DirectoryExists(outputFolder))
            {
                throw new ArgumentException(null, nameof(outputFolder));
            }
            if (string.IsNullOrEmpty(outputFileName))
            {
                throw new ArgumentException(null, nameof(outputFileName));
            }

            // what files should we create a backup of?
            var fileNames = new[] { outputFileName + ".drw", outputFileName + ".bck" };
            // The file names are used as search patterns, so wildcards in outputFileName would
            // widen the match.
            var sourceFiles = fileNames.SelectMany(ext => _io.DirectoryInfoGetFiles(outputFolder, ext, SearchOption.TopDirectoryOnly)).ToArray();
            if (!sourceFiles.Any())
            {
                _logger.LogWarning($"could not find any .drw or .bck files in {outputFileName ?? outputFolder}");
                return false;
            }
            var fileName = ConstructBackupFileName(outputFolder, outputFileName, identifier);
            var destinationFile = Path.Combine(_folderSettings.BackupsPath, fileName);
            // When both files exist, the one written most recently is copied.
            var fromFile = sourceFiles.OrderByDescending(f => f.LastWriteTime).First().FullName;
            _io.FileCopy(fromFile, destinationFile, true);
            return true;
        }

        /// <summary>
        /// A file name that looks like one that is created by "CreateBackup" i.e. one that contains a DesignIdentifier in the file name
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public DesignIdentifier TryGetIdentifier(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // we should ensure the extension is .bck - as in some parts of the app we may be passing in .drw files
            // don't want to double handle files
            var fileName = Path.GetFileNameWithoutExtension(filePath);
            var extension = Path.GetExtension(filePath);

            // Only .bck files are accepted, so a .drw file passed in is ignored rather than
            // handled twice.
            if (string.IsNullOrWhiteSpace(fileName) || !extension.Equals(".bck", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string remainingPortion = fileName;

            // The identifier follows the last underscore, for example "Smith_T1L5Q9" gives
            // "T1L5Q9". With no underscore, or a trailing one, the whole name is parsed.
            int ind = fileName.LastIndexOf('_');
            if (ind >= 0 && ind != fileName.Length - 1)
            {
                remainingPortion = fileName.Substring(ind + 1);
            }

            bool success = DesignIdentifier.TryParse(remainingPortion, out var identifier);
            return success ? identifier : null;
        }

        public IEnumerable<FileInfo> GetBackupFiles()
            => _io.DirectoryInfoGetFiles(_folderSettings.BackupsPath, "*", SearchOption.TopDirectoryOnly).OrderByDescending(f => f.LastWriteTime);

        private static string ConstructBackupFileName(string outputFolder, string outputFileName, DesignIdentifier identifier = null)
        {
            if (identifier == null)
            {
                return outputFileName + ".bck";
            }
            if (string.IsNullOrWhiteSpace(identifier.CustomerReference))
            {
                return $"{identifier}.bck";
            }
            // An underscore inside the reference is harmless, since TryGetIdentifier splits only
            // on the last one. Invalid file-name characters, such as a path separator, become "-"
            // as in drawing names, so that the backup stays a file in the backups folder.
            return $"{DesignSessionService.MakeSafeString(identifier.CustomerReference.Normalize(System.Text.NormalizationForm.FormD))}_{identifier}.bck";
        }
    }
}
