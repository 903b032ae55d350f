/*
 * Creates DatabaseContext instances and destroys the database asynchronously.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Units.Database.Context;

namespace VALBETRA.Core.Units.Database.Interfaces
{
    public interface IDataContextService
    {
        DatabaseContext CreateContext();
        Task DestroyDbAsync();
    }
}
