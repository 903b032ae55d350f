using System.Collections.Generic;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    /// <summary>
    /// The garage coops (buildings) of a chosen garage association, given by its autocomplete element.
    /// </summary>
    public class GarageCoopNameAutocompleteParameter : AutocompleteParameter
    {
        public GarageCoopNameAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.GarageCoopName;
        }

        public List<AutocompleteItem> GarageCoops { get; set; }
    }
}
