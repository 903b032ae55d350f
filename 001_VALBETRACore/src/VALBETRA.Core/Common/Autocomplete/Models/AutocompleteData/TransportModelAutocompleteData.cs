/*
 * Supplies car model suggestions for one brand, so every API call passes the BrandId from the
 * parameter given at construction. That parameter must be non-null before Init, Search or LoadMore
 * runs. As with the other transport sources, Init and Search fetch page 0 with 20 items, Search
 * records its query in Query, and LoadMore pages through that query. Unlike the brand source, this
 * one does not send the transport type to the API. It hands it to the mapper as a third argument
 * alongside the TransportModel tag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class TransportModelAutocompleteData : AbstractAutocompleteData
    {
        private readonly TransportModelAutocompleteParameter _autocompleteParameter;
        /// <summary>
        /// Resolved from the MvvmCross container when the object is constructed, so the service
        /// must be registered first.
        /// </summary>
        private readonly ITransportApiService _transportApiService = MvvmCross.Mvx.IoCProvider.Resolve<ITransportApiService>();

        public TransportModelAutocompleteData(TransportModelAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            var modelsResult = await _transportApiService.SearchCarModels(string.Empty, _autocompleteParameter.BrandId, 0, 20);

            // Failure is reported through the unsucceeded TryResult, which callers can tell apart
            // from a successful empty list.
            if (!modelsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory
                .ToAutocompleteItems(modelsResult.Result.Content, AutocompleteType.TransportModel, _autocompleteParameter.TransportType);

            return TryResult.Create(true, autocompleteItems);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            // Query comes from the last Search, because Init leaves it untouched.
            var modelsResult = await _transportApiService.SearchCarModels(Query, _autocompleteParameter.BrandId, page, count);
            
            if (!modelsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory
                .ToAutocompleteItems(modelsResult.Result.Content, AutocompleteType.TransportModel, _autocompleteParameter.TransportType);

            return TryResult.Create(true, autocompleteItems);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            Query = query;
            
            var modelsResult = await _transportApiService.SearchCarModels(query, _autocompleteParameter.BrandId, 0, 20);

            if (!modelsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory
                .ToAutocompleteItems(modelsResult.Result.Content, AutocompleteType.TransportModel, _autocompleteParameter.TransportType);

            return TryResult.Create(true, autocompleteItems);
        }
    }
}
