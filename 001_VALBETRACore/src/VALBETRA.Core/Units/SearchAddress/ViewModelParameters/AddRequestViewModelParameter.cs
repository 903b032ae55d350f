/*
 * Adds an address string to the inherited navigation type passed between screens.
 */
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class AddRequestViewModelParameter : SearchAddressViewModelParameter
    {
        public string Address { get; set; }
    }
}
