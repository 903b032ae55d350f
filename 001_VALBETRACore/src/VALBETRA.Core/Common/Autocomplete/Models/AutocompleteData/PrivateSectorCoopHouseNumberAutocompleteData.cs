/*
 * Supplies house number suggestions for a private sector cooperative by calling SearchApartments
 * with the association id and street id from the parameter, leaving the garage cooperative filter
 * null. The returned Content is mapped to AutocompleteItem with the parameter's autocomplete type.
 * Init requests page 0 of 20 with a null query, and Search records its text in the inherited Query
 * and requests page 0 of 20. LoadMore repeats the recorded Query with the caller's page and count.
 * When the API reports failure, each method returns an unsucceeded TryResult instead of mapping
 * the result.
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
    public class PrivateSectorCoopHouseNumberAutocompleteData : AbstractAutocompleteData
    {
        private readonly PrivateSectorCoopHouseNumberAutocompleteParameter _autocompleteParameter;

        private readonly IPropertyApplyApiService _propertyApplyApiService =
            Mvx.IoCProvider.Resolve<IPropertyApplyApiService>();

        public PrivateSectorCoopHouseNumberAutocompleteData(PrivateSectorCoopHouseNumberAutocompleteParameter parameter)
        {
            _autocompleteParameter = parameter;
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            // This is the same endpoint as the garage lookup, but it is filtered by association
            // and street instead of garage cooperative, and the null query leaves the first page
            // unnarrowed by text.
            var apiResult = await _propertyApplyApiService.SearchApartments(null,
                _autocompleteParameter.AssociationId,
                null,
                _autocompleteParameter.StreetId,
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
                _autocompleteParameter.AssociationId,
                null,
                _autocompleteParameter.StreetId,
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
            // Saved before the request, so LoadMore continues with this text even if this call
            // fails and the stored query stays the one last typed.
            Query = query;

            var apiResult = await _propertyApplyApiService.SearchApartments(query,
                _autocompleteParameter.AssociationId,
                null,
                _autocompleteParameter.StreetId,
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
