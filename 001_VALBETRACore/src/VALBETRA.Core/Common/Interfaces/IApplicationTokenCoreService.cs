/*
 * Contract for login, logout, pause and resume steps; only Login returns a bool.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IApplicationTokenCoreService
    {
        Task<bool> Login();
        Task LogOut();
        Task Pause();
        Task Resume();
        Task ResumeIfNotOpened();
    }
}
