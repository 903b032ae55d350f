/*
 * Manages the user's vehicles and searches the brand, model and colour catalogues through the
 * injected private REST service. Listing, adding and editing share one users-API address and
 * differ by verb. Deleting puts the car id into the address instead. The three searches POST a
 * search body and put filter values, page, count and the literal "name" into the address. This is
 * where paging and sorting arguments go, since the body carries only the search text. The class
 * keeps no state beyond the service reference.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.API.ApiCommands;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Units.ProfileInformation.API.Implementation
{
    public class TransportApiService : ITransportApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public TransportApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<List<Transport>>> GetUserCars()
        {
            return _privateRestApiService.TryGetAsync<List<Transport>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.GetAddEditTransport));
        }

        public Task<TryApiResult<Transport>> AddCar(Transport transport)
        {
            // This two-type POST overload returns a Transport built from the server response, so
            // callers can read fields the server filled in, such as a new id.
            return _privateRestApiService.TryPostAsync<Transport, Transport>(transport,
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.GetAddEditTransport));
        }

        public Task<TryApiResult<ResponseStatus>> EditCar(Transport transport)
        {
            return _privateRestApiService.TryPutAsync(transport,
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.GetAddEditTransport));
        }

        public Task<TryApiResult<ResponseStatus>> DeleteCar(string userCarId)
        {
            // The car id becomes part of the address, while the body is an empty object. The
            // trailing "" is passed through to the service unchanged.
            return _privateRestApiService.TryDeleteAsync(new object(), 
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.DeleteTransport, userCarId),"");
        }


        public Task<TryApiResult<PageableResponse<TransportBrand>>> SearchCarBrands(string name, TransportType transportType, int page = 0, int count = 20)
        {
            // Enum.GetName turns the transport type into its member name for the address. A value
            // that is not defined in TransportType gives null. With the defaults, a call such as
            // SearchCarBrands("a", type) asks for page 0 with 20 items.
            return _privateRestApiService.TryPostAsync<KeyWordSearchData, PageableResponse<TransportBrand>>(new KeyWordSearchData(name),
                                                  ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.SearchTransportBrands,
                                                                                        Enum.GetName(typeof(TransportType), transportType), page, count, "name"));
        }

        public Task<TryApiResult<PageableResponse<TransportModel>>> SearchCarModels(string name, string brandId, int page = 0, int count = 20)
        {
            // Models are filtered by brandId in the address, so a brand has to be chosen first.
            return _privateRestApiService.TryPostAsync<KeyWordSearchData, PageableResponse<TransportModel>>(new KeyWordSearchData(name),
                                                  ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.SearchTransportModels,
                                                                                        brandId, page, count, "name"));
        }

        public Task<TryApiResult<PageableResponse<TransportColor>>> SearchCarColors(string name, int page = 0, int count = 20)
        {
            // Colours take no type or brand filter, and they use SearchData rather than
            // KeyWordSearchData as the body.
            return _privateRestApiService.TryPostAsync<SearchData, PageableResponse<TransportColor>>(new SearchData(name),
                                                  ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TransportApiCommand.SearchTransportColors, page, count, "name"));
        }
    }
}
