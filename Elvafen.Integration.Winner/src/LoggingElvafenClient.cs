/*
 * Each of the five logged calls writes an Information entry naming the method before delegating
 * and another after it returns. Its arguments are added at Debug level only, with the token
 * reduced to its length. For the two calls that return model objects, a non-null result is turned
 * into JSON by Serde.SerializeJson and appended to the completion entry, but only while Debug
 * logging is enabled. A failed call gets an Error entry in place of the completion entry.
 */
using Elvafen.Int.WinnerDesign;
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.Models;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Decorator over another IElvafenClient that logs each call and rethrows failures unchanged;
    /// only the first five members are logged, the rest pass straight through.
    /// </summary>
    public sealed class LoggingElvafenClient : IElvafenClient
    {
        private readonly IElvafenClient _inner;
        private readonly ILogger<LoggingElvafenClient> _logger;

        /// <summary>
        /// Both dependencies are stored as given; every value returned below comes from the inner
        /// client unchanged.
        /// </summary>
        public LoggingElvafenClient(IElvafenClient inner, ILogger<LoggingElvafenClient> logger)
        {
            _inner = inner;
            _logger = logger;
        }

        public WinnerInitSettings GetWinnerInitSettings()
        {
            // The method name is interpolated into the text, so it is fixed message text rather
            // than a structured log property.
            _logger.LogInformation($"Calling {nameof(GetWinnerInitSettings)}");
            WinnerInitSettings result;
            try
            {
                result = _inner.GetWinnerInitSettings();
            }
            catch (Exception ex)
            {
                // Passing the exception as the first argument lets the logger record its type and
                // stack; the method name alone is the message.
                _logger.LogError(ex, nameof(GetWinnerInitSettings));
                // A bare throw keeps the inner client's original stack trace, and it means the
                // Completed entry below is never written for a failed call.
                throw;
            }
            // Serializing the whole result only happens when Debug is enabled, yet the JSON is
            // still written at Information level; a null result falls to the plain Completed
            // message.
            if (_logger.IsEnabled(LogLevel.Debug) && result != null)
            {
                string json = Serde.SerializeJson(result);
                // The doubled braces leave a literal {0} placeholder in the template, which the
                // logger fills with the json argument.
                _logger.LogInformation($"Completed {nameof(GetWinnerInitSettings)} result={{0}}", json);
            }
            else
            {
                _logger.LogInformation($"Completed {nameof(GetWinnerInitSettings)}");
            }
            return result;
        }

        public async Task<bool> ValidateWinnerDesignConfigurationAsync(string elvafenURL, string token)
        {
            _logger.LogInformation($"Calling {nameof(ValidateWinnerDesignConfigurationAsync)}");
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                // Only the token's length is passed to the logger, never its text; a null token
                // passes null as the length.
                _logger.LogDebug($"{nameof(ValidateWinnerDesignConfigurationAsync)} elvafenURL={{0}}, token=({{1}})", elvafenURL, token?.Length);
            }
            bool result;
            try
            {
                result = await _inner.ValidateWinnerDesignConfigurationAsync(elvafenURL, token);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, nameof(ValidateWinnerDesignConfigurationAsync));
                throw;
            }
            // The boolean outcome is logged at Information level whether it is true or false.
            _logger.LogInformation($"Completed {nameof(ValidateWinnerDesignConfigurationAsync)} result={{0}}", result);
            return result;
        }

        public async Task<WinnerCreateInfoNode> RetrieveCreateInfoAsync(int leadId, int? quoteId = null)
        {
            _logger.LogInformation($"Calling {nameof(RetrieveCreateInfoAsync)}");
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug($"{nameof(RetrieveCreateInfoAsync)} leadId={{0}}, quoteId={{1}}", leadId, quoteId);
            }
            WinnerCreateInfoNode result;
            try
            {
                result = await _inner.RetrieveCreateInfoAsync(leadId, quoteId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, nameof(RetrieveCreateInfoAsync));
                throw;
            }
            // Same Debug-gated JSON logging as GetWinnerInitSettings; a null node logs the plain
            // Completed message.
            if (_logger.IsEnabled(LogLevel.Debug) && result != null)
            {
                string json = Serde.SerializeJson(result);
                _logger.LogInformation($"Completed {nameof(RetrieveCreateInfoAsync)} result={{0}}", json);
            }
            else
            {
                _logger.LogInformation($"Completed {nameof(RetrieveCreateInfoAsync)}");
            }
            return result;
        }

        public async Task<Stream> RetrieveDesignFileAsync(int quoteId)
        {
            _logger.LogInformation($"Calling {nameof(RetrieveDesignFileAsync)}");
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug($"{nameof(RetrieveDesignFileAsync)} quoteId={{0}}", quoteId);
            }
            Stream result;
            try
            {
                result = await _inner.RetrieveDesignFileAsync(quoteId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, nameof(RetrieveDesignFileAsync));
                throw;
            }
            // The returned stream is neither read nor logged, so its position and contents reach
            // the caller as the inner client left them.
            _logger.LogInformation($"Completed {nameof(RetrieveDesignFileAsync)}");
            return result;
        }

        public async Task<int> StoreDesignFileAsync(Stream stream)
        {
            // The stream argument is not logged; only the integer returned by the inner client
            // appears in the Completed entry.
            _logger.LogInformation($"Calling {nameof(StoreDesignFileAsync)}");
            int result;
            try
            {
                result = await _inner.StoreDesignFileAsync(stream);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, nameof(StoreDesignFileAsync));
                throw;
            }
            _logger.LogInformation($"Completed {nameof(StoreDesignFileAsync)} result={{0}}", result);
            return result;
        }

        /// <summary>
        /// From here on each member forwards directly, so failures and arguments, including the
        /// credentials passed to UpdateShowcaseConfiguration, are not logged.
        /// </summary>
        public ShowcaseOptions RetrieveCloudCredentials()
            => _inner.RetrieveCloudCredentials();

        public Task<WinnerCustomerNode> RetrieveCustomerInfoAsync(int leadId)
            => _inner.RetrieveCustomerInfoAsync(leadId);

        public Task SetCustomerNumberAsync(int custId, string custNumber)
            => _inner.SetCustomerNumberAsync(custId, custNumber);

        public Task<WinnerQuoteAttachment> ShowcaseRetrieveDesignFileAsync(int quoteId)
            => _inner.ShowcaseRetrieveDesignFileAsync(quoteId);

        public void UpdateShowcaseConfiguration(string cloudAccountEmail, string cloudAccountPassword)
            => _inner.UpdateShowcaseConfiguration(cloudAccountEmail, cloudAccountPassword);

    }
}
