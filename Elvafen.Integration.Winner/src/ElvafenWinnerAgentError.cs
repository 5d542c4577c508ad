/*
 * Lists the failure categories the agent can report; GenericError comes first, so it has the value
 * 0 and is the default.
 */
namespace Elvafen.Integration.Winner
{
    public enum ElvafenWinnerAgentError
    {
        GenericError,
        CouldNotRetrieveDesign,
        CouldNotWriteDesign,
        Unauthorised,
        CouldNotRetrieveCustomerDetails,
        CouldNotSetCustomerNumber,
        CouldNotWritePreview,
        CouldNotWriteViewPoints,
        CouldNotRetrieveCreateInfoDetails,
        CouldNotRetrieveWinnerConfig
    }
}
