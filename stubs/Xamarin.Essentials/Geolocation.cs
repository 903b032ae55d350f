// Stand-in for the Xamarin.Essentials package, written for this project: a desktop process has no location
// sensor, so the last known location is unknown (null), as on a device whose location is off.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult<Location>(null);
    }
}
