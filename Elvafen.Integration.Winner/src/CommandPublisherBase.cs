using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    using System.Threading;

    /// <summary>
    /// Publishes commands to a queue.
    /// </summary>
    /// <seealso cref="IHostedService" />
    public abstract class CommandPublisherBase : BackgroundService
    {
        /// <summary>
        /// The expected URI scheme
        /// </summary>
        private const string Scheme = "elvafen";

        /// <summary>
        /// The logger for publishing
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The Verifier
        /// </summary>
        private readonly ICommandVerifier _verifier;

        /// <summary>
        /// The writer
        /// </summary>
        private readonly ICommandWriter _writer;
        
        protected CommandPublisherBase(
            ICommandWriter writer,
            ICommandVerifier verifier,
            ILogger logger)
        {
            this._writer = writer;
            this._verifier = verifier;
            this._logger = logger;
        }

        /// <summary>
        /// Verifies the and write asynchronous.
        /// </summary>
        protected async Task VerifyAndWriteAsync(string[] args, CancellationToken ct)
        {
            if (args == null || args.Length == 0)
            {
                this._logger.LogInformation("verifyandwriteasync - no args.");
                return;
            }
                    
            var (commandArgsArray, signature) = this.ParseArgs(args);

            // Exit if the signature is invalid
            if (!this._verifier.TryVerifyCommand(commandArgsArray, signature))
            {
                this._logger.LogInformation("verifyandwriteasync - invalid signature: " + signature + ".");
                return;
            }
 
            this._logger.LogInformation("verifyandwriteasync - write command to bus. commandargs: " + string.Join(",", commandArgsArray) + ", signature: " + signature + ".");
            await this._writer.WriteCommandAsync(commandArgsArray, ct);
        }

        /// <summary>
        /// Parses the arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>
        ///   A tuple containing the command arguments and signature.
        /// </returns>
        /// <exception cref="FormatException">
        /// Indicates that the uri structure is invalid
        /// </exception>
        private (string [] commandArgsArray, string signature) ParseArgs(string[] args)
        {
            this._logger.LogInformation($"parseargs - args:{string.Join(",", args)}, args.length: {args.Length}, scheme: {Scheme}.");
            if (args.Length >= 2)
            {
                return (args[..^1], args[^1]);
            }
            
            // This would be a uri if the app is called from a Standalone Command that uses StartupUri
            // The scheme Elvafen will launch this method
            if (args.Length == 1
                && Uri.TryCreate(args[0], UriKind.Absolute, out Uri uri)
                && uri.Scheme.Equals(Scheme)
                && !string.IsNullOrEmpty(uri.Query)
                && uri.Host.Equals("winner"))
            {
                var commandArgs = (string.IsNullOrEmpty(uri.AbsolutePath)
                    ? uri.Host
                    : uri.Host + uri.AbsolutePath).Split('/');
                var query = uri.Query;

                string signature = query.Substring(1, query.Length - 1);
                    
                return (commandArgs[1..], signature);
            }

            throw new FormatException();
        }
    }
}
