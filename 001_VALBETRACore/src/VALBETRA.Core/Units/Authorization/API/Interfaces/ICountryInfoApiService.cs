/*
 * Fetches the list of CountryInfo from the API, wrapped in TryApiResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Authorization.Models;

namespace VALBETRA.Core.Units.Authorization.API.Interfaces
{
    public interface ICountryInfoApiService
    {
        Task<Common.Models.TryApiResult<List<CountryInfo>>> GetCountryInfo();
    }
}
