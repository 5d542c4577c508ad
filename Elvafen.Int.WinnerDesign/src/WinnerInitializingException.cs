/*
 * An exception type for when WinnerComLib is still initializing. The parameterless constructor
 * uses a fixed message saying so, and the other constructors pass the caller's message and inner
 * exception straight to Exception.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class WinnerInitializingException : Exception
    {


        #region Constructors

        public WinnerInitializingException() : base(DefaultErrorMessage) { }

        public WinnerInitializingException(String message) : base(message) { }

        public WinnerInitializingException(String message, Exception inner) : base(message, inner) { }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "WinnerComLib is initializing";

        #endregion

    }
}
