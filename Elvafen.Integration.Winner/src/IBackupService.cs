/*
 * Declares design-file backups: creating one, optionally tagged with an identifier, listing backup
 * files, and reading an identifier from a file.
 */
using System.Collections.Generic;
using System.IO;

namespace Elvafen.Integration.Winner
{
    public interface IBackupService
    {
        bool CreateBackup(string outputFolder, string outputFilename, DesignIdentifier identifier = null);

        IEnumerable<FileInfo> GetBackupFiles();

        DesignIdentifier TryGetIdentifier(string filePath);
    }
}
