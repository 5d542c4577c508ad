/*
 * Single-instance guard with a bool TryAcquire, Release, and IDisposable's Dispose.
 */
using System;

namespace Elvafen.Integration.Winner
{
    public interface ISingleInstanceStrategy : IDisposable
    {
        bool TryAcquire();
        void Release();
    }
}
