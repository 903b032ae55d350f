/*
 * Fixes the autocomplete type to Street in its constructor and carries a city id that can be set
 * after construction.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class StreetAutocompleteParameter : AutocompleteParameter
    {
        public StreetAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.Street;
        }

        public string CityId { get; set; }
    }
}
