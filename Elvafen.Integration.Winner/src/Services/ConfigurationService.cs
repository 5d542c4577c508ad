/*
 * Reads, checks and stores the Elvafen URL and token held in writable options. Values are checked
 * against the options' validation attributes, then tested against the server through the client,
 * and only then written, after which ConfigurationChanged fires.
 */
using Elvafen.Integration.Winner.Configuration;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class ConfigurationService : IConfigurationService
    {
        private readonly IElvafenClient _elvafenClient;
        private readonly IWritableOptions<ElvafenOptions> _elvafenOptions;
        public ConfigurationService(IElvafenClient elvafenClient, IWritableOptions<ElvafenOptions> elvafenOptions)
        {
            _elvafenClient = elvafenClient;
            _elvafenOptions = elvafenOptions;
        }

        public event EventHandler ConfigurationChanged;

        public bool HasConfiguration()
            => TryValidate(_elvafenOptions.Value);

        public (string url, string token) ReadConfiguration()
        {
            var opts = _elvafenOptions.Value;
            // Stored values that fail their attributes throw rather than returning partial data.
            if (!TryValidate(opts))
            {
                throw new Exception("INVALID_CONFIGURATION");
            }
            return (opts.URL, opts.Token);
        }

        public async Task TestAndWriteConfigurationAsync(string url, string token)
        {
            var opts = new ElvafenOptions { URL = url, Token = token };
            // Each property is checked on its own so the exception names the parameter that
            // failed.
            if (!TryValidateProperty(opts, nameof(ElvafenOptions.URL), opts.URL))
            {
                throw new ArgumentException(null, nameof(url));
            }
            if (!TryValidateProperty(opts, nameof(ElvafenOptions.Token), opts.Token))
            {
                throw new ArgumentException(null, nameof(token));
            }

            // Validate configuration - throws otherwise
            if (!await _elvafenClient.ValidateWinnerDesignConfigurationAsync(url, token))
            {
                // A false answer from the server also aborts, so nothing is written unless the
                // remote check passes.
                throw new Exception("INVALID_CONFIGURATION");
            }

            _elvafenOptions.Update(options =>
            {
                options.Token = token;
                options.URL = url;
            });

            // Raised only after the options are updated, so handlers read the new values.
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        private static bool TryValidate(ElvafenOptions opts)
        {
            var valContext = new ValidationContext(opts);
            // The true argument checks every validation attribute, not just Required ones.
            return Validator.TryValidateObject(opts, valContext, null, true);
        }

        private static bool TryValidateProperty(ElvafenOptions opts, string name, string value)
        {
            var valContext = new ValidationContext(opts)
            {
                MemberName = name
            };
            return Validator.TryValidateProperty(value, valContext, null);
        }
    }
}
