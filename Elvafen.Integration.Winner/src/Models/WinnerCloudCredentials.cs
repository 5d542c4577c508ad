/*
 * Holds cloud account email and password together with a computer name.
 */
namespace Elvafen.Integration.Winner.Models
{
    public class WinnerCloudCredentials
    {
        public string CloudAccountEmail { get; set; }

        public string CloudAccountPassword { get; set; }

        public string ComputerName { get; set; }
    }
}
