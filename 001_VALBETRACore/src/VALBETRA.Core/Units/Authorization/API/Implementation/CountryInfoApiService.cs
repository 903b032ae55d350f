/*
 * Fetches the list of CountryInfo records with one GET to the authorization API's country-info
 * command. The request goes through the public REST service with no extra headers or path values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Authorization.API.Interfaces;
using VALBETRA.Core.Units.Authorization.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Authorization.API.Implementation
{
    public class CountryInfoApiService : ICountryInfoApiService
    {
        /// <summary>
        /// The single dependency, stored once by the constructor and used by every call.
        /// </summary>
        private readonly IPublicRestApiService _restAttempService;
        public CountryInfoApiService(IPublicRestApiService restAttempService)
        {
            _restAttempService = restAttempService;
        }

        public Task<TryApiResult<List<CountryInfo>>> GetCountryInfo() =>
            _restAttempService.TryGetAsync<List<CountryInfo>>(ServerUrlFactory.CreatePublicRestUrl(ApiType.Authorization, CountryInfoApiCommand.GetCountryInfo));

    }
}
