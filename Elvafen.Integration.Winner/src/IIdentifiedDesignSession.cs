/*
 * A design session that also carries its DesignIdentifier.
 */
namespace Elvafen.Integration.Winner
{
    public interface IIdentifiedDesignSession : IDesignSession
    {
        public DesignIdentifier Identifier { get; }
    }
}
