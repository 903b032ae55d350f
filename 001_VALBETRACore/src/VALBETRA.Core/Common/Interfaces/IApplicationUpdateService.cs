/*
 * Asks asynchronously whether the given version string needs a critical update.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IApplicationUpdateService
    {
        Task<bool> NeedCriticalVersionUpdate(string version);
    }
}
