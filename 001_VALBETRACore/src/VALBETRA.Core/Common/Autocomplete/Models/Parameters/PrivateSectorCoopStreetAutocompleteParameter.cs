using System.Collections.Generic;
using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    /// <summary>
    /// The streets of a chosen private sector association, given by its autocomplete element.
    /// </summary>
    public class PrivateSectorCoopStreetAutocompleteParameter : AutocompleteParameter
    {
        public PrivateSectorCoopStreetAutocompleteParameter()
        {
            AutocompleteType = AutocompleteType.PrivateSectorStreet;
        }

        public List<AutocompleteItem> Streets { get; set; }
    }
}
