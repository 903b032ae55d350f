/*
 * Serves a fixed, locally built list of user status items without any API call, and wraps each
 * answer in an already completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Autocomplete.Factories;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class UserStatusAutocompleteData : AbstractAutocompleteData
    {
        public override Task<TryResult<List<AutocompleteItem>>> Init()
        {
            var items = AutocompleteMapperFactory.GetUserStatusItems();

            return Task.FromResult(TryResult.Create(true, items));
        }

        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            // Paging is ignored: page and count are unused, and the full list is returned each
            // time.
            var items = AutocompleteMapperFactory.GetUserStatusItems();

            return Task.FromResult(TryResult.Create(true, items));
        }

        public override Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            var items = AutocompleteMapperFactory.GetUserStatusItems();

            // A null or empty query returns the full list without filtering.
            if (string.IsNullOrEmpty(query))
                return Task.FromResult(TryResult.Create(true, items));

            // Matching is a case-insensitive substring test on Title using ToLower, so a query of
            // "ab" keeps a title "xAbc".
            var filteredItems = items.Where(x => x.Title.ToLower().Contains(query.ToLower())).ToList();

            return Task.FromResult(TryResult.Create(true, filteredItems));
        }
    }
}
