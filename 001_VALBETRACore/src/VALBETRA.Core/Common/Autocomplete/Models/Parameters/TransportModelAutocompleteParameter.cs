/*
 * Takes a brand id and a transport type in its constructor and fixes the autocomplete type to
 * TransportModel; both values are get-only, so neither can change after construction.
 */
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    public class TransportModelAutocompleteParameter : AutocompleteParameter
    {
        public TransportModelAutocompleteParameter(string brandId, TransportType transportType)
        {
            BrandId = brandId;
            TransportType = transportType;
            AutocompleteType = AutocompleteType.TransportModel;
        }

        public string BrandId { get; }

        public TransportType TransportType { get; }
    }
}
