/*
 * Read-only view of a design session's output folder, output file name and read-only flag.
 */
namespace Elvafen.Integration.Winner
{
    public interface IDesignSession
    {
        string OutputFolderName { get; }
        string OutputFileName { get; }
        bool ReadOnly { get; }
    }
}
