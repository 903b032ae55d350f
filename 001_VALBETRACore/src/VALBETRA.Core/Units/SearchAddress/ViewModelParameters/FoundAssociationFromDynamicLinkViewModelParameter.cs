/*
 * Payload built by the dynamic-link handler; unlike its neighbours it does not inherit the search
 * base class.
 */
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class FoundAssociationFromDynamicLinkViewModelParameter
    {
        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }
        public string AssociationId { get; set; }
    }
}
