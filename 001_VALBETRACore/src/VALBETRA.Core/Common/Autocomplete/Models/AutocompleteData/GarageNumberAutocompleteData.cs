/*
 * Supplies garage number suggestions by calling SearchApartments on the property apply service,
 * filtered only by the garage cooperative id from the parameter. Each page of results is mapped to
 * AutocompleteItem with the parameter's autocomplete type. Init loads page 0 of 20 with no query,
 * and Search stores its text in the inherited Query and loads page 0 of 20. LoadMore reuses that
 * stored Query with the caller's page and count, so Search must run before LoadMore for paging to
 * follow the typed text. Every method returns an unsucceeded TryResult when the API call fails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using MvvmCross;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class GarageNumberAutocompleteData : AbstractAutocompleteData
    {
        private readonly GarageNumberAutocompleteParameter _autocompleteParameter;

        /// <summary>
        /// Resolved from the MvvmCross container as the object is constructed, so the service must
        /// be registered before any instance is created.
        /// </summary>
        private readonly IPropertyApplyApiService _propertyApplyApiService =
            Mvx.IoCProvider.Resolve<IPropertyApplyApiService>();

        public GarageNumberAutocompleteData(GarageNumberAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            // Query, association id and street id are passed as null, so only the garage
            // cooperative id narrows this first page of 20.
            var apiResult = await _propertyApplyApiService.SearchApartments(null,
                null,
                _autocompleteParameter.GarageCoopNameId,
                null,
                0,
                20);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, _autocompleteParameter.AutocompleteType);
            return TryResult.Create(true, items);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            var apiResult = await _propertyApplyApiService.SearchApartments(Query,
                null,
                _autocompleteParameter.GarageCoopNameId,
                null,
                page,
                count);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, _autocompleteParameter.AutocompleteType);
            return TryResult.Create(true, items);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            Query = query;

            var apiResult = await _propertyApplyApiService.SearchApartments(query,
                null,
                _autocompleteParameter.GarageCoopNameId,
                null,
                0,
                20);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, _autocompleteParameter.AutocompleteType);
            return TryResult.Create(true, items);
        }
    }
}
