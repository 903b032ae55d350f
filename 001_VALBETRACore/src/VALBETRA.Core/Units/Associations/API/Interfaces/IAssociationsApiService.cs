/*
 * Reads an association's reference data: governing-body positions and the info desk by association
 * id, characteristics by building id. The two paged calls default to page 0 with 20 items;
 * GetInfoDesk returns the whole list unpaged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.InfoDesk;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IAssociationsApiService
    {
        Task<TryApiResult<PageableResponse<PositionInfo>>> GetPositions(
            string associationId, int page = 0, int count = 20);

        Task<TryApiResult<PageableResponse<CharacteristicInfo>>> GetCharacteristics(
            string buildingId, int page = 0, int count = 20);

        Task<TryApiResult<List<InfoDeskItem>>> GetInfoDesk(string associationId);
    }
}
