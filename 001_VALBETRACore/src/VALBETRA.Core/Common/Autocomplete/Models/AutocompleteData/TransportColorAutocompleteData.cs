/*
 * Supplies car colour suggestions from the transport API and takes no construction parameter,
 * because the colour search takes only query, page and count. Init and Search request page 0 with
 * 20 items, and Search first saves its query into Query. LoadMore reuses that saved query with the
 * caller's page and count. Results are mapped to AutocompleteItem entries tagged TransportColor,
 * and a failed API call becomes an unsucceeded TryResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.ProfileInformation.API.Interfaces;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class TransportColorAutocompleteData : AbstractAutocompleteData
    {
        private readonly ITransportApiService _transportApiService = MvvmCross.Mvx.IoCProvider.Resolve<ITransportApiService>();

        public override async Task<TryResult<List<AutocompleteItem>>> Init()
        {
            var colorsResult = await _transportApiService.SearchCarColors(string.Empty, 0, 20);

            if (!colorsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory.ToAutocompleteItems(colorsResult.Result.Content, AutocompleteType.TransportColor);

            return TryResult.Create(true, autocompleteItems);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            // LoadMore depends on Query having been set by an earlier Search. Its page and count
            // come straight from the caller, unlike the fixed 0 and 20 used by Init and Search.
            var colorsResult = await _transportApiService.SearchCarColors(Query, page, count);

            if (!colorsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory.ToAutocompleteItems(colorsResult.Result.Content, AutocompleteType.TransportColor);

            return TryResult.Create(true, autocompleteItems);
        }

        public override async Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            Query = query;

            var colorsResult = await _transportApiService.SearchCarColors(query, 0, 20);

            if (!colorsResult.OperationSucceeded)
                return TryResult.Unsucceed<List<AutocompleteItem>>();

            var autocompleteItems = AutocompleteMapperFactory.ToAutocompleteItems(colorsResult.Result.Content, AutocompleteType.TransportColor);
            
            return TryResult.Create(true, autocompleteItems);
        }
    }
}
