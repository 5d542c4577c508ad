/*
 * Hosted service that waits for the drawing service to finish initialising, then reads commands
 * one at a time until shutdown. Each command is an argument array holding a verb and then a design
 * identifier. View, open and create all go to CreateOrOpenDrawingAsync, with a flag set only for
 * view. Malformed or unknown commands are logged and skipped. A failure while handling one command
 * is logged and does not end the loop. Cancellation, whether seen as the token or as
 * OperationCanceledException, stops the worker.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.App
{
    public sealed class CommandWorker : BackgroundService
    {
        private readonly ILogger<CommandWorker> _logger;
        private readonly ICommandReader _commandReader;
        private readonly IWinnerService2 _winnerService;

        public CommandWorker(ILogger<CommandWorker> logger, ICommandReader commandReader, IWinnerService2 winnerService)
        {
            _logger = logger;
            _commandReader = commandReader;
            _winnerService = winnerService;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            await RunBackgroundWorker(stoppingToken);

            // This is logged after every exit of the worker, including the early returns during
            // initialisation.
            _logger.LogInformation("Stopped");
        }

        private async Task RunBackgroundWorker(CancellationToken stoppingToken)
        {
            _logger.LogInformation("Starting. Waiting for WinnerService to Initialize.");
            try
            {
                var initTask = _winnerService.InitializedWait;
                // Waits for the service to finish initialising or for shutdown, whichever comes
                // first; awaiting the task that completed rethrows a faulted init, which the catch
                // below logs.
                await await Task.WhenAny(_winnerService.InitializedWait, stoppingToken.WhenCanceled());
                // This point is reached only when the awaited task finished without throwing. If
                // the token fired first, the init task may still be pending, so the token check is
                // what stops the worker here.
                if (initTask.IsCanceled || stoppingToken.IsCancellationRequested)
                {
                    _logger.LogInformation("Stopping");
                    return;
                }
            }
            catch (OperationCanceledException)
            {
                _logger.LogInformation("Stopping");
                return;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error");
                return;
            }

            // The token is checked once per command. It is also passed to the reader, so a read
            // that is waiting can be ended by shutdown.
            while (!stoppingToken.IsCancellationRequested)
            {
                _logger.LogInformation("Waiting for command");

                try
                {
                    var args = await _commandReader.ReadCommandAsync(stoppingToken);
                    // A command needs at least two entries: a verb that is not blank and a second
                    // entry that DesignIdentifier.TryParse accepts. For example, a command holding
                    // only "view" fails the length check. Entries after the second are ignored
                    // except in the log line.
                    if (args == null || args.Length < 2
                        || string.IsNullOrWhiteSpace(args[0])
                        || !DesignIdentifier.TryParse(args[1], out var designId))
                    {
                        _logger.LogWarning("Received command with invalid structure");
                        continue;
                    }

                    _logger.LogInformation("Processing command '{0}'", string.Join(' ', args));

                    var command = args[0];
                    // Verbs are compared case-sensitively, so "Open" falls through to the
                    // unrecognised-command warning.
                    if (command == "view" || command == "open" || command == "create")
                    {
                        await _winnerService.CreateOrOpenDrawingAsync(designId, command == "view", overwrite: false);
                        continue;
                    }

                    _logger.LogWarning("Unrecognised command '{0}'", command);
                }
                catch (OperationCanceledException)
                {
                    // Breaking here leaves the loop immediately, even though the token check at
                    // the top would also end it.
                    _logger.LogInformation("Stopping");
                    break;
                }
                catch (Exception e)
                {
                    // Any other error skips only this command; the loop goes back to waiting for
                    // the next one.
                    _logger.LogError(e, "Error processing command");
                }
            }
        }
    }
}
