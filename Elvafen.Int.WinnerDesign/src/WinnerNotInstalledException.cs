/*
 * An exception type for when Winner is not installed. The parameterless constructor uses a fixed
 * message saying so, and the other constructors pass the caller's message and inner exception
 * straight to Exception.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class WinnerNotInstalledException : Exception
    {


        #region Constructors

        public WinnerNotInstalledException() : base(DefaultErrorMessage) { }

        public WinnerNotInstalledException(String message) : base(message) { }

        public WinnerNotInstalledException(String message, Exception inner) : base(message, inner) { }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "Winner is not installed";

        #endregion

    }
}
