/*
 * Exercises the real ElvafenClient and the services around it, each resolved from a host built
 * over a fresh agent folder, against the shared test CRM server. DesignZip builds the zip bodies
 * that are uploaded or dropped into the pickup folder. Failures are checked through the
 * ElvafenWinnerAgentError each call reports.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Elvafen.Integration.Winner;
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.DataAccess;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Elvafen.Winner.Tests
{
    /// <summary>
    /// The real ElvafenClient, as the program's host joins it, against the CRM stand-in.
    /// </summary>
    [Collection("Agent")]
    public sealed class ElvafenClientTests
    {
        private readonly CrmServer _crm;

        public ElvafenClientTests(CrmServer crm)
        {
            _crm = crm;
        }

        private static T Get<T>(IHost host) => host.Services.GetRequiredService<T>();

        private static MemoryStream DesignZip(string entryName, string content)
        {
            var stream = new MemoryStream();
            // leaveOpen is true so the memory stream outlives the archive. Disposing the archive
            // writes the zip's directory, and the stream is then rewound for reading.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry(entryName).Open()))
            {
                writer.Write(content);
            }
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public async Task Settings_connect_saves_a_configuration_the_CRM_accepts()
        {
            // No URL or token is given, so the folder starts without a configuration.
            var folder = new AgentFolder();
            using var host = AgentFolder.BuildHost();
            var configuration = Get<IConfigurationService>(host);
            var changed = 0;
            configuration.ConfigurationChanged += (s, e) => changed++;
            Assert.False(configuration.HasConfiguration());

            // A configuration the CRM accepts is saved to the settings file and raises one change.
            await configuration.TestAndWriteConfigurationAsync(_crm.Url, CrmServer.Token);
            var saved = File.ReadAllText(folder.AppSettingsPath);

            Assert.Equal(1, changed);
            Assert.Contains(_crm.Url, saved);
            Assert.Equal((_crm.Url, CrmServer.Token), configuration.ReadConfiguration());
            // A refused token throws and leaves the saved file and the change count as they were.
            await Assert.ThrowsAnyAsync<Exception>(() => configuration.TestAndWriteConfigurationAsync(_crm.Url, "wrong-token"));
            Assert.Equal(saved, File.ReadAllText(folder.AppSettingsPath));
            Assert.Equal(1, changed);
        }

        [Fact]
        public async Task An_uploaded_design_comes_back_by_its_quote_id()
        {
            var folder = new AgentFolder(_crm.Url, CrmServer.Token);
            using var host = AgentFolder.BuildHost();
            var client = Get<IElvafenClient>(host);

            var quoteId = await client.StoreDesignFileAsync(DesignZip("T1L6.drw", "bathroom drawing"));
            var target = Path.Combine(folder.Folders.RootPath, "retrieved.drw");

            // The uploaded zip comes back by the quote id the CRM returned and unpacks to the same
            // drawing text.
            Assert.True(Get<IDesignFileService>(host).WriteDesignFileDrw(await client.RetrieveDesignFileAsync(quoteId), target));
            Assert.Equal("bathroom drawing", File.ReadAllText(target));
            // The attachment name is the quote id with .zip, for example 12.zip for quote 12.
            Assert.Equal($"{quoteId}.zip", (await client.ShowcaseRetrieveDesignFileAsync(quoteId)).Filename);
        }

        [Theory]
        [InlineData(CrmServer.Token, DesignFileRecordStatus.Synced, true)]
        [InlineData("refused-token", DesignFileRecordStatus.NotSynced, false)]
        public async Task A_pickup_file_is_stored_in_the_CRM(string token, DesignFileRecordStatus status, bool authorised)
        {
            var folder = new AgentFolder(_crm.Url, token);
            using var host = AgentFolder.BuildHost();
            const string fileName = "T1L6-2026-01-01-120000.zip";
            var pickupFile = Path.Combine(folder.Folders.PickupPath, fileName);
            using (var file = File.Create(pickupFile))
            {
                DesignZip("T1L6.drw", "bathroom drawing").CopyTo(file);
            }

            var result = await Get<IDesignFileService>(host).TryStoreAsync(fileName);

            Assert.Equal((authorised, status), (result.Authorised, result.DesignFileRecord.Status));
            Assert.Equal(status, (await Get<IDesignFileRecordService>(host).GetDesignFileRecordFromLocalDb(fileName)).Status);
            Assert.Equal(!authorised, File.Exists(pickupFile));
        }

        [Fact]
        public async Task Customer_and_create_info_come_from_the_CRM()
        {
            new AgentFolder(_crm.Url, CrmServer.Token);
            using var host = AgentFolder.BuildHost();
            var client = Get<IElvafenClient>(host);

            // Customer 501 is given a number, and lead 5's customer then reports it.
            await client.SetCustomerNumberAsync(501, "C-501");
            var customer = await client.RetrieveCustomerInfoAsync(5);

            Assert.Equal(("Smith", "C-501"), (customer.Surname, customer.CustomerNumber));
            Assert.Equal("Kitchen", (await client.RetrieveCreateInfoAsync(5, 9)).MilieuName);
            Assert.Equal(2, client.GetWinnerInitSettings().QuantityAccuracy);
            // Unknown ids map to the error of the call that failed, not to a general error.
            var unknown = await Assert.ThrowsAsync<ElvafenWinnerAgentException>(() => client.RetrieveCustomerInfoAsync(99));
            Assert.Equal(ElvafenWinnerAgentError.CouldNotRetrieveCustomerDetails, unknown.Error);
            // With no quote id, the create-info query carries an empty quoteId.
            var noLead = await Assert.ThrowsAsync<ElvafenWinnerAgentException>(() => client.RetrieveCreateInfoAsync(99));
            Assert.Equal(ElvafenWinnerAgentError.CouldNotRetrieveCreateInfoDetails, noLead.Error);
        }

        [Fact]
        public void The_Showcase_account_is_sent_to_the_CRM_and_kept_in_the_settings()
        {
            new AgentFolder(_crm.Url, CrmServer.Token);
            using var host = AgentFolder.BuildHost();
            var client = Get<IElvafenClient>(host);

            client.UpdateShowcaseConfiguration("designer@example.com", "cloud-secret");

            // The password is read back from the CRM and the email from the saved settings, so
            // both halves of the update are checked.
            Assert.Equal("cloud-secret", client.RetrieveCloudCredentials().CloudAccountPassword);
            Assert.Equal("designer@example.com", Get<IWritableOptions<ShowcaseOptions>>(host).Value.CloudAccountEmail);
        }

        [Fact]
        public async Task A_refused_token_is_reported_as_unauthorised()
        {
            new AgentFolder(_crm.Url, "refused-token");
            using var host = AgentFolder.BuildHost();

            // A 401 becomes Unauthorised, not the call's own CouldNotRetrieveDesign.
            var ex = await Assert.ThrowsAsync<ElvafenWinnerAgentException>(() => Get<IElvafenClient>(host).RetrieveDesignFileAsync(9));

            Assert.Equal(ElvafenWinnerAgentError.Unauthorised, ex.Error);
        }
    }
}
