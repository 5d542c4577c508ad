/*
 * Defines an exception whose only constructor sets a fixed message: no active session matched the
 * requested session detail.
 */
using System;

namespace Elvafen.Integration.Winner
{
    public sealed class SessionNotFoundException : Exception
    {
        #region Constants

        private const string DefaultErrorMessage = "No active session was found matching the requested session detail";

        #endregion

        #region Ctor

        public SessionNotFoundException()
            : base(DefaultErrorMessage)
        {
        }

        #endregion
    }
}
