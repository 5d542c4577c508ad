/*
 * Keeps an in-memory table of open design sessions. Each session is backed by a folder under the
 * configured sessions path. That folder holds a Working subfolder for the drawing being edited
 * and, unless the session is read-only, a Checkpoint subfolder for saved output. A session can
 * start from a server design fetched by quote id, from a supplied .drw, .bck or .zip file, or from
 * the newest leftover file of an earlier run. Every start path builds the session, rejects a
 * drawing name already in the table, prepares the folder and only then registers the session.
 * Checkpoints and the final hand-off go through the design file service, and ending a session
 * deletes its whole folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.Models;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class DesignSessionService : IDesignSessionService
    {
        private readonly ILogger<DesignSessionService> _logger;
        private readonly FolderSettings _folderSettings;
        private readonly ISystemIOWrapper _io;
        private readonly IDesignFileService _designFileService;

        /// <summary>
        /// Open sessions keyed by drawing name, which is also each session's output file name, so
        /// the lookups by OutputFileName elsewhere hit the same key.
        /// </summary>
        private readonly Dictionary<string, IDesignSession> _sessions;

        /// <summary>
        /// The extensions BeginSession accepts, compared case-insensitively; CopyDesign has a
        /// branch for each of these three.
        /// </summary>
        private static readonly string[] SupportedFileExtensions = new[]
        {
            ".bck",
            ".drw",
            ".zip"
        };

        /// <summary>
        /// Subfolder names inside each session folder; TryFindResumableDrawing looks for .bck files
        /// in Working and .zip files in Checkpoint.
        /// </summary>
        private const string WorkingFolderName = @"Working";
        private const string CheckpointFolderName = @"Checkpoint";

        public DesignSessionService(ILogger<DesignSessionService> logger, FolderSettings folderSettings, ISystemIOWrapper io, IDesignFileService designFileService)
        {
            _logger = logger;
            _folderSettings = folderSettings;
            _io = io;
            _designFileService = designFileService;

            _sessions = new Dictionary<string, IDesignSession>();
        }

        /// <summary>
        /// Matches on the output file name first, then requires the stored session's output folder
        /// (its Working folder) to equal the given folder under an ordinal, case-sensitive
        /// comparison; a null or empty argument gives false without a lookup.
        /// </summary>
        public bool TryFindSession(string outputFolder, string outputFileName, out IDesignSession session)
        {
            if (string.IsNullOrEmpty(outputFolder) || string.IsNullOrEmpty(outputFileName))
            {
                session = null;
                return false;
            }

            if (_sessions.TryGetValue(outputFileName, out var foundSession) && String.Equals(foundSession.OutputFolderName, outputFolder))
            {
                session = foundSession;
                return true;
            }

            session = null;
            return false;
        }

        /// <summary>
        /// Builds the session and rejects an active drawing-name clash before touching disk. With
        /// ResumeInactive and a resumable file found, the work is handed to BeginSession with that
        /// file, which registers the session itself. Otherwise the folder is prepared, the design
        /// is downloaded only when the identifier carries a quote id, and the session is registered
        /// last, so a failed download leaves it out of the table.
        /// </summary>
        public async Task<IIdentifiedDesignSession> BeginSessionAsync(DesignIdentifier identifier, SessionOptions options = SessionOptions.None)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            var session = ConstructSession(identifier, options);

            ThrowIfActiveConflict(session);

            // Example: a Working\L42.bck written after Checkpoint\x.zip is the newest file, so its
            // path goes to BeginSession, which copies it away before the Working folder is
            // cleared.
            if (options.HasFlag(SessionOptions.ResumeInactive) && TryFindResumableDrawing(session.SessionFolder, out var drawingToResume))
            {
                return this.BeginSession(drawingToResume, identifier, options);
            }

            PrepareSessionFolderOrThrowIfStorageConflict(session, options);

            if (identifier.QuoteId.HasValue)
            {
                await RetrieveDesignAsync(session);
            }

            // Add would throw on a duplicate key, but ThrowIfActiveConflict above has already
            // ruled that out for this drawing name.
            _sessions.Add(session.DrawingName, session);

            return session;
        }

        /// <summary>
        /// Validates the file. For ReplaceInactive or ResumeInactive, it copies the file to a
        /// GUID-named file directly under the sessions path before the session folder is cleared.
        /// The source may itself live in that folder (a resumed .bck or checkpoint .zip) and would
        /// otherwise be deleted before CopyDesign reads it. The design ends up in the Working
        /// folder as DrawingName.drw.
        /// </summary>
        public IIdentifiedDesignSession BeginSession(string filePath, DesignIdentifier identifier = null, SessionOptions options = SessionOptions.None)
        {
            if (string.IsNullOrEmpty(filePath) || !_io.FileExists(filePath))
            {
                throw new ArgumentException(@"File not found", nameof(filePath));
            }

            if (!SupportedFileExtensions.Contains(Path.GetExtension(filePath), StringComparer.OrdinalIgnoreCase))
            {
                throw new ArgumentException(@"File extension not supported", nameof(filePath));
            }

            if (identifier == null)
            {
                throw new NotImplementedException(@"Identifier must be provided. Support for opening unidentified files may be added later.");
            }

            var inputFilePath = filePath;
            if (options.HasFlag(SessionOptions.ReplaceInactive) || options.HasFlag(SessionOptions.ResumeInactive))
            {
                // Example: a source y.BCK becomes <SessionsPath>\<new guid>.BCK; keeping the
                // extension makes CopyDesign take the same branch as for the source.
                inputFilePath = Path.Combine(_folderSettings.SessionsPath, $"{Guid.NewGuid()}{Path.GetExtension(filePath)}");
                _io.FileCopy(filePath, inputFilePath, false);
            }

            var session = ConstructSession(identifier, options);
            try
            {
                ThrowIfActiveConflict(session);
                PrepareSessionFolderOrThrowIfStorageConflict(session, options);

                CopyDesign(inputFilePath, session);
            }
            finally
            {
                // Only the temporary copy is deleted, whether or not the session could be
                // prepared; a caller-supplied file outside these modes is left untouched.
                if (inputFilePath != filePath)
                {
                    _io.FileDelete(inputFilePath);
                }
            }

            _sessions.Add(session.DrawingName, session);

            return session;
        }

        /// <summary>
        /// Rebuilds checkpoint output from the Working folder into the Checkpoint folder through
        /// the design file service, passing the session and drawing names. The session must be in
        /// the table and must be an identified session built by this service.
        /// </summary>
        public void SaveCheckpoint(IIdentifiedDesignSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (!_sessions.ContainsKey(session.OutputFileName))
            {
                throw new SessionNotFoundException();
            }

            if (session as IdentifiedDesignSessionImpl is not { } designSession)
            {
                throw new NotSupportedException("Session was not created by the service");
            }

            _designFileService.CreateFileToSendFromWinnerOutput2(
                designSession.WorkingFolder,
                designSession.CheckpointFolder,
                designSession.SessionName,
                designSession.DrawingName);
        }

        /// <summary>
        /// An identified session whose IDesignSession.ReadOnly is false hands its Checkpoint folder
        /// to the pickup step first. That awaited call comes before the recursive delete because
        /// the Checkpoint folder lives inside the session folder. If the call throws, the folder
        /// and the table entry are both kept.
        /// </summary>
        public async Task EndSessionAsync(IDesignSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (!_sessions.ContainsKey(session.OutputFileName))
            {
                throw new SessionNotFoundException();
            }

            if (session as DesignSessionImpl is not { } designSession)
            {
                throw new NotSupportedException("Session was not created by the service");
            }

            // For IdentifiedDesignSessionImpl, ReadOnly here is the settable flag taken from
            // SessionOptions.ReadOnly; the base class alone would always report true.
            if (!session.ReadOnly && session is IdentifiedDesignSessionImpl identifiedSession)
            {
                await _designFileService.TrySendToPickupFolderAsync2(
                    identifiedSession.CheckpointFolder,
                    identifiedSession.SessionName);
            }

            _io.DirectoryDelete(designSession.SessionFolder, true);
            _sessions.Remove(session.OutputFileName);
        }

        /// <summary>
        /// Drops the table entry only and leaves files on disk; nothing happens when no session's
        /// Identifier equals the given one under DesignIdentifier's == operator.
        /// </summary>
        public void RemoveSession(DesignIdentifier identifier)
        {
            var session = _sessions.Values.Cast<IIdentifiedDesignSession>()
                .FirstOrDefault(v => v.Identifier == identifier);
            if (session != null)
            {
                _sessions.Remove(session.OutputFileName);
            }
        }

        /// <summary>
        /// The query is deferred, so the directory listing and file scans run each time the result
        /// is enumerated. Each top-level folder under the sessions path yields its name, the last
        /// write time of its newest resumable file (null when there is none) and whether such a
        /// file exists.
        /// </summary>
        public IEnumerable<SessionInfo> GetOrphanedSessions()
        {
            return _io.DirectoryGetDirectories(_folderSettings.SessionsPath, @"*", SearchOption.TopDirectoryOnly)
                .Select(s =>
                {
                    var name = new DirectoryInfo(s).Name;
                    var hasOrphanedFile = TryFindResumableDrawing(Path.Combine(_folderSettings.SessionsPath, s), out var orphanedFileFound);
                    var orphanedFile = orphanedFileFound != null ? new FileInfo(orphanedFileFound) : null;
                    return new SessionInfo(name, orphanedFile?.LastWriteTime, hasOrphanedFile);
                });
        }

        /// <summary>
        /// Derives every path and name from the identifier, so the same identifier always maps to
        /// the same folder and drawing name. Example: LeadId 42 with CustomerReference "A/B" gives
        /// "A-B_L42", and a blank or whitespace reference gives "L42". The folder is
        /// SessionsPath\&lt;identifier.ToString()&gt;, with Working and Checkpoint beneath it.
        /// </summary>
        private IdentifiedDesignSessionImpl ConstructSession(DesignIdentifier identifier, SessionOptions options)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            var sessionName = identifier.ToString();

            var sessionFolder = Path.Combine(_folderSettings.SessionsPath, sessionName);
            var workingFolder = Path.Combine(sessionFolder, WorkingFolderName);
            var checkpointFolder = Path.Combine(sessionFolder, CheckpointFolderName);

            var drawingName = string.IsNullOrWhiteSpace(identifier.CustomerReference)
                ? $"L{identifier.LeadId}"
                : $"{MakeSafeString(identifier.CustomerReference)}_L{identifier.LeadId}";

            var session = new IdentifiedDesignSessionImpl
            {
                Identifier = identifier,
                ReadOnly = options.HasFlag(SessionOptions.ReadOnly),
                SessionFolder = sessionFolder,
                WorkingFolder = workingFolder,
                CheckpointFolder = checkpointFolder,
                SessionName = sessionName,
                DrawingName = drawingName,
            };

            return session;
        }

        /// <summary>
        /// Replaces every character that is invalid in a file name with a hyphen, one invalid
        /// character at a time; on Windows, where / and : are both invalid, "A/B:C" becomes
        /// "A-B-C".
        /// </summary>
        internal static string MakeSafeString(string input)
        {
            return Path.GetInvalidFileNameChars().Aggregate(input, (current, invalidChar) => current.Replace(invalidChar.ToString(), @"-"));
        }

        /// <summary>
        /// Conflicts are found by drawing name, not session name, so two identifiers with the same
        /// lead id and the same safe customer reference clash even if their ToString values differ.
        /// The exception carries the existing session's identifier when it has one.
        /// </summary>
        private void ThrowIfActiveConflict(IdentifiedDesignSessionImpl session)
        {
            if (_sessions.TryGetValue(session.DrawingName, out var conflict))
            {
                var conflictIdentifier = (conflict as IIdentifiedDesignSession)?.Identifier;
                throw new SessionActiveException(session.SessionName, session.DrawingName, conflictIdentifier);
            }
        }

        /// <summary>
        /// An existing session folder is an error unless ResumeInactive or ReplaceInactive is set,
        /// and the exception records whether a resumable file is there. ResumeInactive, which wins
        /// when both flags are set, clears only Working and keeps Checkpoint. ReplaceInactive
        /// removes the whole folder. Working is then created in every case, and Checkpoint only for
        /// writable sessions.
        /// </summary>
        private void PrepareSessionFolderOrThrowIfStorageConflict(IdentifiedDesignSessionImpl session, SessionOptions options)
        {
            if (_io.DirectoryExists(session.SessionFolder))
            {
                if (!options.HasFlag(SessionOptions.ResumeInactive) && !options.HasFlag(SessionOptions.ReplaceInactive))
                {
                    var hasResumable = TryFindResumableDrawing(session.SessionFolder, out _);
                    throw new SessionConflictException(session.SessionName, hasResumable);
                }

                if (options.HasFlag(SessionOptions.ResumeInactive))
                {
                    _io.DirectoryDelete(session.WorkingFolder, true);
                }
                else
                {
                    _io.DirectoryDelete(session.SessionFolder, true);
                }
            }

            _io.DirectoryCreateDirectory(session.WorkingFolder);

            if (session is {ReadOnly: false})
            {
                _io.DirectoryCreateDirectory(session.CheckpointFolder);
            }
        }

        /// <summary>
        /// Called only when QuoteId has a value, so .Value does not throw here. A null stream and a
        /// failed write both end as CouldNotWriteDesign. The file goes to the Working folder as
        /// DrawingName.drw, the same target CopyDesign uses.
        /// </summary>
        private async Task RetrieveDesignAsync(IIdentifiedDesignSession session)
        {
            var quoteId = session.Identifier.QuoteId.Value;
            using var stream = await _designFileService.RetrieveDesignFileAsync(quoteId);
            if (stream == null)
            {
                throw new ElvafenWinnerAgentException(ElvafenWinnerAgentError.CouldNotWriteDesign);
            }

            var targetFile = Path.Combine(session.OutputFolderName, $"{session.OutputFileName}.drw");
            var saved = _designFileService.WriteDesignFileDrw(stream, targetFile);
            if (!saved)
            {
                throw new ElvafenWinnerAgentException(ElvafenWinnerAgentError.CouldNotWriteDesign);
            }
        }

        /// <summary>
        /// The extension is lower-cased so ".DRW" or ".Zip" still match. .drw and .bck files are
        /// copied as they are, overwriting the target. A .zip is opened and passed as a stream to
        /// WriteDesignFileDrw, which must report success.
        /// </summary>
        private void CopyDesign(string filePath, IDesignSession session)
        {
            var targetFile = Path.Combine(session.OutputFolderName, $"{session.OutputFileName}.drw");

            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
                case ".drw" or ".bck":
                    _io.FileCopy(filePath, targetFile, true);
                    break;

                case ".zip":
                    using (var fileStream = _io.FileOpenRead(filePath))
                    {
                        var saved = _designFileService.WriteDesignFileDrw(fileStream, targetFile);
                        if (!saved)
                        {
                            throw new ElvafenWinnerAgentException(ElvafenWinnerAgentError.CouldNotWriteDesign);
                        }
                    }

                    break;

                default:
                    throw new NotSupportedException(@"File extension not supported");
            }
        }

        /// <summary>
        /// Picks the single newest file by last write time among Working\*.bck and
        /// Checkpoint\*.zip. A missing subfolder counts as empty, and with no files at all the
        /// result is false with a null path.
        /// </summary>
        private bool TryFindResumableDrawing(string sessionFolder, out string drawingPath)
        {
            IEnumerable<FileInfo> sessionFiles = _io.DirectoryExists(Path.Combine(sessionFolder, WorkingFolderName))
                ? _io.DirectoryInfoGetFiles(Path.Combine(sessionFolder, WorkingFolderName), "*.bck", SearchOption.TopDirectoryOnly)
                : Enumerable.Empty<FileInfo>();

            IEnumerable<FileInfo> checkpointFiles = _io.DirectoryExists(Path.Combine(sessionFolder, CheckpointFolderName))
                ? _io.DirectoryInfoGetFiles(Path.Combine(sessionFolder, CheckpointFolderName), @"*.zip", SearchOption.TopDirectoryOnly)
                : Enumerable.Empty<FileInfo>();

            var latest = sessionFiles.Concat(checkpointFiles)
                .OrderByDescending(fi => fi.LastWriteTime)
                .FirstOrDefault();

            if (latest == null)
            {
                drawingPath = null;
                return false;
            }

            drawingPath = latest.FullName;
            return true;
        }

        /// <summary>
        /// Base session: through IDesignSession it reports the Working folder as output folder, the
        /// drawing name as output file name, and always read-only.
        /// </summary>
        private class DesignSessionImpl : IDesignSession
        {
            public string SessionFolder { get; set; }
            public string WorkingFolder { get; set; }
            public string SessionName { get; set; }
            public string DrawingName { get; set; }

            string IDesignSession.OutputFolderName => WorkingFolder;
            string IDesignSession.OutputFileName => DrawingName;
            bool IDesignSession.ReadOnly => true;
        }

        /// <summary>
        /// Listing IDesignSession again re-implements it, so IDesignSession.ReadOnly maps to this
        /// class's settable ReadOnly. The output folder and file name still come from the base
        /// class's explicit implementations.
        /// </summary>
        private sealed class IdentifiedDesignSessionImpl : DesignSessionImpl, IIdentifiedDesignSession, IDesignSession
        {
            public DesignIdentifier Identifier { get; set; }
            public string CheckpointFolder { get; set; }
            public bool ReadOnly { get; set; }
        }
    }
}
