/*
 * Returns the current Xamarin.Essentials Location asynchronously.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface ILocationService
    {
        Task<Location> GetCurrentLocation();
    }
}
