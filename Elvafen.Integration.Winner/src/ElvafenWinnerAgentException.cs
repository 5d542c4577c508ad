/*
 * Wraps an ElvafenWinnerAgentError code in an exception whose message is a fixed, readable
 * description of that code. The code itself stays available through Error, so callers can branch
 * on the kind of failure; TryStoreAsync, for example, does this to detect an Unauthorised
 * response.
 */
using System;

namespace Elvafen.Integration.Winner
{
    public class ElvafenWinnerAgentException : Exception
    {
        private readonly ElvafenWinnerAgentError error;

        public ElvafenWinnerAgentError Error => error;

        /// <summary>
        /// The message is chosen from the error code when the base constructor runs and cannot
        /// change afterwards.
        /// </summary>
        public ElvafenWinnerAgentException(ElvafenWinnerAgentError error) : base(GetElvafenWinnerAgentErrorDescription(error))
        {
            this.error = error;
        }

        /// <summary>
        /// Maps each listed code to its description. Any code without a case, including a value
        /// cast from an out-of-range integer, falls through to the generic default message.
        /// </summary>
        private static string GetElvafenWinnerAgentErrorDescription(ElvafenWinnerAgentError error)
        {
            switch (error)
            {
                case ElvafenWinnerAgentError.CouldNotRetrieveDesign:
                    return "Could not retrieve the design file from Elvafen.";
                case ElvafenWinnerAgentError.CouldNotWriteDesign:
                    return "Could not write the design file to the local file system.";
                case ElvafenWinnerAgentError.CouldNotWritePreview:
                    return "Could not write the preview image file to the local file system.";
                case ElvafenWinnerAgentError.CouldNotWriteViewPoints:
                    return "Could not write the viewpoints zip file to the local file system. Viewpoints are required to publish to the Showcase.";
                case ElvafenWinnerAgentError.Unauthorised:
                    return "Unauthorised call made to Elvafen. Re-authorisation required with token.";
                case ElvafenWinnerAgentError.CouldNotRetrieveCustomerDetails:
                    return "Could not retrieve customer details from Elvafen.";
                case ElvafenWinnerAgentError.CouldNotRetrieveCreateInfoDetails:
                    return "Could not retrieve details for winner create/open from Elvafen.";
                case ElvafenWinnerAgentError.CouldNotSetCustomerNumber:
                    return "Could not set customer number for account.";
                case ElvafenWinnerAgentError.CouldNotRetrieveWinnerConfig:
                    return "Could not retrieve Winner config from Elvafen.";
                default:
                    return "Elvafen Winner Agent Generic Error Message.";
            }
        }
    }
}
