/*
 * Holds the Winner configuration section, whose one required value is a Showcase export folder
 * path.
 */
using System.ComponentModel.DataAnnotations;

namespace Elvafen.Integration.Winner.Configuration
{
    public sealed class WinnerOptions
    {
        public const string SectionKey = "Winner";

        [Required]
        public string ShowcaseExportFolder { get; set; }

        public static bool Validate(WinnerOptions cfg)
        {
            return true;
        }
    }
}
