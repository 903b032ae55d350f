/*
 * Base parameter whose navigation-type property the address, apartment and association parameters
 * here all inherit.
 */
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class SearchAddressViewModelParameter
    {
        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }
    }
}
