using System.ComponentModel.DataAnnotations;

namespace Elvafen.Integration.Winner.Configuration
{
    /// <summary>
    /// Bound from the Elvafen section; URL and Token are required, and URL must be a valid URL.
    /// </summary>
    public sealed class ElvafenOptions
    {
        public const string SectionKey = "Elvafen";

        [Required]
        [Url]
        public string URL { get; set; }

        [Required]
        public string Token { get; set; }
    }
}
