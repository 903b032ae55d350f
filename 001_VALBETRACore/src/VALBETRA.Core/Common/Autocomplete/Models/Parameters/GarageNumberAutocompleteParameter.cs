/*
 * Fixes the autocomplete type to GarageNumber in its constructor and carries a GarageCoopNameId
 * that can be set after construction.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class GarageNumberAutocompleteParameter : AutocompleteParameter
    {
        public GarageNumberAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.GarageNumber;
        }

        public string GarageCoopNameId { get; set; }
    }
}
