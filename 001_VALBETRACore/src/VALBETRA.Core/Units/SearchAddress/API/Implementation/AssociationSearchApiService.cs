/*
 * Sends association searches through the private REST service, with URLs built by ServerUrlFactory
 * from ApiType.Associations and a command. Strict and unstrict searches POST the same
 * AssociationSearchData body and differ only in the command. Association info is a GET with the id
 * appended to the URL. Results are returned as TryApiResult without further checks.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.SearchAddress.API.ApiCommands;
using VALBETRA.Core.Units.SearchAddress.API.Interfaces;
using VALBETRA.Core.Units.SearchAddress.DTO;
using VALBETRA.Core.Units.SearchAddress.Models;

namespace VALBETRA.Core.Units.SearchAddress.API.Implementation
{
    public class AssociationSearchApiService : IAssociationSearchApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public AssociationSearchApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<AssociationSearchResponse>> StrictSearchAssociation(AssociationSearchData searchData)
        {
            return _privateRestApiService.TryPostAsync<AssociationSearchData, AssociationSearchResponse>(
                searchData,
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations, AssociationSearchApiCommand.StrictSearch));
        }

        public Task<TryApiResult<AssociationSearchResponse>> UnstrictSearchAssociation(AssociationSearchData searchData)
        {
            return _privateRestApiService.TryPostAsync<AssociationSearchData, AssociationSearchResponse>(
                searchData,
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations, AssociationSearchApiCommand.UnstrictSearch));
        }

        /// <summary>
        /// The id goes to CreatePrivateRestUrl as an extra URL part. It is not checked for null or
        /// empty here.
        /// </summary>
        public Task<TryApiResult<AssociationInfo>> GetAssociationInfo(string associationId)
        {
            return _privateRestApiService.TryGetAsync<AssociationInfo>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations, AssociationSearchApiCommand.AssociationInfo, associationId));
        }
    }
}
