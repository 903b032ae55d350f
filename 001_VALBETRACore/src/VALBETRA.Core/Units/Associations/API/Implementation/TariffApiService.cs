/*
 * Fetches one apartment's tariff from the Accrual API. The apartment id is the only query value in
 * a URL built by ServerUrlFactory.CreatePrivateRestUrl with TarrifsApiCommand.GetApartmentTariff,
 * and the injected IPrivateRestApiService's task is returned unchanged with a Tariff payload.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models.TariffInformation;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class TariffApiService : ITariffApiService
    {
        private readonly IPrivateRestApiService _restAttemptService;

        public TariffApiService(IPrivateRestApiService restAttemptService)
        {
            _restAttemptService = restAttemptService;
        }
        
        public Task<TryApiResult<Tariff>> GetApartmentTariff(string apartmentId)
        {
            return _restAttemptService.TryGetAsync<Tariff>(ServerUrlFactory.CreatePrivateRestUrl(
                apiType: ApiType.Accrual,
                TarrifsApiCommand.GetApartmentTariff,
                queryParams: new object[]
                {
                    apartmentId
                }));
        }
    }
}
