/*
 * Starts navigation to an address, reporting the outcome as a bool.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IMapNavigationService
    {
        Task<bool> Navigate(string address);
    }
}
