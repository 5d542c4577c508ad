/*
 * Contract to create a drawing for an identified session, or open one for any session.
 */
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    public interface IDrawingService
    {
        Task CreateDrawingAsync(IIdentifiedDesignSession session);
        Task OpenDrawingAsync(IDesignSession session);
    }
}
