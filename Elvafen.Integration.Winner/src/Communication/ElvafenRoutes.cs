namespace Elvafen.Integration.Winner.Communication
{
    /// <summary>
    /// Paths of the CRM's Winner calls, relative to the configured Elvafen URL. Every call sends
    /// the token as a bearer token; the CRM answers 401 to a refused token.
    /// </summary>
    public static class ElvafenRoutes
    {
        public const string Validate = "api/winner/validate";
        public const string Settings = "api/winner/settings";
        public const string CreateInfo = "api/winner/createinfo?leadId={0}&quoteId={1}";
        public const string Designs = "api/winner/designs";
        public const string Design = "api/winner/designs/{0}";
        public const string QuoteAttachment = "api/winner/quotes/{0}/attachment";
        public const string Customer = "api/winner/customers/{0}";
        public const string CustomerNumber = "api/winner/customers/{0}/number";
        public const string CloudCredentials = "api/winner/cloudcredentials";
    }

    /// <summary>
    /// The CRM's answer to a stored design: the quote it now belongs to.
    /// </summary>
    public sealed class StoreDesignFileResponse
    {
        public int QuoteId { get; set; }
    }

    /// <summary>
    /// The body that sets a customer's number.
    /// </summary>
    public sealed class SetCustomerNumberRequest
    {
        public string CustomerNumber { get; set; }
    }
}
