using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.SearchAddress.DTO;
using Xamarin.Essentials;

namespace VALBETRA.Core.Units.SearchAddress.API.Interfaces
{
    /// <summary>
    ///     Searching for addresses via google
    /// </summary>
    public interface IGoogleSearchApiService
    {
        /// <summary>
        ///     Address search
        /// </summary>
        /// <param name="searchText">Text to search</param>
        /// <param name="sessionToken">Token for control single session</param>
        /// <param name="location">device location</param>
        /// <returns>Code with empty response or address list</returns>
        Task<TryApiResult<GoogleSearchResponse>> SearchAddress(string searchText, string sessionToken,
            Location location);

        /// <summary>
        ///     Address search by location
        /// </summary>
        /// <param name="location">device location</param>
        /// <returns>Code and ready-made searches are actually a single, relevant search</returns>
        Task<TryApiResult<GoogleGeocodeResponse>> GeocodeAddress(Location location);
    }
}
