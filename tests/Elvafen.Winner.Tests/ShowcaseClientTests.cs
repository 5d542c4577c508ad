/*
 * Tests ShowcaseClient through a logging wrapper over the real ShowcaseComLibWrapper, with each
 * test given its own temporary folder. One test logs in, publishes, and expects exactly one
 * PublishAlternative XML file. The other expects a refused login to throw and to block later
 * calls.
 */
using System;
using System.IO;
using Elvafen.Int.WinnerDesign;
using Elvafen.Int.WinnerDesign.Client;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Elvafen.Winner.Tests
{
    /// <summary>
    /// ShowcaseClient over the real bridge wrappers and the ShowcaseComLib stand-in.
    /// </summary>
    public sealed class ShowcaseClientTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own unique folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "showcase-" + Guid.NewGuid().ToString("N"));
        private readonly ShowcaseClient _client;

        public ShowcaseClientTests()
        {
            Directory.CreateDirectory(_folder);
            // Calls go through the logging wrapper first, which passes them on to the inner
            // wrapper.
            var bridge = new LoggingShowcaseComLibWrapper(new ShowcaseComLibWrapper(), NullLogger<LoggingShowcaseComLibWrapper>.Instance);
            _client = new ShowcaseClient(bridge, NullLogger<ShowcaseClient>.Instance);
        }

        [Fact]
        public void Publishes_an_alternative_into_the_export_folder()
        {
            _client.Initialize("designer@example.com", "secret", _folder, _folder);

            Assert.Equal(0, _client.PublishAlternative(new ShowcaseComLibPublishAlternativeCommand()).ResultCode);
            Assert.Single(Directory.GetFiles(_folder, "PublishAlternative_*.xml"));
            Assert.Equal(0, _client.SetCustomerInfo(new ShowcaseComLibSetCustomerInfoCommand()).ResultCode);
        }

        [Fact]
        public void A_refused_login_leaves_the_client_uninitialised()
        {
            var ex = Assert.Throws<ShowcaseException>(() => _client.Initialize("designer@example.com", "", _folder, _folder));

            // The result code and the message are checked together as one tuple.
            Assert.Equal((-20, "LOGIN_FAILED"), (ex.Result, ex.Message));
            Assert.False(_client.IsInitialized);
            // Because the login failed, any later command throws instead of reaching the bridge.
            Assert.Throws<WinnerNotInitializedException>(() => _client.InformCustomer(new ShowcaseComLibInformCustomerCommand()));
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
