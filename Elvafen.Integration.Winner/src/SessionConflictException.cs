using System;

namespace Elvafen.Integration.Winner
{
    public sealed class SessionConflictException : Exception
    {
        #region Constants

        private const string DefaultErrorMessage = "A previously active session was found matching the requested session detail, which was not shut down correctly";

        #endregion

        #region Ctor

        /// <summary>
        /// Resumable stays false unless the caller passes true, and the session name is kept out of
        /// the message.
        /// </summary>
        public SessionConflictException(string sessionName, bool resumable = false)
            : base(DefaultErrorMessage)
        {
            SessionName = sessionName;
            
            Resumable = resumable;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the session name.
        /// </summary>
        public string SessionName { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the session can be resumed.
        /// </summary>
        public bool Resumable { get; private set; }

        #endregion
    }
}
