namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Verifier that accepts everything
    /// </summary>
    public sealed class HardcodedVerifier : ICommandVerifier
    {
        /// <summary>
        /// Verifies the command.
        /// </summary>
        /// <param name="args">The arguments making up the command (minus the signature).</param>
        /// <param name="signatureBase64">The signature of the command.</param>
        /// <returns>Returns whether the command is verified.</returns>
        public bool TryVerifyCommand(string[] args, string signatureBase64)
        {
            // Neither args nor signatureBase64 is read, so the result is the same for every input,
            // including null.
            return true;
        }
    }
}
