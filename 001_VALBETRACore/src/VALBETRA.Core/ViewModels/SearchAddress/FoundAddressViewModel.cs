/*
 * Shows the address taken from a geocoding result and, when the user agrees, looks up associations
 * that serve exactly that address. Prepare stores the geocode result and takes Address from its
 * formatted form. AgreeAddress then searches, extracts a building number from the same geocode
 * result, and routes either to association selection or to a manual request screen. The navigation
 * type is passed through unchanged.
 */
using System.Windows.Input;
using System.Threading.Tasks;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.SearchAddress.API.Interfaces;
using VALBETRA.Core.Units.SearchAddress.DTO;
using VALBETRA.Core.Units.SearchAddress.Models;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
    public class FoundAddressViewModel : BaseViewModel
    {
        #region Fields

        private readonly IAssociationSearchApiService _associationSearchApiService;
        /// <summary>
        /// Kept after Prepare so that AgreeAddress can read the building number from it.
        /// </summary>
        private GeocodeResult _geocodeResult;

        #endregion
        
        #region Constructors

        public FoundAddressViewModel(IAssociationSearchApiService associationSearchApiService)
        {
            _associationSearchApiService = associationSearchApiService;
            
            AgreeAddressCommand = ServerCommandWrapperService.GetWithBusyCommand(AgreeAddress);
        }
        
        #endregion
        
        #region Properties

        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }
        
        public string Address { get; set; }
        
        #endregion
        
        #region Commands

        public ICommand AgreeAddressCommand { get; }

        #endregion
        
        #region Base overrides

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            
            var p = parameter.Deserialize<FoundAddressViewModelParameter>();

            _geocodeResult = p.GeocodeResult;
            AddPropertyNavigationType = p.AddPropertyNavigationType;
            Address = _geocodeResult.FormattedAddress;
        }
        #endregion

        #region Commands implementation

        private async Task AgreeAddress()
        {
            // The geocoder's formatted address is sent as the only query field of a strict search.
            var request = await _associationSearchApiService.StrictSearchAssociation(new AssociationSearchData
            {
                Query = Address
            });

            if (!request.OperationSucceeded)
            {
                // A failed search shows the alert named by ErrorKey and leaves the user on this
                // screen.
                await AsyncAlertFromResources(request.ErrorKey);

                return;
            }

            // OperationSucceeded tells whether the address contained a building number. Both it
            // and Result are forwarded, so the next screen can decide whether the user must enter
            // one.
            var buildingNumberTryResult = _geocodeResult.TryGetBuildingNumber();
            
            // A null result, a null list or an empty list all mean no association was found, so
            // the user is sent to file a request for the address instead.
            if (request.Result?.Associations == null || request.Result.Associations.Count == 0)
            {
                await NavigationService.Navigate<AddRequestWithAddressViewModel, ViewModelParameter>(
                    new ViewModelParameter(new AddRequestWithAddressViewModelParameter
                    {
                        AddPropertyNavigationType = AddPropertyNavigationType,
                        Address = Address, 
                        BuildingNumber = buildingNumberTryResult.Result,
                        BuildingNumberPresent = buildingNumberTryResult.OperationSucceeded
                    }));

                return;
            }

            // Otherwise the found associations go to the selection screen, together with the same
            // address and building number data.
            await NavigationService.Navigate<SelectAssociationViewModel, ViewModelParameter>(
                new ViewModelParameter(new SelectAssociationViewModelParameter
                {
                    AddPropertyNavigationType = AddPropertyNavigationType,
                    Associations = request.Result?.Associations,
                    Address = Address, 
                    BuildingNumber = buildingNumberTryResult.Result,
                    BuildingNumberPresent = buildingNumberTryResult.OperationSucceeded
                }));
        }
        #endregion
    }
}
