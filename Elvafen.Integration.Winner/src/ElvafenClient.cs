/*
 * Calls the CRM over HTTP and turns each answer into a model, a stream, a quote id or an
 * exception. Every public call except the validation call goes through SendChecked, which reads
 * the current URL and token, sends through SendAsync, and turns a transport failure or a failure
 * status into an ElvafenWinnerAgentException. JSON answers are read by GetJsonAsync and
 * ReadJsonAsync. The synchronous getters and the credentials update wrap the async path in
 * RunSync.
 */
using Elvafen.Int.WinnerDesign;
using Elvafen.Integration.Winner.Communication;
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.Models;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// HTTP client of the Elvafen CRM. URL and token are read from the Elvafen section at every
    /// call, so a configuration saved by the settings form applies at once.
    /// </summary>
    public sealed class ElvafenClient : IElvafenClient
    {
        /// <summary>
        /// One client serves every call and every instance. The token is set on each request
        /// message, not on the client's default headers, so one call's token is never carried into
        /// another call.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Read through CurrentValue at each send, so a URL or token saved after construction is
        /// used by the next call.
        /// </summary>
        private readonly IOptionsMonitor<ElvafenOptions> _elvafenOptions;
        /// <summary>
        /// Written only by UpdateShowcaseConfiguration, and only after the CRM has accepted the
        /// account.
        /// </summary>
        private readonly IWritableOptions<ShowcaseOptions> _showcaseOptions;

        public ElvafenClient(IOptionsMonitor<ElvafenOptions> elvafenOptions, IWritableOptions<ShowcaseOptions> showcaseOptions)
        {
            _elvafenOptions = elvafenOptions;
            _showcaseOptions = showcaseOptions;
        }

        public async Task<bool> ValidateWinnerDesignConfigurationAsync(string elvafenURL, string token)
        {
            // Uses the URL and token passed in, not the saved ones, so a configuration can be
            // checked before it is stored.
            using var response = await SendAsync(HttpMethod.Get, ElvafenRoutes.Validate, null, elvafenURL, token).ConfigureAwait(false);
            // A refused token returns false. Any other failure status makes
            // EnsureSuccessStatusCode throw HttpRequestException.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return false;
            }
            response.EnsureSuccessStatusCode();
            return true;
        }

        /// <summary>
        /// RunSync blocks until the answer arrives. GetResult rethrows the
        /// ElvafenWinnerAgentException itself, without wrapping it in an AggregateException.
        /// </summary>
        public WinnerInitSettings GetWinnerInitSettings()
            => RunSync(() => GetJsonAsync<WinnerInitSettings>(ElvafenRoutes.Settings, ElvafenWinnerAgentError.CouldNotRetrieveWinnerConfig));

        /// <summary>
        /// A missing quote id formats as an empty value. Lead 5 with no quote gives
        /// api/winner/createinfo?leadId=5&amp;quoteId=.
        /// </summary>
        public Task<WinnerCreateInfoNode> RetrieveCreateInfoAsync(int leadId, int? quoteId = null)
            => GetJsonAsync<WinnerCreateInfoNode>(string.Format(ElvafenRoutes.CreateInfo, leadId, quoteId), ElvafenWinnerAgentError.CouldNotRetrieveCreateInfoDetails);

        public Task<WinnerCustomerNode> RetrieveCustomerInfoAsync(int leadId)
            => GetJsonAsync<WinnerCustomerNode>(string.Format(ElvafenRoutes.Customer, leadId), ElvafenWinnerAgentError.CouldNotRetrieveCustomerDetails);

        public Task<WinnerQuoteAttachment> ShowcaseRetrieveDesignFileAsync(int quoteId)
            => GetJsonAsync<WinnerQuoteAttachment>(string.Format(ElvafenRoutes.QuoteAttachment, quoteId), ElvafenWinnerAgentError.CouldNotRetrieveDesign);

        public ShowcaseOptions RetrieveCloudCredentials()
            => RunSync(() => GetJsonAsync<ShowcaseOptions>(ElvafenRoutes.CloudCredentials, ElvafenWinnerAgentError.GenericError));

        /// <summary>
        /// The design zip, read whole into memory so it can be opened as an archive.
        /// </summary>
        public async Task<Stream> RetrieveDesignFileAsync(int quoteId)
        {
            // The response is disposed on return, so the bytes are copied out first. The returned
            // stream starts at position 0 and belongs to the caller.
            using var response = await SendChecked(HttpMethod.Get, string.Format(ElvafenRoutes.Design, quoteId), null, ElvafenWinnerAgentError.CouldNotRetrieveDesign).ConfigureAwait(false);
            return new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
        }

        public async Task<int> StoreDesignFileAsync(Stream stream)
        {
            // The stream is read from its current position, so a stream that has just been written
            // must be rewound first.
            var content = new StreamContent(stream);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
            using var response = await SendChecked(HttpMethod.Post, ElvafenRoutes.Designs, content, ElvafenWinnerAgentError.GenericError).ConfigureAwait(false);
            return (await ReadJsonAsync<StoreDesignFileResponse>(response).ConfigureAwait(false)).QuoteId;
        }

        public async Task SetCustomerNumberAsync(int custId, string custNumber)
        {
            var body = JsonContent(new SetCustomerNumberRequest { CustomerNumber = custNumber });
            using var response = await SendChecked(HttpMethod.Post, string.Format(ElvafenRoutes.CustomerNumber, custId), body, ElvafenWinnerAgentError.CouldNotSetCustomerNumber).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the account to the CRM, then keeps it in the CloudCredentials section.
        /// </summary>
        public void UpdateShowcaseConfiguration(string cloudAccountEmail, string cloudAccountPassword)
        {
            var credentials = new WinnerCloudCredentials
            {
                CloudAccountEmail = cloudAccountEmail,
                CloudAccountPassword = cloudAccountPassword,
                ComputerName = Environment.MachineName,
            };
            // The CRM call throws on failure, so the local settings change only after the CRM has
            // stored the account. The lambda returns true only because RunSync needs a result.
            RunSync(async () =>
            {
                using var response = await SendChecked(HttpMethod.Post, ElvafenRoutes.CloudCredentials, JsonContent(credentials), ElvafenWinnerAgentError.GenericError).ConfigureAwait(false);
                return true;
            });

            _showcaseOptions.Update(options =>
            {
                options.CloudAccountEmail = cloudAccountEmail;
                options.CloudAccountPassword = cloudAccountPassword;
            });
        }

        /// <summary>
        /// The synchronous calls run on the UI thread: the work runs on the thread pool, so no
        /// continuation waits for the blocked UI thread.
        /// </summary>
        private static T RunSync<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();

        private async Task<T> GetJsonAsync<T>(string route, ElvafenWinnerAgentError error)
        {
            using var response = await SendChecked(HttpMethod.Get, route, null, error).ConfigureAwait(false);
            return await ReadJsonAsync<T>(response).ConfigureAwait(false);
        }

        private static async Task<T> ReadJsonAsync<T>(HttpResponseMessage response)
            => JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));

        private static StringContent JsonContent(object value)
            => new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");

        /// <summary>
        /// A refused token becomes Unauthorised, any other failure the given error.
        /// </summary>
        private async Task<HttpResponseMessage> SendChecked(HttpMethod method, string route, HttpContent content, ElvafenWinnerAgentError error)
        {
            var options = _elvafenOptions.CurrentValue;
            HttpResponseMessage response;
            try
            {
                response = await SendAsync(method, route, content, options.URL, options.Token).ConfigureAwait(false);
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException is mapped to the given error. Any other exception from
                // the send passes through unchanged.
                throw new ElvafenWinnerAgentException(error);
            }

            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            // The caller never receives a failed response, so it is disposed here. Example: a 401
            // on a design download becomes Unauthorised, and a 404 becomes CouldNotRetrieveDesign.
            response.Dispose();
            throw new ElvafenWinnerAgentException(response.StatusCode == HttpStatusCode.Unauthorized ? ElvafenWinnerAgentError.Unauthorised : error);
        }

        private static Task<HttpResponseMessage> SendAsync(HttpMethod method, string route, HttpContent content, string url, string token)
        {
            // Trailing slashes are trimmed and exactly one is added, so the route resolves below
            // the base path. With a base ending in /crm, the route goes under /crm/. Without the
            // slash, Uri resolution would replace the crm segment with the route.
            var request = new HttpRequestMessage(method, new Uri(new Uri(url.TrimEnd('/') + "/"), route)) { Content = content };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return Http.SendAsync(request);
        }
    }
}
