/*
 * Supports the property application flow with searches over associations, buildings, apartments,
 * cities and streets, plus a request to add an association. Each search posts a criteria DTO built
 * from its arguments and puts page, count and a fixed sort value into the URL. Callers therefore
 * control filtering and paging but not ordering. City and street searches use
 * ApiType.AssociationsDictionaries, the other searches use ApiType.Associations, and the add
 * request uses ApiType.Feedback.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.PropertyApply;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;
using VALBETRA.Core.Units.Authorization.DTO;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class PropertyApplyApiService : IPropertyApplyApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public PropertyApplyApiService(IPrivateRestApiService privateRestAttemptService)
        {
            _privateRestApiService = privateRestAttemptService;
        }

        public Task<TryApiResult<PageableResponse<Association>>> SearchAssociations
            (string name, string cityId, AssociationsType associationsType, int page = 0, int count = 20)
        {
            // Name, city id and association type go in the body. The query values are page, then
            // count, then the fixed sort field name.
            return _privateRestApiService.TryPostAsync<SearchAssociationData, PageableResponse<Association>>(
                new SearchAssociationData(name, cityId, associationsType),
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.Associations,
                    PropertyApplyApiCommand.SearchAssociations,
                    queryParams: new object[]
                    {
                        page, 
                        count,
                        "name"
                    }));
        }
        
        public Task<TryApiResult<PageableResponse<Building>>> SearchBuildings
            (string number, string streetId, AssociationsType associationsType, int page = 0, int count = 20)
        {
            // The sort value is written already percent-encoded: %2C is a comma and %20 a space,
            // so it stands for numericNumber, number, which is two sort fields in sequence.
            return _privateRestApiService.TryPostAsync<SearchBuildingData, PageableResponse<Building>>(
                new SearchBuildingData(number, streetId, associationsType),
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.Associations,
                    PropertyApplyApiCommand.SearchBuildings,
                    queryParams: new object[]
                    {
                        page, 
                        count,
                        "numericNumber%2C%20number"
                    }));
        }
        
        public Task<TryApiResult<PageableResponse<Apartment>>> SearchApartments
            (string name = null, string associationId = null, string buildingId = null, string streetId = null, int page = 0, int count = 20)
        {
            // All four criteria default to null. A call with no arguments therefore posts a
            // criteria object with every field null and asks for page 0 with 20 items, sorted the
            // same way as SearchBuildings.
            return _privateRestApiService.TryPostAsync<SearchAssociationApartmentData, PageableResponse<Apartment>>(
                new SearchAssociationApartmentData(name, associationId, buildingId, streetId),
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.Associations,
                    PropertyApplyApiCommand.SearchApartments,
                    queryParams: new object[]
                    {
                        page, 
                        count,
                        "numericNumber%2C%20number"
                    }));
        }
        
        public Task<TryApiResult<PageableResponse<City>>> SearchCities(string name, int page = 0, int count = 20)
        {
            // Only the name is sent as criteria, wrapped in SearchData, and cities are sorted by
            // name.
            return _privateRestApiService.TryPostAsync<SearchData, PageableResponse<City>>(
                new SearchData(name),
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.AssociationsDictionaries,
                    PropertyApplyApiCommand.SearchCities,
                    queryParams: new object[]
                    {
                        page, 
                        count,
                        "name"
                    }));
        }
        
        public Task<TryApiResult<PageableResponse<Street>>> SearchStreets(string name, string cityId, int page = 0, int count = 20)
        {
            // Besides the name, the city id goes into the criteria, and streets are sorted by
            // name.
            return _privateRestApiService.TryPostAsync<SearchStreetData, PageableResponse<Street>>(
                new SearchStreetData(name, cityId),
                ServerUrlFactory.CreatePrivateRestUrl(apiType: ApiType.AssociationsDictionaries,
                    PropertyApplyApiCommand.SearchStreets,
                    queryParams: new object[]
                    {
                        page,
                        count,
                        "name"
                    }));
        }

        public Task<TryApiResult<ResponseStatus>> AddAssociationRequest(string addressText, string contactsText)
        {
            // This is the only call here with no query values and no paging. The two free texts
            // are posted as AddAssociationRequestData, and the single-type-argument overload
            // returns a ResponseStatus.
            return _privateRestApiService.TryPostAsync<AddAssociationRequestData>(
                new AddAssociationRequestData(addressText, contactsText),
                ServerUrlFactory.CreatePrivateRestUrl(
                    apiType: ApiType.Feedback,
                    PropertyApplyApiCommand.AddRequest));
        }
    }
}
