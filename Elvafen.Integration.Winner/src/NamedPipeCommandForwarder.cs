using System;
using System.IO.Pipes;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Client side, used by a second launch to hand its arguments to the running instance; all
    /// failures are logged and swallowed, so the caller never sees an exception.
    /// </summary>
    public sealed class NamedPipeCommandForwarder : ICommandForwarder
    {
        private readonly string _pipeName;
        private readonly ILogger<NamedPipeCommandForwarder> _logger;

        public NamedPipeCommandForwarder(
            string pipeName,
            ILogger<NamedPipeCommandForwarder> logger)
        {
            _pipeName = pipeName;
            _logger = logger;
        }

        public void ForwardCommand(string[] args)
        {
            try
            {
                _logger.LogInformation("forwardcommand - pipename: " + _pipeName + ".");

                // A launch with no arguments has nothing to forward and never opens the pipe.
                if (args == null || args.Length == 0)
                {
                    _logger.LogInformation("forwardcommand - no args.");
                    return;
                }

                // CurrentUserOnly restricts the connection to a server that runs as the same user.
#if NETCOREAPP
                using (var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out, PipeOptions.CurrentUserOnly))
#else
                using (var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out, PipeOptions.None))
#endif
                {
                    _logger.LogInformation(pipe.IsConnected.ToString());                    
                    // Blocks for up to 60 seconds waiting for the server; on timeout the exception
                    // is logged and the arguments are dropped.
                    pipe.Connect(60000);
                    _logger.LogInformation("forwardcommand - begin writing " + string.Join(",", args) + " to pipe stream.");
                    Serde.WriteToStream(pipe, args);
                    _logger.LogInformation("forwardcommand - write to stream complete.");
                    pipe.Flush();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
            }
        }
    }
}
