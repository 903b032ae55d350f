/*
 * Fixes the autocomplete type to ApartmentNumber and carries the building id that
 * ApartmentNumberAutocompleteData passes to the apartment search.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class ApartmentNumberAutocompleteParameter : AutocompleteParameter
    {
        public ApartmentNumberAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.ApartmentNumber;
        }

        public string BuildingId { get; set; }
    }
}
