/*
 * Address search for applying to a property: cities by name, streets within a city, buildings by
 * number on a street, apartments by any mix of filters, and associations by name within a city.
 * Each is paged, page 0 of 20 by default.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.PropertyApply;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IPropertyApplyApiService
    {
        /// <summary>
        /// SearchAssociations and SearchBuildings also take one AssociationsType.
        /// </summary>
        Task<TryApiResult<PageableResponse<Association>>> SearchAssociations(string name, string cityId, AssociationsType associationsType, int page = 0, int count = 20);
        Task<TryApiResult<PageableResponse<Building>>> SearchBuildings(string number, string streetId, AssociationsType associationsType, int page = 0, int count = 20);
        /// <summary>
        /// Every filter is optional and defaults to null, so a call may pass only buildingId or
        /// only associationId.
        /// </summary>
        Task<TryApiResult<PageableResponse<Apartment>>> SearchApartments(string name = null, string associationId = null, string buildingId = null, string streetId = null, int page = 0, int count = 20);
        Task<TryApiResult<PageableResponse<City>>> SearchCities(string name, int page = 0, int count = 20);
        Task<TryApiResult<PageableResponse<Street>>> SearchStreets(string name, string cityId, int page = 0, int count = 20);
    }
}
