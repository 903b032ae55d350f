using VALBETRA.Core.Common.Autocomplete.Abstractions;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Autocomplete.Models.Parameters
{
    /// <summary>
    /// Chooses an apartment, a building or a responsible user for a service request of an association.
    /// </summary>
    public class TaskAutocompleteParameter : AutocompleteParameter
    {
        public TaskAutocompleteParameter(string associationId, AutocompleteType autocompleteType)
        {
            AssociationId = associationId;
            AutocompleteType = autocompleteType;
        }

        public string AssociationId { get; }
    }
}
