/*
 * Passes one chosen searched association, plus the inherited navigation type, to the apartment
 * step.
 */
using VALBETRA.Core.Units.SearchAddress.Models;

namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class SelectApartmentViewModelParameter : SearchAddressViewModelParameter
    {
        public SearchedAssociation Association { get; set; }
    }
}
