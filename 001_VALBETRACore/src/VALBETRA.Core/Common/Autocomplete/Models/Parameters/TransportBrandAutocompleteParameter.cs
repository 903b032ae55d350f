/*
 * Takes a transport type in its constructor and fixes the autocomplete type to TransportBrand; the
 * transport type is get-only, so it cannot change after construction.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class TransportBrandAutocompleteParameter : AutocompleteParameter
    {
        public TransportBrandAutocompleteParameter(TransportType transportType)
        {
            TransportType = transportType;
            AutocompleteType = AutocompleteType.TransportBrand;
        }

        public TransportType TransportType { get; }
    }
}
