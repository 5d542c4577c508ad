/*
 * Runs a named-pipe server that receives argument arrays from other processes and passes each one,
 * unless stopping, to the base class's VerifyAndWriteAsync. ExecuteAsync loops on ReceiveAsync,
 * one client connection per pass, until the token is cancelled. ReceiveAsync turns a cancellation
 * or any failure into null, which the loop skips before waiting for the next client. The server
 * pipe is created once and shared by every pass. Cancelling the token also disposes the pipe
 * through the registration, so a wait that is already pending ends with an exception.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    public sealed class NamedPipeCommandPublisher : CommandPublisherBase
    {
        private readonly string _pipeName;
        private readonly ILogger<NamedPipeCommandPublisher> _logger;

        public NamedPipeCommandPublisher(
            string pipeName,
            ICommandWriter writer,
            ICommandVerifier verifier,
            ILogger<NamedPipeCommandPublisher> logger) : base(writer, verifier, logger)
        {
            _pipeName = pipeName;
            _logger = logger;
        }

        /// <summary>
        /// The outer catch logs whatever escapes the loop and ends the method without rethrowing,
        /// so the pipe is disposed and no more commands are received.
        /// </summary>
        protected override async Task ExecuteAsync(
            CancellationToken ct)
        {
            try
            {
                _logger.LogInformation("executeasync - pipename: " + _pipeName + ".");

                // The same pipe instance is reused for each connection, which works only because
                // ReceiveAsync always disconnects it in its finally block. The pipe is asynchronous so
                // that the wait for a connection observes the token.
                using (var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                // Under Mono WaitForConnectionAsync does not observe the token, so stopping closes the
                // pipe, which ends the wait.
                using (ct.Register(pipe.Dispose))
                {
                    // A null from ReceiveAsync, such as a failed read, skips only that client, and
                    // the loop goes on to wait for the next one.
                    while (!ct.IsCancellationRequested)
                    {
                        var args = await ReceiveAsync(pipe, ct);
                        _logger.LogInformation($"executeasync - args:{string.Join(",", args ?? Array.Empty<string>())}, cancellationrequested:{ct.IsCancellationRequested}.");
                        // Cancellation is checked again here because it can arrive after the read
                        // finished; a command received while stopping is dropped.
                        if (args != null && !ct.IsCancellationRequested)
                        {
                            await VerifyAndWriteAsync(args, ct);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the received arguments, or null when cancelled or on any exception. The
        /// exception is only logged, never thrown.
        /// </summary>
        private async Task<string[]> ReceiveAsync(
            NamedPipeServerStream pipe,
            CancellationToken ct)
        {
            try
            {
                _logger.LogInformation("receiveasync - wait for connection.");
                // Allows one client at a time, because the server was created with a limit of one
                // instance.
                await pipe.WaitForConnectionAsync(ct);

                // Cancellation can also show up as a normal return when disposal closes the pipe,
                // so the token is checked before reading.
                if (ct.IsCancellationRequested)
                {
                    _logger.LogInformation("cancellation requested.");
                    return null;
                }

                // Reads the whole argument array from the connected client; a malformed stream
                // lands in the catch below and yields null.
                var readResult = Serde.ReadFromStream(pipe);

                if (ct.IsCancellationRequested)
                {
                    _logger.LogInformation("cancellation requested.");
                    return null;
                }

                return readResult;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return null;
            }
            finally
            {
                // Disconnecting on every path leaves the pipe ready for the next
                // WaitForConnectionAsync.
                pipe.Disconnect();
                _logger.LogInformation("pipe connection disconnected.");
            }
        }
    }
}
