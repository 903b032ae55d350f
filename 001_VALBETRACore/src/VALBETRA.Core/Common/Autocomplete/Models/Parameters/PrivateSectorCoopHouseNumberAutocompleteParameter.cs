/*
 * Fixes the autocomplete type to PrivateSectorHouseNumber in its constructor and carries an
 * association id and a street id, both settable later.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class PrivateSectorCoopHouseNumberAutocompleteParameter : AutocompleteParameter
    {
        public PrivateSectorCoopHouseNumberAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.PrivateSectorHouseNumber;
        }

        public string AssociationId { get; set; }

        public string StreetId { get; set; }
    }
}
