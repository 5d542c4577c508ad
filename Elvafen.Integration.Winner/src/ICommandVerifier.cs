namespace Elvafen.Integration.Winner
{
    /// <summary>
    /// Verifies a command is cryptographically signed and valid
    /// </summary>
    public interface ICommandVerifier
    {
        /// <summary>
        /// Verifies a command
        /// </summary>
        bool TryVerifyCommand(string[] args, string signatureBase64);
    }
}
