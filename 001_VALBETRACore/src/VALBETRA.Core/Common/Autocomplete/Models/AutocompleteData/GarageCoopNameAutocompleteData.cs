/*
 * Serves garage coop choices from a list already held in the parameter, with no server call. Init
 * and LoadMore return that whole list, ignoring page and count, and report success only when the
 * list is not null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Models.Parameters;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class GarageCoopNameAutocompleteData : AbstractAutocompleteData
    {
        private readonly List<AutocompleteItem> _garageCoops;

        public GarageCoopNameAutocompleteData(GarageCoopNameAutocompleteParameter parameter)
        {
            _garageCoops = parameter.GarageCoops;
        }

        public override Task<TryResult<List<AutocompleteItem>>> Init()
        {
            return Task.FromResult(TryResult.Create(_garageCoops is not null, _garageCoops));
        }

        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            return Task.FromResult(TryResult.Create(_garageCoops is not null, _garageCoops));
        }

        public override Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            // An empty query or a missing list falls back to Init, so clearing the search shows
            // the full list again.
            if (string.IsNullOrEmpty(query) || _garageCoops is null)
            {
                return Init();
            }

            // Matches by lower-cased substring of Title: the query "ab" keeps a coop titled
            // "Garage ABC".
            var result = _garageCoops.Where(x => x.Title.ToLower().Contains(query.ToLower())).ToList();
            return Task.FromResult(TryResult.Create(true, result));
        }
    }
}
