/*
 * Extends the address parameter with a building number and a separate BuildingNumberPresent flag.
 */
namespace VALBETRA.Core.Units.SearchAddress.ViewModelParameters
{
    public class AddRequestWithAddressViewModelParameter : AddRequestViewModelParameter
    {
        public string BuildingNumber { get; set; }

        public bool BuildingNumberPresent { get; set; }
    }
}
