/*
 * Gathers candidate files for design recovery from the backups folder and an output folder, plus
 * an error flag.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elvafen.Integration.Winner.Models
{
    public class TryGetRecoveryDesignFilesResponse
    {
        public TryGetRecoveryDesignFilesResponse()
        {
            this.BackupsFolderFiles = new List<FileInfo>();
            this.OutputFolderFiles = new List<FileInfo>();
        }
        public IEnumerable<FileInfo> BackupsFolderFiles { get; set; }
        public IEnumerable<FileInfo> OutputFolderFiles { get; set; }
        public IEnumerable<FileInfo> RecoveryFiles
        {
            get
            {
                // Backups win on a name clash: an output file is added only when no backup has the
                // same Name, compared case-sensitively. E.g. backups {a.zip} and outputs {a.zip,
                // b.zip} give a.zip from backups, then b.zip.
                var orphanedOutputFolderFiles = OutputFolderFiles.Where(f => !BackupsFolderFiles.Any(bf => bf.Name == f.Name));
                return BackupsFolderFiles.Concat(orphanedOutputFolderFiles);
            }
        }
        public bool Error { get; set; }
    }
}
