/*
 * Searches an association's residents by building, text, section, floor and sort order, paged by
 * page and size with no defaults, and lists a building's sections. floor is nullable, so a caller
 * can pass null for it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.Neighbours;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Neighbourhood;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Users.Models;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface INeighboursApiService
    {
        Task<TryApiResult<PageableResponse<ShortUser>>> SearchNeighbours(string associationId, string buildingId, string query, string sectionId, int? floor, NeighborSortType sortType, int page, int size);
        Task<TryApiResult<List<BuildingSections>>> GetBuildingSections(string buildingId);
    }
}
