/*
 * One asynchronous bool check, named for connection speed.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Interfaces
{
    public interface ICheckInternetQualityService
    {
        Task<bool> IsInternetFast();
    }
}
