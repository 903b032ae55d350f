/*
 * Supplies street suggestions for one city by calling SearchStreets with the city id from the
 * parameter. The returned Content is mapped to AutocompleteItem with the parameter's autocomplete
 * type. Init fetches page 0 of 20 with an empty query, and Search stores its text in the inherited
 * Query and fetches page 0 of 20. LoadMore sends the stored Query with the caller's page and
 * count. Any failed call returns an unsucceeded TryResult with no items.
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
    public class StreetAutocompleteData : AbstractAutocompleteData
    {
        private readonly StreetAutocompleteParameter _autocompleteParameter;

        /// <summary>
        /// Resolved from the MvvmCross container during construction, so the service has to be
        /// registered before the object is built.
        /// </summary>
        private readonly IPropertyApplyApiService _propertyApplyApiService =
            Mvx.IoCProvider.Resolve<IPropertyApplyApiService>();

        public StreetAutocompleteData(StreetAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            var apiResult = await _propertyApplyApiService.SearchStreets(
                string.Empty,
                _autocompleteParameter.CityId,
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
            // This uses the Query saved by the last Search; for example, after Search("Lin") a
            // call to LoadMore(2, 20) asks for page 2 of streets matching "Lin" in the same city.
            var apiResult = await _propertyApplyApiService.SearchStreets(
                Query,
                _autocompleteParameter.CityId,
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
            // Set before awaiting so that a later LoadMore pages through the same text.
            Query = query;

            var apiResult = await _propertyApplyApiService.SearchStreets(query,
                _autocompleteParameter.CityId,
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
