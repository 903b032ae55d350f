/*
 * Contract for app pause and resume; both resume variants return a bool result.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IApplicationLifecycleManagerService
    {
        Task<bool> Resume();
        Task<bool> ResumeIfNotOpened();
        Task Pause();
    }
}
