/*
 * Holds the public settings and data types of the Winner integration. These are initialization
 * options, the CreateOpen, SaveClose and Backup argument types, and drawing, project and contact
 * details. The types only carry data and have no behavior of their own.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net;

namespace Elvafen.Int.WinnerDesign
{
    public sealed class WinnerInitSettings
    {
        /// <summary>
        /// A new instance is built on every access, so changing the returned settings never alters
        /// later defaults. IsShowcaseEnabled stays false and Proxy null, since unset members keep
        /// their default values.
        /// </summary>
        public static WinnerInitSettings Default => new WinnerInitSettings
        {
                QuantityAccuracy = 4,
                AsciiPriceAccuracy = 4,
                ProfitCalculationMode = ProfitCalculationMode.Markup,
                IMode = IMode.Multiple,
        };

        public bool IsShowcaseEnabled { get; set; }
        /// <summary>
        /// Range is metadata only; the value is checked only where DataAnnotations validation runs,
        /// so a plain assignment of 5 is accepted. Default's value of 4 lies inside both ranges.
        /// </summary>
        [Range(0, 4)]
        public int QuantityAccuracy { get; set; }
        [Range(2, 4)]
        public int AsciiPriceAccuracy { get; set; }
        public ProfitCalculationMode ProfitCalculationMode { get; set; }
        public IMode IMode { get; set; }
        public IPEndPoint? Proxy { get; set; }
    }

    public sealed class CreateOpenEventArgs
    {
        public string OutputFolder { get; set; } = null!;
        public string OutputFileName { get; set; } = null!;
    }

    public sealed class SaveCloseEventArgs
    {
        public bool SaveChanges { get; set; }
        public bool Closed { get; set; }
        public bool Recover { get; set; }
        public string OutputFolder { get; set; } = null!;
        public string OutputFileName { get; set; }= null!;
    }

    public sealed class BackupEventArgs
    {
        public string OutputFolder { get; set; } = null!;
        public string OutputFileName { get; set; } = null!;
    }

    public sealed class DrawingInfo
    {
        public string InputDrawing { get; set; } = null!;
        public string OutputFolder { get; set; } = null!;
        public string OutputFileName { get; set; } = null!;
        /// <summary>
        /// Project is optional, and every field beneath it, including Branch and Customer, may also
        /// be null.
        /// </summary>
        public ProjectInfo? Project { get; set; }
    }

    public sealed class ProjectInfo
    {
        public string? ProjectReference { get; set; }
        public string? MilieuName { get; set; }
        public string? AlternativeName { get; set; }
        public string? DesignerName { get; set; }
        public ContactInfo? Branch { get; set; }
        public ContactInfo? Customer { get; set; }
    }

    public sealed class ContactInfo
    {
        public string? FullName { get; set; }
        public string? Title { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? Address { get; set; }
        public string? Postcode { get; set; }
        public string? Telephone { get; set; }
        public string? Mobile { get; set; }
        public string? Email { get; set; }
    }
}
