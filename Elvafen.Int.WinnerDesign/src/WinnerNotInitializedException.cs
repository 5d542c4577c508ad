/*
 * An exception type for when WinnerComLib has not been initialized. The parameterless constructor
 * uses a fixed message saying so, and the other constructors pass the caller's message and inner
 * exception straight to Exception.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class WinnerNotInitializedException : Exception
    {


        #region Constructors

        public WinnerNotInitializedException() : base(DefaultErrorMessage) { }

        public WinnerNotInitializedException(String message) : base(message) { }

        public WinnerNotInitializedException(String message, Exception inner) : base(message, inner) { }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "WinnerComLib is not initialized";

        #endregion

    }
}
