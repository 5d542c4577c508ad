/*
 * Turns a cancellation token into a task that completes once the token is canceled. If the token
 * is already canceled, the task completes at once.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner.App
{
    public static class CancellationTokenExtensions
    {
        public static Task WhenCanceled(this CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            cancellationToken.Register(s => ((TaskCompletionSource<bool>) s!).SetResult(true), tcs);
            return tcs.Task;
        }
    }
}
