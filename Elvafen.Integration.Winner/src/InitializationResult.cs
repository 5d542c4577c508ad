/*
 * Outcome passed to InitializationCallback: success or failure.
 */
namespace Elvafen.Integration.Winner
{
    public enum InitializationResult
    {
        Success,
        Failure
    }
}
