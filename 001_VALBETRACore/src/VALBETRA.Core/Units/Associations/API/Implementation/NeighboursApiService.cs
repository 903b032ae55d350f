/*
 * Runs neighbour searches and building-section lookups through the injected
 * IPrivateRestApiService, with each URL built by ServerUrlFactory.CreatePrivateRestUrl. The search
 * goes to ApiType.Users and the section lookup to ApiType.Associations, so the two methods reach
 * different API groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Neighbours;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Neighbourhood;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Users.Models;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class NeighboursApiService : INeighboursApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public NeighboursApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<PageableResponse<ShortUser>>> SearchNeighbours(string associationId,
            string buildingId, string query, string sectionId, int? floor, NeighborSortType sortType, int page, int size)
        {
            // The free-text query is the only part sent as the POST body, and everything else is a
            // query value. Floor comes before sectionId, the reverse of the parameter order. The
            // sort is sent as the enum member's name via Enum.GetName, so an undefined sortType
            // value puts null in that slot. A null floor also enters the array as null.
            return _privateRestApiService.TryPostAsync<SearchUserData, PageableResponse<ShortUser>>(
                new SearchUserData(query),
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.Users,
                    NeighboursApiCommand.SearchNeighbours,
                    queryParams: new object[]
                    {
                        associationId, buildingId,
                        floor,
                        sectionId,
                        page, size,
                        System.Enum.GetName(typeof(NeighborSortType), sortType)
                    }));
        }

        public Task<TryApiResult<List<BuildingSections>>> GetBuildingSections(string buildingId)
        {
            return _privateRestApiService.TryGetAsync<List<BuildingSections>>(
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.Associations,
                    NeighboursApiCommand.GetBuildingSectionInfo,
                    queryParams: new object[]
                    {
                        buildingId
                    }));
        }
    }
}
