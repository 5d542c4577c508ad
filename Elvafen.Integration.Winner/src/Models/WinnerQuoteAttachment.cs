/*
 * Describes a quote attachment by its IDs, filename, file GUID and display name, all carried as
 * strings.
 */
namespace Elvafen.Integration.Winner.Models
{
    public class WinnerQuoteAttachment
    {
        public string ContentAttachmentID { get; set; }
        public string AttachmentTypeID { get; set; }
        public string Filename { get; set; }
        public string FileGUID { get; set; }
        public string DisplayName { get; set; }
    }
}
