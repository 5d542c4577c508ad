/*
 * Declares the agent's calls to Elvafen. Seven members are asynchronous;
 * UpdateShowcaseConfiguration, RetrieveCloudCredentials and GetWinnerInitSettings run
 * synchronously.
 */
using Elvafen.Int.WinnerDesign;
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.Models;
using System.IO;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Calls to the Elvafen CRM for designs, customer data, credentials and Winner settings.
    /// </summary>
    public interface IElvafenClient
    {
        /// <summary>
        /// Returns the design as a raw stream, while the Showcase variant returns an attachment
        /// description instead.
        /// </summary>
        Task<Stream> RetrieveDesignFileAsync(int quoteId);
        Task<WinnerQuoteAttachment> ShowcaseRetrieveDesignFileAsync(int quoteId);
        Task<int> StoreDesignFileAsync(Stream stream);
        Task<bool> ValidateWinnerDesignConfigurationAsync(string elvafenURL, string token);
        void UpdateShowcaseConfiguration(string cloudAccountEmail, string cloudAccountPassword);
        Task<WinnerCustomerNode> RetrieveCustomerInfoAsync(int leadId);
        Task<WinnerCreateInfoNode> RetrieveCreateInfoAsync(int leadId, int? quoteId = null);
        Task SetCustomerNumberAsync(int custId, string custNumber);
        ShowcaseOptions RetrieveCloudCredentials();
        /// <summary>
        /// WinnerService2 falls back to WinnerInitSettings.Default when this throws or returns
        /// null.
        /// </summary>
        WinnerInitSettings GetWinnerInitSettings();
    }
}
