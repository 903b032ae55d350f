/*
 * Serves street suggestions from a list handed in through the parameter, with no API calls. Init
 * and LoadMore return the whole list, and Search filters it in memory. A null list makes Init and
 * LoadMore report failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.PropertyApply;

namespace VALBETRA.Core.Common.Autocomplete.Models.AutocompleteData
{
    public class PrivateSectorCoopStreetAutocompleteData : AbstractAutocompleteData
    {
        private readonly List<AutocompleteItem> _privateSectorStreets;

        public PrivateSectorCoopStreetAutocompleteData(Parameters.PrivateSectorCoopStreetAutocompleteParameter parameter)
        {
            // The list is kept by reference as given, so every result is this same list or a
            // subset of it.
            _privateSectorStreets = parameter.Streets;
        }

        public override Task<TryResult<List<AutocompleteItem>>> Init()
        {
            if (_privateSectorStreets is null)
            {
                return Task.FromResult(TryResult.Create(false, _privateSectorStreets));
            }

            return Task.FromResult(TryResult.Create(true, _privateSectorStreets));
        }

        /// <summary>
        /// Page and count are ignored, and each call returns the full list again.
        /// </summary>
        public override Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count)
        {
            if (_privateSectorStreets is null)
            {
                return Task.FromResult(TryResult.Create(false, _privateSectorStreets));
            }

            return Task.FromResult(TryResult.Create(true, _privateSectorStreets));
        }

        public override Task<TryResult<List<AutocompleteItem>>> Search(string query)
        {
            // The empty-query check runs before the null check, so an empty query returns the
            // stored list unfiltered as a success.
            if (string.IsNullOrEmpty(query))
            {
                return Task.FromResult(TryResult.Create(true, _privateSectorStreets));
            }

            if (_privateSectorStreets is null)
            {
                return Task.FromResult(TryResult.Create(false, _privateSectorStreets));
            }

            // Matching is a case-insensitive substring test; for example, the query "main" keeps
            // the title "Old Main Road".
            var result = _privateSectorStreets.Where(x => x.Title.ToLower().Contains(query.ToLower())).ToList();
            return Task.FromResult(TryResult.Create(true, result));
        }
    }
}
