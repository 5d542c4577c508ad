/*
 * Moves design files between a local application's output folders, a pickup folder and the Elvafen
 * service. Outgoing work runs in three steps: CreateFileToSendFromWinnerOutput2 packs matching
 * output files into a numbered zip in a checkpoint folder, TrySendToPickupFolderAsync2 copies the
 * newest of those zips into the pickup folder under a timestamped name and registers a design file
 * record, and TryStoreAsync uploads that pickup file and moves the record through its sync
 * statuses. Incoming work uses RetrieveDesignFileAsync to download a zip stream and the Write
 * methods to pull single entries out of it. Identifiers carry a quote type, a lead and an optional
 * quote number, which TryGetElvafenInfoFromFileIdentifier parses.
 */
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.DataAccess;
using Elvafen.Integration.Winner.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    public class DesignFileService : IDesignFileService
    {
        private readonly ILogger<DesignFileService> _logger;
        private readonly FolderSettings _folderSettings;
        private readonly IElvafenClient _elvafenClient;
        private readonly IDesignFileRecordService _designFileRecordService;
        /// <summary>
        /// Directory listing, existence checks, folder creation, file copy, open and delete, and
        /// zip creation go through this wrapper rather than through System.IO directly.
        /// </summary>
        private readonly ISystemIOWrapper _io;

        public DesignFileService(ILogger<DesignFileService> logger, FolderSettings folderSettings, IElvafenClient elvafenClient, 
            IDesignFileRecordService designFileRecordService, ISystemIOWrapper io)
        {
            _logger = logger;
            _folderSettings = folderSettings;
            _elvafenClient = elvafenClient;
            _designFileRecordService = designFileRecordService;
            _io = io;
        }

        /// <summary>
        /// Builds a new zip archive from every top-level file in sourceFolder named fileIdentifier
        /// with any extension. When fileIdentifier is null it falls back to identifier. Any failure
        /// is logged and swallowed, so the caller gets no signal that no archive was written.
        /// </summary>
        public void CreateFileToSendFromWinnerOutput2(string sourceFolder, string destinationFolder, string identifier, string fileIdentifier = null)
        { 
            try
            {
                CreateDirectoryIfNotExists(destinationFolder);

                if (fileIdentifier == null)
                {
                    fileIdentifier = identifier;
                }
                
                // The count of existing archives for this identifier becomes the next archive's
                // suffix, padded to three digits. With ID_000.zip and ID_001.zip present, the
                // count is 2 and the new file is ID_002.zip. The padding makes the names sort in
                // numeric order, which TrySendToPickupFolderAsync2 relies on.
                var existingZipFilesForId = _io.DirectoryGetFiles(destinationFolder, $"{identifier}_*.zip", SearchOption.TopDirectoryOnly).Length;
                _logger.LogInformation($"{existingZipFilesForId} existing save files found for {identifier}.");
                
                string zipFilePath = Path.Combine(destinationFolder, $"{identifier}_{existingZipFilesForId:000}.zip");
                _logger.LogInformation($"new zipfilepath: {zipFilePath}.");

                string[] filesToAdd = _io.DirectoryGetFiles(sourceFolder, fileIdentifier+".*", SearchOption.TopDirectoryOnly);
                _logger.LogInformation($"{filesToAdd.Length} files found in {sourceFolder} to add to zip archive.");

                using(ZipArchive archive = _io.ZipFileOpen(zipFilePath, ZipArchiveMode.Create))
                {
                    foreach (var file in filesToAdd)
                    {
                        var extension = Path.GetExtension(file);
                        // Each entry is renamed to the identifier plus the source file's
                        // extension. For example, source file "Draft.drw" with identifier
                        // "KitchenT3L1234" becomes the entry "KitchenT3L1234.drw".
                        var entryName = identifier + extension;

                        _logger.LogInformation($"begin compressing {file} and add to zip archive.");
                        archive.CreateEntryFromFile(file, entryName, CompressionLevel.Optimal);
                        _logger.LogInformation($"{file} added to zip archive.");
                    }
                }
            }
            catch(Exception ex)
            {
                _logger.LogError(ex.ToString());
            } 
        }

        /// <summary>
        /// Reads the stream as a zip archive and extracts the first entry whose name contains
        /// ".drw" anywhere to destinationPath, overwriting any existing file. The name check is a
        /// substring test, not an extension check. Returns false when no entry matches or when
        /// reading or extracting throws; the exception is logged rather than passed on.
        /// </summary>
        public bool WriteDesignFileDrw(Stream stream, string destinationPath)
        {
            try
            {
                ZipArchive archive = new ZipArchive(stream);
                var entry = archive.Entries.FirstOrDefault(f => f.Name.Contains(".drw"));

                if (entry == null)
                {
                    _logger.LogWarning("could not find .drw file.");
                    return false;
                }

                _logger.LogInformation($"extract {entry.FullName} to {destinationPath}.");
                entry.ExtractToFile(destinationPath, true);
                _logger.LogInformation($"finished extracting.");
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as WriteDesignFileDrw, but selects the first entry whose name
        /// contains ".jpg".
        /// </summary>
        public bool WritePreviewFileJpg(Stream stream, string destinationPath)
        {
            try
            {
                ZipArchive archive = new ZipArchive(stream);
                var entry = archive.Entries.FirstOrDefault(f => f.Name.Contains(".jpg"));

                if (entry == null)
                {
                    _logger.LogWarning("could not find .jpg file.");
                    return false;
                }

                _logger.LogInformation($"extract {entry.FullName} to {destinationPath}.");
                entry.ExtractToFile(destinationPath, true);
                _logger.LogInformation($"finished extracting.");
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps, but selects the first entry whose name contains
        /// "_Viewpoints.zip". The inner zip is written out as a file and is not unpacked.
        /// </summary>
        public bool WriteViewpointsFileZip(Stream stream, string destinationPath)
        {
            try
            {
                ZipArchive archive = new ZipArchive(stream);
                var entry = archive.Entries.FirstOrDefault(f => f.Name.Contains("_Viewpoints.zip"));

                if (entry == null)
                {
                    _logger.LogWarning("could not find .zip file.");
                    return false;
                }

                _logger.LogInformation($"extract {entry.FullName} to {destinationPath}.");
                entry.ExtractToFile(destinationPath, true);
                _logger.LogInformation($"finished extracting.");
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Makes up to three download attempts and returns the first non-null stream. A null result
        /// is logged and retried at once. A thrown exception is logged and followed by a 2.5 second
        /// wait before the next attempt. If all three attempts fail, the method returns null,
        /// because stream is only non-null on the path that returns it.
        /// </summary>
        public async Task<Stream> RetrieveDesignFileAsync(int quoteId)
        {
            Stream stream = null;

            int maxAttempts = 3;
            int attempt = 1;

            while (attempt <= maxAttempts)
            {
                _logger.LogInformation($"try retrieve design file. attempt {attempt} of {maxAttempts}.");
                try
                {
                    stream = await _elvafenClient.RetrieveDesignFileAsync(quoteId);

                    if (stream == null)
                    {
                        _logger.LogWarning($"the retrieved design file stream from Elvafen is null");
                    }
                    else
                    {
                        return stream;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex.ToString());
                    await Task.Delay(2500);
                }

                attempt++;
            }

            return stream;
        }

        /// <summary>
        /// Copies the newest checkpoint archive for identifier into the pickup folder. Returns true
        /// only once the copy has completed; finding no archives, or any exception, gives false.
        /// </summary>
        public async Task<bool> TrySendToPickupFolderAsync2(string checkpointFolder, string identifier)
        {
            try
            {
                var pattern = identifier + "_*.zip";

                var archives = _io.DirectoryGetFiles(checkpointFolder, pattern, SearchOption.TopDirectoryOnly);
                _logger.LogInformation($"{archives.Length} zip files found in {checkpointFolder} to send to pickup folder.");

                if (archives.Length == 0)
                {
                    return false;
                }

                // File names are compared as strings, so the zero-padded suffix selects the
                // highest number: between ID_001.zip and ID_002.zip, the latter is chosen.
                var latestZip = archives.OrderByDescending(f => f).FirstOrDefault();
                _logger.LogInformation($"latestzip: {latestZip}.");

                // Adding a UTC timestamp means sends of the same identifier in different seconds
                // produce different pickup file names of the form identifier-timestamp.zip.
                var timestamp = string.Format("{0:yyy-MM-dd-HHmmss}", DateTime.UtcNow);
                var filename = identifier + "-" + timestamp + ".zip";

                var (quoteTypeId, leadId, quoteId, _) = TryGetElvafenInfoFromFileIdentifier(identifier);

                // The record is fetched or created under the pickup file name before the copy
                // runs, so a record can exist even when the copy then fails. The returned record
                // is not used here.
                await _designFileRecordService.TryGetOrCreateDesignFileRecord(filename, quoteTypeId, leadId, quoteId);

                string newZipPath = Path.Combine(_folderSettings.PickupPath, filename);
                _logger.LogInformation($"copy zip file {latestZip} to {newZipPath}.");
                _io.FileCopy(latestZip, newZipPath, true);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uploads the pickup-folder file named filename and tracks progress on its design file
        /// record. The status becomes NoPickupFileFound if the file is absent; otherwise it becomes
        /// Syncing, then Synced on success or NotSynced on any exception. On success, the quote id
        /// returned by the upload replaces the record's QuoteId and the matching pickup files are
        /// deleted. The record lookup runs before the try block, so an exception from it reaches
        /// the caller.
        /// </summary>
        public async Task<TryStoreAsyncResponse> TryStoreAsync(string filename)
        {
            var response = new TryStoreAsyncResponse();

            var (quoteTypeId, leadId, quoteId, _) = TryGetElvafenInfoFromFileIdentifier(filename);
            var designFileRecord = await _designFileRecordService.TryGetOrCreateDesignFileRecord(filename, quoteTypeId, leadId, quoteId);
            
            try
            {
                var pickupFolder = _folderSettings.PickupPath;
                // filename is used as a search pattern. SingleOrDefault throws if more than one
                // file matches; that exception lands in the general catch and marks the record
                // NotSynced.
                string zipFile = _io.DirectoryGetFiles(pickupFolder, filename, SearchOption.TopDirectoryOnly).SingleOrDefault();

                if(zipFile == null)
                {
                    _logger.LogWarning($"no zip file found in Pickup folder called {filename}.");
                    await _designFileRecordService.TryUpdatingDesignFileRecordSyncStatus(designFileRecord, DesignFileRecordStatus.NoPickupFileFound);
                    response.DesignFileRecord = designFileRecord;
                    return response;
                }

                await _designFileRecordService.TryUpdatingDesignFileRecordSyncStatus(designFileRecord, DesignFileRecordStatus.Syncing);
                using (var stream = _io.FileOpenRead(zipFile))
                {
                    _logger.LogInformation($"zip to send: {zipFile}.");

                    int updatedQuoteId = await _elvafenClient.StoreDesignFileAsync(stream);
                    _logger.LogInformation($"zip stored in Elvafen.");
                    designFileRecord.QuoteId = updatedQuoteId;
                }

                await _designFileRecordService.TryUpdatingDesignFileRecordSyncStatus(designFileRecord, DesignFileRecordStatus.Synced);
                TryDeleteFiles(_folderSettings.PickupPath, filename);
            }
            catch(ElvafenWinnerAgentException ex)
            {
                _logger.LogError(ex.ToString());
                await _designFileRecordService.TryUpdatingDesignFileRecordSyncStatus(designFileRecord, DesignFileRecordStatus.NotSynced);
                // Authorised becomes false only for an Unauthorised agent error and true for any
                // other agent error. For other exceptions it keeps the response's initial value.
                response.Authorised = ex.Error != ElvafenWinnerAgentError.Unauthorised;
            }
            catch(Exception ex)
            {
                _logger.LogError(ex.ToString());
                await _designFileRecordService.TryUpdatingDesignFileRecordSyncStatus(designFileRecord, DesignFileRecordStatus.NotSynced);
            }

            response.DesignFileRecord = designFileRecord;
            return response;
        }

        /// <summary>
        /// Deletes every top-level file in path that matches searchPattern. Empty arguments raise
        /// ArgumentNullException inside the try block, so they end up logged like any other failure
        /// instead of reaching the caller.
        /// </summary>
        public void TryDeleteFiles(string path, string searchPattern)
        {
            try
            {
                _logger.LogInformation($"delete files: path: {path}. searchpattern: {searchPattern}.");
                if (string.IsNullOrEmpty(path))
                {
                    throw new ArgumentNullException(nameof(path));
                }

                if (string.IsNullOrEmpty(searchPattern))
                {
                    throw new ArgumentNullException(nameof(searchPattern));
                }

                var files = _io.DirectoryGetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
                _logger.LogInformation($"{files.Length} files found to delete in {path}.");
                DeleteFiles(files);
            }
            catch(Exception ex)
            {
                _logger.LogError(ex.ToString());
            }  
        }

        /// <summary>
        /// Returns the part of filename before its first dot, but only if it parses with non-zero
        /// quote type and lead ids; otherwise returns null. For "KitchenT3L1234Q56.zip" the
        /// identifier is "KitchenT3L1234Q56", with quote type 3 and lead 1234. "Kitchen.zip" fails
        /// to parse, yields zeros and returns null, and an explicit T0 is rejected the same way.
        /// </summary>
        public string TryGetIdentifierFromFileName(string filename)
        {
            _logger.LogInformation($"try and get identifier from filename: '{filename}'");
            if (string.IsNullOrEmpty(filename))
            {
                _logger.LogWarning("the filename passed to the method is null of empty");
                return null;
            }

            var identifier = filename.Split('.')[0];

            _logger.LogInformation($"try and get elvafen info from the identifier '{identifier}'");
            var (quoteTypeId, leadId, _, _) = TryGetElvafenInfoFromFileIdentifier(identifier);

            if (leadId == 0 || quoteTypeId == 0)
            {
                _logger.LogWarning($"the leadId '{leadId}' or quoteTypeId '{quoteTypeId}' is not valid. invalid identifier.");
                return null;
            }

            _logger.LogInformation($"valid identifier '{identifier}' retrieved.");
            return identifier;
        }

        /// <summary>
        /// Splits an identifier into original name, quote type id, lead id and optional quote id.
        /// The regex is unanchored: group 1 is the run of non-dot characters before "T", followed
        /// by "T" and digits, "L" and digits, and an optional "Q" with digits. For
        /// "KitchenT3L1234Q56" this gives quote type 3, lead 1234, quote 56 and name "Kitchen".
        /// When nothing matches, or identifier is null, an exception is caught and the method
        /// returns (0, 0, null, ""); callers test for these zeros.
        /// </summary>
        public (int quoteTypeId, int leadId, int? quoteId, string originalFilename) TryGetElvafenInfoFromFileIdentifier(string identifier)
        {
            try
            {
                var pattern = @"([^.]*)T([0-9]+)L([0-9]+)Q?([0-9]+)?";

                var regex = new Regex(pattern);
                var groups = regex.Match(identifier).Groups;

                var originalFilename = groups[1].Value;
                var quoteTypeId = int.Parse(groups[2].Value);
                var leadId = int.Parse(groups[3].Value);
                // Group 4 is empty when no quote digits follow the lead id, so TryParse fails and
                // the quote id is null rather than 0.
                int? quoteId = int.TryParse(groups[4].Value, out var qId) ? qId : null;

                return (quoteTypeId, leadId, quoteId, originalFilename);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return (0, 0, null, "");
            }
        }

        private void CreateDirectoryIfNotExists(string path)
        {
            if (!_io.DirectoryExists(path))
            {
                _logger.LogInformation($"{path} doesn't exist. create folder.");
                _io.DirectoryCreateDirectory(path);
                _logger.LogInformation($"{path} folder created.");
            }
        }

        /// <summary>
        /// Skips paths that no longer exist, so a file removed between listing and deletion is
        /// logged instead of stopping the loop.
        /// </summary>
        private void DeleteFiles(IEnumerable<string> files)
        {
            foreach (var file in files)
            {
                if (!_io.FileExists(file))
                {
                    _logger.LogInformation($"file: {file} does not exist.");
                    continue;
                }

                _io.FileDelete(file);
                _logger.LogInformation($"file: {file} deleted.");
            }
        }

    }

}
