/*
 * Turns a design session into the drawing description the Winner client needs, then asks that
 * client either to create a new drawing or to open an existing .drw from the session's output
 * folder. Identified sessions first fetch project and contact details from the Elvafen client;
 * other sessions send no project data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elvafen.Integration.Winner.Models;
using Elvafen.Int.WinnerDesign;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class DrawingService : IDrawingService
    {
        private readonly ILogger<DrawingService> _logger;
        private readonly IElvafenClient _elvafenClient;
        private readonly IWinnerClient _winnerClient;
        private readonly ISystemIOWrapper _io;

        public DrawingService(ILogger<DrawingService> logger, IElvafenClient elvafenClient, IWinnerClient winnerClient, ISystemIOWrapper io)
        {
            _logger = logger;
            _elvafenClient = elvafenClient;
            _winnerClient = winnerClient;
            _io = io;
        }
        
        /// <summary>
        /// Read-only sessions are refused before any remote call; the drawing is created with no
        /// input file, only with the session's output folder and file name.
        /// </summary>
        public async Task CreateDrawingAsync(IIdentifiedDesignSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (session.ReadOnly)
            {
                throw new ArgumentException(@"CANNOT_CREATE_DRAWING_IN_READONLY_SESSION", nameof(session));
            }

            var drawingInfo = await ConstructDrawingInfoAsync(session);

            _winnerClient.CreateDrawing(drawingInfo);
        }

        public async Task OpenDrawingAsync(IDesignSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            // Takes the first .drw the listing returns in the output folder, which is where the
            // session service writes DrawingName.drw; a folder without one is an argument error.
            var inputDrawing = _io.DirectoryGetFiles(session.OutputFolderName, @"*.drw", SearchOption.TopDirectoryOnly).FirstOrDefault();

            if (inputDrawing == null)
            {
                throw new ArgumentException(@"NO_DRW_FILE_FOUND", nameof(session));
            }

            var drawingInfo = await ConstructDrawingInfoAsync(session, inputDrawing);

            _winnerClient.OpenDrawing(drawingInfo, session.ReadOnly);
        }

        /// <summary>
        /// InputDrawing stays null when called from CreateDrawingAsync, which is how the create and
        /// open requests differ.
        /// </summary>
        private async Task<DrawingInfo> ConstructDrawingInfoAsync(IDesignSession session, string inputDrawingFilePath = null)
        {
            ProjectInfo projectInfo = null;

            if (session is IIdentifiedDesignSession identifiedSession)
            {
                projectInfo = await ConstructProjectInfo(identifiedSession.Identifier);
            }

            return new DrawingInfo
            {
                InputDrawing = inputDrawingFilePath,
                OutputFolder = session.OutputFolderName,
                OutputFileName = session.OutputFileName,
                Project = projectInfo,
            };
        }

        /// <summary>
        /// A null result from the Elvafen client becomes CouldNotRetrieveCreateInfoDetails. The
        /// Branch and Customer objects are always built, and each of their fields is null when the
        /// branch, the customer or their address is missing. The project reference is the lead id
        /// with an L prefix, for example "L42", which matches the drawing name when there is no
        /// customer reference.
        /// </summary>
        private async Task<ProjectInfo> ConstructProjectInfo(DesignIdentifier identifier)
        {
            var createInfoResult = await _elvafenClient.RetrieveCreateInfoAsync(identifier.LeadId, identifier.QuoteId);
            if (createInfoResult == null)
            {
                throw new ElvafenWinnerAgentException(ElvafenWinnerAgentError.CouldNotRetrieveCreateInfoDetails);
            }

            return new ProjectInfo
            {
                ProjectReference = $"L{identifier.LeadId}",
                MilieuName = createInfoResult.MilieuName,
                AlternativeName = createInfoResult.AlternativeName,
                DesignerName = createInfoResult.DesignerName,
                Branch = new ContactInfo
                {
                    FullName = createInfoResult.Branch?.Address?.FullName,
                    Address = createInfoResult.Branch?.Address?.Addr,
                    Postcode = createInfoResult.Branch?.Address?.ZIP,
                    Telephone = createInfoResult.Branch?.Address?.Phone,
                    Email = createInfoResult.Branch?.Address?.EMail
                },
                Customer = new ContactInfo
                {
                    FullName = createInfoResult.Customer?.Address?.FullName,
                    Title = createInfoResult.Customer?.Address?.Title,
                    Address = createInfoResult.Customer?.Address?.Addr,
                    Mobile = createInfoResult.Customer?.Address?.Mobile,
                    Email = createInfoResult.Customer?.Address?.EMail,
                    LastName = createInfoResult.Customer?.Address?.SurName,
                    FirstName = createInfoResult.Customer?.Address?.FirstName
                },
            };
        }
    }
}
