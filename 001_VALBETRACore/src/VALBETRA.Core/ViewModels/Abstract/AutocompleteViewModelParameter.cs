/*
 * Wraps an AutocompleteParameter in a ViewModelParameter subclass so it can be passed to a view
 * model.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;

namespace VALBETRA.Core.ViewModels.Abstract
{
    public class AutocompleteViewModelParameter : ViewModelParameter
    {
        public AutocompleteParameter Parameter { get; set; }
    }
}
