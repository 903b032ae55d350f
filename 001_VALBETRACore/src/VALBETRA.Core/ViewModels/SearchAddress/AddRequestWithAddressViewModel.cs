/*
 * Collects a building and apartment number for an address with no matching association and submits
 * them as a request through the user address service. Prepare fills in the address, the building
 * number and whether the geocoder already supplied that number. CheckValidAddress turns these into
 * IsValidAddress, which the command's pre-check reads before AddApply runs. After a successful
 * submit, the navigation type decides whether the user enters the main screen or this screen
 * simply closes.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using Extend;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
    public class AddRequestWithAddressViewModel : BaseViewModel, IAddPropertyViewModel
    {
        #region Fields

        private readonly IUserAddressService _userAddressService;
        private string _buildingNumber;
        private string _apartmentNumber;
        /// <summary>
        /// Tells whether submission may proceed; it is recalculated on every BuildingNumber change
        /// and at the end of Prepare.
        /// </summary>
        private bool _isValidAddress;

        #endregion

        #region Constructors

        public AddRequestWithAddressViewModel(IUserAddressService userAddressService)
        {
            _userAddressService = userAddressService;
            
            // Pairs the submit action with AddApplyPreCheck, which blocks it with an alert while
            // the address is not valid.
            AddApplyCommand = ServerCommandWrapperService.GetWithBusyCommand(AddApply, AddApplyPreCheck);
        }

        #endregion

        #region Properties

        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }
        
        public bool BuildingNumberPresent { get; set; }

        public string AddressText { get; set; }

        public string BuildingNumber
        {
            get => _buildingNumber;
            set
            {
                // Input longer than 30 characters is cut to its first 30, so a 35-character entry
                // keeps characters 0 to 29. The field is written directly, so the change
                // notification is raised by hand to push the shortened text back to the view.
                if (value?.Length > 30)
                {
                    _buildingNumber = value[..30];
                    RaisePropertyChanged(nameof(BuildingNumber));
                }
                else
                {
                    SetProperty(ref _buildingNumber, value);
                }

                CheckValidAddress();
            }
        }

        /// <summary>
        /// Has the same 30-character cap as BuildingNumber, but the apartment number plays no part
        /// in IsValidAddress.
        /// </summary>
        public string ApartmentNumber
        {
            get => _apartmentNumber;
            set
            {
                if (value?.Length > 30)
                {
                    _apartmentNumber = value[..30];
                    RaisePropertyChanged(nameof(ApartmentNumber));
                }
                else
                {
                    SetProperty(ref _apartmentNumber, value);
                }
            }
        }

        public bool IsValidAddress
        {
            get => _isValidAddress;
            set => SetProperty(ref _isValidAddress, value);
        }
        
        #endregion

        #region Commands

        public ICommand AddApplyCommand { get; }

        #endregion

        #region Base overrides
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            
            var p = parameter.Deserialize<AddRequestWithAddressViewModelParameter>();

            AddPropertyNavigationType = p.AddPropertyNavigationType;
            AddressText = p.Address;
            BuildingNumber = p.BuildingNumber;
            BuildingNumberPresent = p.BuildingNumberPresent;
            
            // The BuildingNumber setter already ran CheckValidAddress, but before
            // BuildingNumberPresent was assigned, so the check is repeated here once both values
            // are in place.
            CheckValidAddress();
        }

        #endregion

        #region Commands implementation
        
        private async Task AddApply()
        {
            var result = await _userAddressService.AddRequestedAddress(AddressText, BuildingNumber, ApartmentNumber);

            // On failure, result.Result is used as the resource key for the alert text, and the
            // screen stays open.
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.Result);

                return;
            }

            // In the BeforeLogin flow the user goes on to the main screen, with push registration
            // and an analytics event; in any other flow this screen just closes.
            if (AddPropertyNavigationType == AddPropertyNavigationType.BeforeLogin)
            {
                RegisterForNotifications();
                AnalyticsService.AddEvent(AnalyticsEvent.AddApplication);

                await NavigationService.Navigate<MainViewModel>();
            }
            else
            {
                await NavigationService.Close(this);
            }
        }
        
        private async Task<bool> AddApplyPreCheck()
        {
            if (!IsValidAddress)
            {
                await AsyncAlertFromResources("SearchAddress.Request.InputNumberError");

                return false;
            }
            
            return true;
        }
        
        #endregion

        #region Private methods
        
        private void CheckValidAddress()
        {
            // When the geocoded address already carried a building number, the user need not type
            // one; otherwise a non-empty BuildingNumber is required.
            if (BuildingNumberPresent)
            {
                IsValidAddress = true;
            }
            else
            {
                IsValidAddress = !BuildingNumber.IsEmpty();
            }
        }

        /// <summary>
        /// Callers do not await this, so registration runs on a background task while navigation
        /// continues.
        /// </summary>
        private async void RegisterForNotifications()
        {
            await Task.Run(() => Mvx.IoCProvider.Resolve<IPushNotificationService>()
                .RegisterAppForRemoteNotification());
        }
        
        #endregion
    }
}
