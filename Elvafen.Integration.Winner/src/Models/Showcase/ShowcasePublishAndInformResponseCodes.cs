/*
 * Holds two response codes as strings: one for publishing an alternative, one for informing the
 * customer.
 */
namespace Elvafen.Integration.Winner.Models.Showcase
{
    public class ShowcasePublishAndInformResponseCodes
    {
        public string PublishAlternativeResponseCode { get; set; }
        public string InformCustomerResponseCode { get; set; }
    }
}
