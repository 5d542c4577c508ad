/*
 * Builds library pieces directly, without the host, and checks their rules. It covers the local
 * design file record store, handing a second launch's command to a running agent over a named
 * pipe, design identifier parsing, Serde's array format, and the RSA command check.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Elvafen.Integration.Winner;
using Elvafen.Integration.Winner.DataAccess;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Elvafen.Winner.Tests
{
    public sealed class LibraryTests
    {
        [Fact]
        public async Task DesignFileRecords_are_created_once_and_marked_synced()
        {
            var folder = new AgentFolder();
            var records = new DesignFileRecordService(NullLogger<DesignFileService>.Instance, folder.Folders);

            var created = await records.TryGetOrCreateDesignFileRecord("T1L5Q9-1.zip", 1, 5, 9);
            await records.TryUpdatingDesignFileRecordSyncStatus(created, DesignFileRecordStatus.Synced);
            // A second call with the same file name returns the stored record and ignores the new
            // values, so lead 6 never replaces lead 5 and only one record exists.
            var again = await records.TryGetOrCreateDesignFileRecord("T1L5Q9-1.zip", 2, 6, null);

            var stored = Assert.Single(await records.GetDesignFileRecordsFromLocalDb());
            Assert.Equal(DesignFileRecordStatus.Synced, stored.Status);
            Assert.NotNull(stored.SyncedDateTime);
            Assert.Equal((5, 1, 9), (stored.LeadId, stored.QuoteTypeId, stored.ParentQuoteId));
            Assert.Equal((5, DesignFileRecordStatus.Synced), (again.LeadId, again.Status));
        }

        [Theory]
        [InlineData("open", "T2L15Q7", "SIG")]
        [InlineData("elvafen://winner/open/T2L15Q7?SIG")]
        public async Task A_second_launch_hands_its_command_to_the_running_agent(params string[] args)
        {
            // A fresh pipe name keeps the test apart from any running agent and from other runs.
            var pipeName = "test-" + Guid.NewGuid().ToString("N");
            var commands = new SingleCommandReaderWriter();
            var publisher = new NamedPipeCommandPublisher(pipeName, commands, new HardcodedVerifier(), NullLogger<NamedPipeCommandPublisher>.Instance);
            await publisher.StartAsync(CancellationToken.None);
            try
            {
                new NamedPipeCommandForwarder(pipeName, NullLogger<NamedPipeCommandForwarder>.Instance).ForwardCommand(args);

                using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
                // Plain arguments and the link form both arrive as open plus the identifier,
                // without the signature part. The timeout fails the test instead of letting it
                // hang.
                Assert.Equal(new[] { "open", "T2L15Q7" }, await commands.ReadCommandAsync(timeout.Token));
            }
            finally
            {
                await publisher.StopAsync(CancellationToken.None);
            }
        }

        [Fact]
        public void Design_identifiers_parse_with_a_customer_reference_and_refuse_malformed_ones()
        {
            Assert.True(DesignIdentifier.TryParse("T2L15Q7RSmith%20Co", out var id));
            // %20 decodes to a space. ToString leaves out the customer reference, so it gives
            // T2L15Q7.
            Assert.Equal((2, 15, (int?)7, "Smith Co", "T2L15Q7"), (id.QuoteTypeId, id.LeadId, id.QuoteId, id.CustomerReference, id.ToString()));

            Assert.True(DesignIdentifier.TryParse("T2L15", out var lead));
            Assert.Null(lead.QuoteId);

            // Without the leading T part the identifier is refused, and the out value is null.
            Assert.False(DesignIdentifier.TryParse("L15Q7", out var none));
            Assert.Null(none);
        }

        [Fact]
        public void Serde_round_trips_arrays_with_null_items()
        {
            using var stream = new MemoryStream();
            Serde.WriteToStream(stream, new[] { "open", null, "T1L5" });
            // A null array is written as well, so null items and a null array are both read back
            // in order.
            Serde.WriteToStream(stream, null);
            stream.Position = 0;

            Assert.Equal(new[] { "open", null, "T1L5" }, Serde.ReadFromStream(stream));
            Assert.Null(Serde.ReadFromStream(stream));
        }

        [Fact]
        public void RSAVerifier_accepts_only_the_signed_command()
        {
            using var signer = new RSACryptoServiceProvider(2048);
            var publicKey = signer.ExportParameters(false);
            var args = new[] { "open", "T1L5Q9" };
            // The signature covers Serde's bytes for the arguments, with SHA-256 and PKCS#1
            // padding. The verifier is given only the public key.
            var signature = Convert.ToBase64String(signer.SignData(Serde.Serialize(args), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            var verifier = new RSAVerifier(() => { var rsa = RSA.Create(); rsa.ImportParameters(publicKey); return rsa; }, NullLogger<RSAVerifier>.Instance);

            Assert.True(verifier.TryVerifyCommand(args, signature));
            // Changing one argument breaks the signature. A signature that is not Base64 yields
            // false and does not throw.
            Assert.False(verifier.TryVerifyCommand(new[] { "open", "T1L5Q8" }, signature));
            Assert.False(verifier.TryVerifyCommand(args, "not-base64!"));
        }
    }
}
