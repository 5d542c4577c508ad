using System;
using System.Threading;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Single instance strategy using a global mutex.
    /// </summary>
    public sealed class GlobalMutexStrategy : ISingleInstanceStrategy, IDisposable
    {
        /// <summary>
        /// The Mutex.
        /// </summary>
        private readonly Mutex _mutex;

        /// <summary>
        /// Whether acquired.
        /// </summary>
        private bool _held;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalMutexStrategy"/> class.
        /// </summary>
        /// <param name="mutexName">The mutex name.</param>
        /// <exception cref="System.ArgumentException">Thrown for errors if mutex name null or whitespace.</exception>
        public GlobalMutexStrategy(string mutexName)
        {
            if (string.IsNullOrWhiteSpace(mutexName))
            {
                throw new ArgumentException(null, nameof(mutexName));
            }

            // Passing false means creating the mutex does not take ownership; ownership comes only
            // from TryAcquire.
            _mutex = new Mutex(false, mutexName);
        }

        /// <summary>
        /// Tries to acquire.
        /// </summary>
        /// <returns>A value indicating whether acquired.</returns>
        public bool TryAcquire()
        {
            // A Mutex is re-entrant for its owning thread and would need two releases, so a second
            // acquire is rejected instead.
            if (_held)
            {
                throw new NotSupportedException("Mutex can only be acquired once");
            }

            // A zero timeout returns at once, false when another holder has it; WaitOne can throw
            // AbandonedMutexException if a previous owner exited without releasing.
            _held = _mutex.WaitOne(0, false);
            return _held;
        }

        /// <summary>
        /// Releases the single instance lock.
        /// </summary>
        public void Release()
        {
            if (!_held)
            {
                throw new NotSupportedException("Mutex not held");
            }

            // ReleaseMutex must run on the thread that acquired the mutex, otherwise it throws.
            _mutex.ReleaseMutex();
            _held = false;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _mutex.Dispose();
        }
    }
}
