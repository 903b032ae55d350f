/*
 * Fixes the autocomplete type to HouseNumber in its constructor and carries a street id and an
 * associations type, both settable after construction.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class HouseNumberAutocompleteParameter : AutocompleteParameter
    {
        public HouseNumberAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.HouseNumber;
        }

        public string StreetId { get; set; }

        public AssociationsType AssociationsType { get; set; }
    }
}
