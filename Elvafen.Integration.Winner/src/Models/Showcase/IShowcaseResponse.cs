/*
 * Result code and message pair shared by showcase responses.
 */
namespace Elvafen.Integration.Winner.Models.Showcase
{
    public interface IShowcaseResponse
    {
        public string ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
