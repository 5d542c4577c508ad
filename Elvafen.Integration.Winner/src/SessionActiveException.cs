/*
 * Signals that a session matching the requested session and drawing details already exists. It
 * carries the session name, the drawing name and an optional design identifier for the handler,
 * and its message is always the fixed default text.
 */
using System;

namespace Elvafen.Integration.Winner
{
    public sealed class SessionActiveException : Exception
    {
        #region Constants

        private const string DefaultErrorMessage = "An active session was found matching the requested session detail";

        #endregion

        #region Ctor

        public SessionActiveException(string sessionName, string drawingName, DesignIdentifier identifier = null)
            : base(DefaultErrorMessage)
        {
            SessionName = sessionName;

            DrawingName = drawingName;

            Identifier = identifier;
        }

        #endregion

        #region Properties

        public string SessionName { get; private set; }

        public string DrawingName { get; private set; }

        public DesignIdentifier Identifier { get; private set; }

        #endregion
    }
}
