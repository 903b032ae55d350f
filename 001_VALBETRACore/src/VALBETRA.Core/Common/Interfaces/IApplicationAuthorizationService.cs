/*
 * Contract to initialize authorization, reporting success as a bool, and to log out.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IApplicationAuthorizationService
    {
        Task<bool> Initialize();
        Task LogoutAsync();
    }
}
