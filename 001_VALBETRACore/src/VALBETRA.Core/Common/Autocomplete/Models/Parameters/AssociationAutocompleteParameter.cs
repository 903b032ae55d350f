/*
 * Fixes the autocomplete type to Association and carries the city id and associations type that
 * narrow AssociationAutocompleteData's search; the associations type also goes to item mapping.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class AssociationAutocompleteParameter : AutocompleteParameter
    {
        public AssociationAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.Association;
        }

        public string CityId { get; set; }

        public AssociationsType AssociationsType { get; set; }
    }
}
