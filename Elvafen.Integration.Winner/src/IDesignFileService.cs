/*
 * Contract for handling design files: build an outgoing file from a source folder into a
 * destination folder, send a checkpoint folder to a pickup folder, fetch a design by quote id as a
 * stream, and write that stream out as a drawing, preview image or viewpoints archive. It also
 * stores and deletes files, and parses identifiers from file names;
 * TryGetElvafenInfoFromFileIdentifier returns quote type, lead, optional quote id and original
 * filename together as one tuple.
 */
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Elvafen.Integration.Winner.DataAccess;
using Elvafen.Integration.Winner.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Microsoft.Extensions.Options;

namespace Elvafen.Integration.Winner
{
    public interface IDesignFileService
    {
        void CreateFileToSendFromWinnerOutput2(string sourceFolder, string destinationFolder, string identifier, string fileIdentifier = null);
        Task<bool> TrySendToPickupFolderAsync2(string checkpointFolder, string identifier);
        Task<Stream> RetrieveDesignFileAsync(int quoteId);
        bool WriteDesignFileDrw(Stream stream, string destinationPath);
        bool WritePreviewFileJpg(Stream stream, string destinationPath);
        bool WriteViewpointsFileZip(Stream stream, string destinationPath);
        Task<TryStoreAsyncResponse> TryStoreAsync(string filename);
        void TryDeleteFiles(string path, string searchPattern);
        string TryGetIdentifierFromFileName(string filename);
        (int quoteTypeId, int leadId, int? quoteId, string originalFilename) TryGetElvafenInfoFromFileIdentifier(string identifier);
    }
}
