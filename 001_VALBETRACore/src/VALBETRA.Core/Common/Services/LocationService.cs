using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using Xamarin.Essentials;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Where the device is: its last known location, or null when the location is off or unknown.
    /// </summary>
    public class LocationService : ILocationService
    {
        public Task<Location> GetCurrentLocation() => Geolocation.GetLastKnownLocationAsync();
    }
}
