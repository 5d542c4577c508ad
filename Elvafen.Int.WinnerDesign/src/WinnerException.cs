/*
 * Defines an unsealed exception that can carry a nullable integer result code. A code passed alone
 * is mapped to a WINAPI-prefixed name, and unlisted codes or null fall back to ERROR. Because the
 * class is not sealed, other types may derive from it.
 */
using System;

namespace Elvafen.Int.WinnerDesign
{
    public class WinnerException : Exception
    {


        #region Constructors

        public WinnerException() : base(DefaultErrorMessage) { }

        public WinnerException(String message) : base(message) { }

        public WinnerException(String message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Chains to the two-argument constructor so both Result and the mapped message are set.
        /// For example, -12 yields WINAPI_SERVER_BUSY, while -5 has no case and yields ERROR.
        /// </summary>
        public WinnerException(Int32? result) : this(result, GetErrorMessage(result)) { }

        public WinnerException(Int32? result, String message) : base(message)
        {
            Result = result;
        }

        public WinnerException(Int32? result, String message, Exception inner) : base(message, inner)
        {
            Result = result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Left null by the constructors that take no result code.
        /// </summary>
        public Int32? Result { get; private set; }

        #endregion

        #region Private methods

        private static String GetErrorMessage(Int32? result = null)
        {
            if (result.HasValue)
            {
                // Only the listed negative codes have names here. Any other value, including zero
                // or a positive value, returns DefaultErrorMessage.
                switch (result)
                {
                    case -16: return "WINAPI_TIMEOUT_ERROR";
                    case -15: return "WINAPI_COMMUNICATION_ERROR";
                    case -14: return "WINAPI_FUNCTION_NOT_AVAILABLE";
                    case -13: return "WINAPI_NOT_INITIATED";
                    case -12: return "WINAPI_SERVER_BUSY";
                    case -11: return "WINAPI_SERVER_NOT_AVAILABLE";
                    case -10: return "WINAPI_ILLEGAL_PARAMETER";
                    case -4: return "WINAPI_CANCELLED";
                    case -3: return "WINAPI_KEY_NOT_FOUND";
                    case -2: return "WINAPI_ACCESS_DENIED";
                    case -1: return "WINAPI_ERROR";
                }
            }

            return DefaultErrorMessage;
        }

        #endregion

        #region Statics

        private const String DefaultErrorMessage = "ERROR";

        #endregion

    }
}
