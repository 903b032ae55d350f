// Stand-in for the Xamarin.Essentials package, written for this project: the stand-in device has no location sensor,
// so its last known location is the device's setting VALBETRA_LOCATION ("lat,lng"); unset, it is unknown (null), as
// on a device whose location is off.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(FromSetting());

        private static Location FromSetting()
        {
            var parts = (Environment.GetEnvironmentVariable("VALBETRA_LOCATION") ?? string.Empty).Split(',');
            return parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude)
                ? new Location(latitude, longitude) : null;
        }
    }
}
