/*
 * Pairs a numeric event ID with its event data as text.
 */
namespace Elvafen.Integration.Winner.Models
{
    public sealed class WinnerEventArgs
    {
        public int EventId { get; set; }
        public string EventData { get; set; }
    }
}
