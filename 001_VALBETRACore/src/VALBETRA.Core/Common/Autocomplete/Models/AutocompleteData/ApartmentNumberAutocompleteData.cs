/*
 * Feeds an autocomplete list with the apartments of one building, fetched page by page from the
 * property API's apartment search using the building id held in the parameter. Init and Search
 * both load the first page (page 0, 20 items). Search first stores its text in the inherited
 * Query, and LoadMore reuses that Query so later pages belong to the same search. Each successful
 * page is mapped to AutocompleteItems by the parameter's autocomplete type.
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
    public class ApartmentNumberAutocompleteData : AbstractAutocompleteData
    {
        private readonly ApartmentNumberAutocompleteParameter _autocompleteParameter;

        private readonly IPropertyApplyApiService _propertyApplyApiService =
            Mvx.IoCProvider.Resolve<IPropertyApplyApiService>();

        public ApartmentNumberAutocompleteData(ApartmentNumberAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override Task<TryResult<List<AutocompleteItem>>> Init()
        {
            // Starts with no name filter, but a later LoadMore still reads Query, which is
            // whatever the last Search left there.
            return LoadApartments(null, 0, 20);
        }

        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            return LoadApartments(Query, page, count);
        }

        public override Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            Query = query;

            return LoadApartments(query, 0, 20);
        }

        private async Task<TryResult<List<AutocompleteItem>>> LoadApartments(string name, int page, int count)
        {
            var apiResult = await _propertyApplyApiService.SearchApartments(name,
                null,
                _autocompleteParameter.BuildingId,
                null,
                page,
                count);

            if (!apiResult.OperationSucceeded)
            {
                // A failed call yields an unsuccessful result with no list, so nothing is mapped.
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, _autocompleteParameter.AutocompleteType);

            return TryResult.Create(true, items);
        }
    }
}
