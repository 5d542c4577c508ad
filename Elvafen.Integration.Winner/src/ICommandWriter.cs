using System.Threading;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Writes a command to an inter-process stream
    /// </summary>
    public interface ICommandWriter
    {
        /// <summary>
        /// Asynchronously writes a command
        /// </summary>
        ValueTask WriteCommandAsync(string[] args, CancellationToken ct);
    }
}
