/*
 * Pairs a stored design record with an Authorised flag that starts as true.
 */
using Elvafen.Integration.Winner.DataAccess;

namespace Elvafen.Integration.Winner.Models
{
    public class TryStoreAsyncResponse
    {
        public bool Authorised { get; set; } = true;

        public DesignFileRecord DesignFileRecord { get; set; }
    }
}
