/*
 * Carries a geocoding result, along with the inherited navigation type, to the next view model.
 */
using VALBETRA.Core.Units.SearchAddress.Models;

namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class FoundAddressViewModelParameter : SearchAddressViewModelParameter
    {
        public GeocodeResult GeocodeResult { get; set; }
    }
}
