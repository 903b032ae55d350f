/*
 * Defines the contract for an autocomplete data source, whose initial load, paging and search each
 * asynchronously return a TryResult wrapping a list of items, plus a parameter class carrying an
 * overridable autocomplete type.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Models;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Abstractions
{
    public abstract class AbstractAutocompleteData
    {
        protected string Query { get; set; }
        
        public abstract Task<TryResult<List<AutocompleteItem>>> Init();
        public abstract Task<TryResult<List<AutocompleteItem>>> LoadMore(int page, int count);
        public abstract Task<TryResult<List<AutocompleteItem>>> Search(string query);
    }

    public class AutocompleteParameter
    {
        public virtual AutocompleteType AutocompleteType { get; set; }
    }
}
