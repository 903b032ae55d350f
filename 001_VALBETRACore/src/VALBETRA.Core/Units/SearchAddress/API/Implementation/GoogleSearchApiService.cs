/*
 * Builds Google place autocomplete and reverse-geocoding GET URLs and sends them through the
 * public REST service, with an empty header dictionary. Each public method fills its own query
 * dictionary. CreateUrl then adds the UI language and the API key from settings, reads the base
 * address from settings and escapes each value. For example, the input "Main St" is sent as
 * "input=Main%20St".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.SearchAddress.API.Interfaces;
using VALBETRA.Core.Units.SearchAddress.DTO;
using Xamarin.Essentials;

namespace VALBETRA.Core.Units.SearchAddress.API.Implementation
{
    /// <summary>
    ///     Google's place autocomplete and reverse geocoding, at the address kept in the settings
    ///     (<see cref="GoogleApiUriKey"/>, with the key <see cref="GoogleApiKeyKey"/>).
    /// </summary>
    public class GoogleSearchApiService : IGoogleSearchApiService
    {
        public const string GoogleApiUriKey = "GoogleApiUri";
        public const string GoogleApiKeyKey = "GoogleApiKey";

        /// <summary>
        /// Used only when the settings hold no base address under GoogleApiUriKey.
        /// </summary>
        private const string DefaultGoogleApiUri = "https://maps.googleapis.com/maps/api";

        private readonly IPublicRestApiService _publicRestApiService;
        private readonly ISettingsBaseService _settingsBaseService;

        public GoogleSearchApiService(IPublicRestApiService publicRestApiService, ISettingsBaseService settingsBaseService)
        {
            _publicRestApiService = publicRestApiService;
            _settingsBaseService = settingsBaseService;
        }

        public Task<TryApiResult<GoogleSearchResponse>> SearchAddress(string searchText, string sessionToken, Location location)
        {
            var query = new Dictionary<string, string>
            {
                { "input", searchText },
                { "types", "address" },
                { "sessiontoken", sessionToken }
            };

            // The location is optional. Without it, the autocomplete query has no location
            // parameter.
            if (location != null)
            {
                query.Add("location", FormatLocation(location));
            }

            return _publicRestApiService.TryGetAsync<GoogleSearchResponse>(CreateUrl("place/autocomplete/json", query),
                new Dictionary<string, string>());
        }

        /// <summary>
        /// A non-null location is required, since FormatLocation reads its coordinates directly.
        /// </summary>
        public Task<TryApiResult<GoogleGeocodeResponse>> GeocodeAddress(Location location)
        {
            var query = new Dictionary<string, string>
            {
                { "latlng", FormatLocation(location) }
            };

            return _publicRestApiService.TryGetAsync<GoogleGeocodeResponse>(CreateUrl("geocode/json", query),
                new Dictionary<string, string>());
        }

        private string CreateUrl(string path, Dictionary<string, string> query)
        {
            // CreateUrl adds to the caller's dictionary, so each call needs a fresh one. Passing
            // the same dictionary twice would throw on the duplicate "language" key.
            query.Add("language", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            // The key is read from settings on every call, so a changed setting applies to the
            // next request.
            query.Add("key", _settingsBaseService.Get(string.Empty, GoogleApiKeyKey));

            var baseUri = _settingsBaseService.Get(DefaultGoogleApiUri, GoogleApiUriKey).TrimEnd('/');
            // Null values are sent as empty. Only values are escaped, so keys must already be
            // URL-safe.
            var queryString = string.Join("&", query.Select(x => $"{x.Key}={Uri.EscapeDataString(x.Value ?? string.Empty)}"));

            return $"{baseUri}/{path}?{queryString}";
        }

        private static string FormatLocation(Location location)
        {
            // Invariant culture keeps the decimal point a dot. Under a comma-decimal culture,
            // 55.75 and 37.61 would otherwise read as "55,75,37,61".
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude);
        }
    }
}
