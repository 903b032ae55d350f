/*
 * Supplies car brand suggestions from the transport API, filtered by the transport type in the
 * parameter passed at construction. Init and Search fetch the first page (page 0, 20 items).
 * Search also stores its query in the inherited Query property, so LoadMore can request later
 * pages of the same search with the caller's page and count. Each successful response has its
 * Content mapped to AutocompleteItem entries tagged TransportBrand. A failed call returns an
 * unsucceeded TryResult with no list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Models.UserTransport;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class TransportBrandAutocompleteData : AbstractAutocompleteData
    {
        private readonly TransportBrandAutocompleteParameter _autocompleteParameter;
        /// <summary>
        /// The field initializer resolves this from the MvvmCross container during construction, so
        /// the service must be registered before this object is created.
        /// </summary>
        private readonly ITransportApiService _transportApiService = MvvmCross.Mvx.IoCProvider.Resolve<ITransportApiService>();

        public TransportBrandAutocompleteData(TransportBrandAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            // Init sends an empty query and does not set Query, so calling LoadMore after Init
            // alone pages with whatever Query already holds.
            var brandsResult = await _transportApiService.SearchCarBrands(string.Empty, _autocompleteParameter.TransportType, 0, 20);

            if (!brandsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory.ToAutocompleteItems(brandsResult.Result.Content, AutocompleteType.TransportBrand);

            return TryResult.Create(true, autocompleteItems);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            var brandsResult = await _transportApiService.SearchCarBrands(Query, _autocompleteParameter.TransportType, page, count);

            if (!brandsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory.ToAutocompleteItems(brandsResult.Result.Content, AutocompleteType.TransportBrand);

            return TryResult.Create(true, autocompleteItems);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            Query = query;

            var brandsResult = await _transportApiService.SearchCarBrands(query, _autocompleteParameter.TransportType, 0, 20);

            if (!brandsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory.ToAutocompleteItems(brandsResult.Result.Content, AutocompleteType.TransportBrand);

            return TryResult.Create(true, autocompleteItems);
        }
    }
}
