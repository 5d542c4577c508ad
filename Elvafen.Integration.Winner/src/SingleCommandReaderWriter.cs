/*
 * Hands commands from a writer to a reader through a bounded channel that holds at most one
 * command. A newer command replaces one that has not been read yet.
 */
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    public sealed class SingleCommandReaderWriter : ICommandWriter, ICommandReader
    {
        private static Channel<T> BuildChannel<T>(int capacity, BoundedChannelFullMode fullMode)
        {
            var options = new BoundedChannelOptions(capacity)
            {
                FullMode = fullMode
            };
            return Channel.CreateBounded<T>(options);
        }
        /// <summary>
        /// With capacity 1 and DropOldest, a write never waits for space. If A and then B are
        /// written before any read, TryReadCommand returns B, and the next call returns false.
        /// </summary>
        private readonly Channel<string[]> _commands = BuildChannel<string[]>(1, BoundedChannelFullMode.DropOldest);

        public ValueTask WriteCommandAsync(string[] args, CancellationToken ct)
        {
            return _commands.Writer.WriteAsync(args, ct);
        }

        public bool TryReadCommand(out string[] args)
        {
            return _commands.Reader.TryRead(out args);
        }

        public ValueTask<string[]> ReadCommandAsync(CancellationToken ct)
        {
            return _commands.Reader.ReadAsync(ct);
        }
    }
}
