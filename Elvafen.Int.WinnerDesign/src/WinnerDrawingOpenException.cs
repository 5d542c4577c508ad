/*
 * An exception type whose parameterless constructor supplies a fixed message: WinnerComLib,
 * initialized in single-drawing mode, already has an open drawing. The other constructors take the
 * caller's message and inner exception unchanged.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class WinnerDrawingOpenException : Exception
    {


        #region Constructors

        public WinnerDrawingOpenException() : base(DefaultErrorMessage) { }

        public WinnerDrawingOpenException(String message) : base(message) { }

        public WinnerDrawingOpenException(String message, Exception inner) : base(message, inner) { }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "WinnerComLib was initialized in single-drawing mode and already has an open drawing";

        #endregion

    }
}
