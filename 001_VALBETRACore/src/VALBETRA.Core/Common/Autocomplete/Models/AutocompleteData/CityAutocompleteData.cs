/*
 * Feeds an autocomplete list with cities found by name through the property API; it takes no
 * parameter of its own. Init asks for page 0 of 20 under an empty name. Search stores its text in
 * the inherited Query before loading page 0, and LoadMore reuses that Query for the requested page
 * and count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using MvvmCross;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class CityAutocompleteData : AbstractAutocompleteData
    {
        private readonly IPropertyApplyApiService _propertyApplyApiService =
            Mvx.IoCProvider.Resolve<IPropertyApplyApiService>();

        public override Task<TryResult<List<AutocompleteItem>>> Init()
        {
            return LoadCities(string.Empty, 0, 20);
        }

        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            return LoadCities(Query, page, count);
        }

        public override Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            Query = query;

            return LoadCities(query, 0, 20);
        }

        private async Task<TryResult<List<AutocompleteItem>>> LoadCities(string name, int page, int count)
        {
            var apiResult = await _propertyApplyApiService.SearchCities(name, page, count);

            if (!apiResult.OperationSucceeded)
            {
                // On a failed call no items are mapped and the result reports failure; on success
                // the content is mapped as City items.
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content, AutocompleteType.City);

            return TryResult.Create(true, items);
        }
    }
}
