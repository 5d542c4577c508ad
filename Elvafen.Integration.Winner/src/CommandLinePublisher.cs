using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Posts command line entries as verified commands
    /// </summary>
    /// <seealso cref="CommandPublisherBase" />
    public sealed class CommandLinePublisher : CommandPublisherBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLinePublisher" /> class.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="verifier">The verifier.</param>
        /// <param name="logger">The logger.</param>
        public CommandLinePublisher(ICommandWriter writer, ICommandVerifier verifier, ILogger<CommandLinePublisher> logger)
            : base(writer, verifier, logger)
        {
        }

        /// <summary>
        /// Reads command and signature from the command line, verifies, and posts if verified
        /// </summary>
        /// <param name="ct">The cancellation event</param>
        /// <returns>A task representing the operation</returns>
        protected override async Task ExecuteAsync(CancellationToken ct)
        {
            // Element 0 is the program path, so a length below 2 means no arguments were passed.
            var commandLineArgs = Environment.GetCommandLineArgs();

            // Check to make sure that there is at least one command
            if (commandLineArgs.Length < 2)
            {
                // Nothing is verified or written when no arguments are present.
                return;
            }

            // Get the array for args exclusing the first entry on the command line.
            var args = commandLineArgs[1..];
            // The range drops only the program path, e.g. ["app.exe", "open", "sig"] becomes
            // ["open", "sig"].
            await this.VerifyAndWriteAsync(args, ct);
        }
    }
}
