/*
 * Binds the CloudCredentials section, requiring an account email in email format and a password.
 */
using System.ComponentModel.DataAnnotations;

namespace Elvafen.Integration.Winner.Configuration
{
    public sealed class ShowcaseOptions
    {
        public const string SectionKey = "CloudCredentials";

        [Required]
        [EmailAddress]
        public string CloudAccountEmail { get; set; }

        [Required]
        public string CloudAccountPassword { get; set; }
    }
}
