/*
 * Feeds an autocomplete list with associations from the property API's search, narrowed by the
 * city id and the associations type held in the parameter. Init loads page 0 of 20 with an empty
 * name. Search saves its text in the inherited Query and reloads page 0, and LoadMore pages on
 * with that saved Query so results stay within the last search. Mapping always uses the
 * Association type, and the parameter's associations type is also handed to the mapper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using MvvmCross;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class AssociationAutocompleteData : AbstractAutocompleteData
    {
        private readonly AssociationAutocompleteParameter _autocompleteParameter;

        private readonly IPropertyApplyApiService _propertyApplyApiService =
            Mvx.IoCProvider.Resolve<IPropertyApplyApiService>();

        public AssociationAutocompleteData(AssociationAutocompleteParameter autocompleteParameter)
        {
            _autocompleteParameter = autocompleteParameter;
        }

        public override Task<TryResult<List<AutocompleteItem>>> Init()
        {
            return LoadAssociations(string.Empty, 0, 20);
        }

        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            return LoadAssociations(Query, page, count);
        }

        public override Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            // Query is set before loading so that a following LoadMore asks for the next page of
            // this search, not of the previous one.
            Query = query;

            return LoadAssociations(query, 0, 20);
        }

        private async Task<TryResult<List<AutocompleteItem>>> LoadAssociations(string name, int page, int count)
        {
            var apiResult = await _propertyApplyApiService.SearchAssociations(name,
                _autocompleteParameter.CityId,
                _autocompleteParameter.AssociationsType,
                page,
                count);

            if (!apiResult.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<AutocompleteItem>>();
            }

            var items = AutocompleteMapperFactory.ToAutocompleteItems(apiResult.Result.Content,
                AutocompleteType.Association,
                _autocompleteParameter.AssociationsType);

            return TryResult.Create(true, items);
        }
    }
}
