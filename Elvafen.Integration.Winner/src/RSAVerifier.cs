/*
 * Checks that an argument array carries a valid RSA signature. The arguments are serialized to
 * bytes with Serde.Serialize, and the Base64 signature is checked against those bytes using
 * SHA-256 with PKCS#1 v1.5 padding. Any failure gives false instead of an exception.
 */
using System;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    public sealed class RSAVerifier : ICommandVerifier
    {
        private readonly Func<RSA> _rsaFactory;
        private readonly ILogger<RSAVerifier> _logger;

        public RSAVerifier(Func<RSA> rsaFactory, ILogger<RSAVerifier> logger)
        {
            _rsaFactory = rsaFactory;
            _logger = logger;
        }

        public bool TryVerifyCommand(string[] args, string signatureBase64)
        {
            try
            {
                // Base64 text comes in 4-character groups, so a length that is not a multiple of 4
                // is rejected early. For example, a 256-byte signature encodes to 344 characters
                // and passes.
                if (args == null || args.Length == 0 || string.IsNullOrEmpty(signatureBase64) || signatureBase64.Length % 4 != 0)
                {
                    _logger.LogInformation("tryverfiycommand - no args/signature. args: " + string.Join(",", args) + ", signature: " + signatureBase64 + ".");
                    return false;
                }

                var argsBytes = Serde.Serialize(args);
                var signatureBytes = Convert.FromBase64String(signatureBase64);

                // Each call gets a fresh key from the factory and disposes it afterwards.
                using (var rsa = _rsaFactory())
                {
                    var result = rsa.VerifyData(
                        argsBytes,
                        signatureBytes,
                        HashAlgorithmName.SHA256,
                        RSASignaturePadding.Pkcs1);

                    _logger.LogInformation($"tryverfiycommand - args: {string.Join(",", args)}, signature: {signatureBytes}, isvalid: {result}");

                    return result;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
                return false;
            }
        }
    }
}
