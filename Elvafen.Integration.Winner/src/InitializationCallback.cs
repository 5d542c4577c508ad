/*
 * Callback that receives whether initialization succeeded or failed.
 */
namespace Elvafen.Integration.Winner
{
    public delegate void InitializationCallback(InitializationResult result);
}
