/*
 * An exception type for when WinnerComLib is already initialized. The parameterless constructor
 * uses a fixed message saying so, and the other constructors pass the caller's message and inner
 * exception straight to Exception.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class WinnerInitializedException : Exception
    {


        #region Constructors

        public WinnerInitializedException() : base(DefaultErrorMessage) { }

        public WinnerInitializedException(String message) : base(message) { }

        public WinnerInitializedException(String message, Exception inner) : base(message, inner) { }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "WinnerComLib is already initialized";

        #endregion

    }
}
