using System.Threading;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Reads a command from an inter-process stream
    /// </summary>
    public interface ICommandReader
    {
        /// <summary>
        /// Attempts to read a command
        /// </summary>
        bool TryReadCommand(out string[] args);

        /// <summary>
        /// Asynchronously reads a command
        /// </summary>
        ValueTask<string[]> ReadCommandAsync(CancellationToken ct);
    }
}
