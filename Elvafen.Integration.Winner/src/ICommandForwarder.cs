/*
 * Declares one operation that forwards a command given as its argument array.
 */
namespace Elvafen.Integration.Winner
{
    public interface ICommandForwarder
    {
        void ForwardCommand(string[] args);
    }
}
