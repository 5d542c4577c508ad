/*
 * Defines an exception that can carry a nullable integer result code alongside its message. When
 * it is built from a code alone, a private lookup turns the code into a fixed message name. A code
 * with no entry in that table, or a null code, falls back to the generic default message.
 * Constructors that take no code leave Result null.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class ShowcaseException : Exception
    {


        #region Constructors

        public ShowcaseException() : base(DefaultErrorMessage) { }

        public ShowcaseException(String message) : base(message) { }

        public ShowcaseException(String message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Chains to the two-argument constructor, so Result is stored and the message comes from
        /// GetErrorMessage. For example, -20 yields LOGIN_FAILED, while 7 or null yields the
        /// default message.
        /// </summary>
        public ShowcaseException(Int32? result) : this(result, GetErrorMessage(result)) { }

        public ShowcaseException(Int32? result, String message) : base(message)
        {
            Result = result;
        }

        public ShowcaseException(Int32? result, String message, Exception inner) : base(message, inner)
        {
            Result = result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the constructors that take a result set this; the parameterless and message-only
        /// constructors leave it null.
        /// </summary>
        public Int32? Result { get; private set; }

        #endregion

        #region Private methods

        private static String GetErrorMessage(Int32? result = null)
        {
            if (result.HasValue)
            {
                // The constant cases are matched against the nullable's underlying value. A code
                // with no case, such as -7, falls out of the switch to the default return.
                switch (result)
                {
                    case -22: return "USER_NOT_CLOUD_ADMIN";
                    case -21: return "SHOWROOM_NOT_ACTIVATED";
                    case -20: return "LOGIN_FAILED";
                    case -16: return "TIMEOUT_ERROR";
                    case -15: return "COMMUNICATION_ERROR";
                    case -14: return "FUNCTION_NOT_AVAILABLE";
                    case -13: return "NOT_INITIALIZED";
                    case -11: return "NO_INTERNET";
                    case -10: return "INVALID_PARAMETER";
                    case -6: return "SESSION_EXPIRED";
                    case -5: return "NOT_CONNECTED";
                    case -4: return "CANCELLED";
                    case -3: return "NOT_FOUND";
                    case -2: return "ACCESS_DENIED";
                    case -1: return "ERROR";
                    case -99: return "INTERNAL_EXCEPTION";
                }
            }

            return DefaultErrorMessage;
        }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "Generic error message.";

        #endregion

    }
}
