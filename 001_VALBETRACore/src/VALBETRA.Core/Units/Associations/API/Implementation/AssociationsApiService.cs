/*
 * Runs read-only queries against the Associations part of the private REST API. Positions and
 * characteristics are paged, with page and count added to the URL after the id. Info desk and
 * apartment info take a single id. Every method builds its URL with ServerUrlFactory and returns
 * the injected service's GET task directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    internal class AssociationsApiService : IAssociationsApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        /// <summary>
        /// The injected REST service is the only state and is shared by all four queries.
        /// </summary>
        public AssociationsApiService(IPrivateRestApiService privateRestAttemptService)
        {
            _privateRestApiService = privateRestAttemptService;
        }

        public Task<TryApiResult<PageableResponse<PositionInfo>>> GetPositions(
            string associationId, int page = 0, int count = 20)
        {
            // With the default arguments the request asks for page 0 with 20 items. The caller
            // raises page to move on and keeps count fixed.
            string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations,
                AssociationsApiCommand.GetPositions, associationId, page, count);

            return _privateRestApiService.TryGetAsync<PageableResponse<PositionInfo>>(url);
        }

        public Task<TryApiResult<PageableResponse<CharacteristicInfo>>> GetCharacteristics(
            string buildingId, int page = 0, int count = 20)
        {
            // This call is keyed by a building id, not an association id, although it goes to the
            // same Associations API type.
            string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations,
                AssociationsApiCommand.GetCharacteristics, buildingId, page, count);

            return _privateRestApiService.TryGetAsync<PageableResponse<CharacteristicInfo>>(url);
        }

        public Task<TryApiResult<List<InfoDeskItem>>> GetInfoDesk(string associationId)
        {
            string url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Associations, 
                AssociationsApiCommand.GetInfoDesk,
                associationId);

            return _privateRestApiService.TryGetAsync<List<InfoDeskItem>>(url);
        }

        public Task<TryApiResult<ApartmentInfo>> GetApartmentInfo(string apartmentId)
        {
            string url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Associations,
                AssociationsApiCommand.GetApartmentInfo,
                apartmentId);

            return _privateRestApiService.TryGetAsync<ApartmentInfo>(url);
        }
    }
}
