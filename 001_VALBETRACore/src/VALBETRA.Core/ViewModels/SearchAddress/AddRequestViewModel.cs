/*
 * Lets the user type a free-text address and submit it as a requested address through the user
 * address service. Prepare loads the starting text and navigation type from the view-model
 * parameter. The busy command pairs the submit with a pre-check that rejects blank text. After a
 * successful submit, the navigation type decides whether to enter the main screen or just close
 * this one.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
    public class AddRequestViewModel : BaseViewModel, IAddPropertyViewModel
    {
        private readonly IUserAddressService _userAddressService;

        private string _addressText;

        public AddRequestViewModel(IUserAddressService userAddressService)
        {
            _userAddressService = userAddressService;

            AddApplyCommand = ServerCommandWrapperService.GetWithBusyCommand(AddApply, AddApplyPreCheck);
        }

        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }

        public string AddressText
        {
            get => _addressText;
            set
            {
                // Input over 256 characters is cut to its first 256, so a 300-character paste
                // keeps characters 0 to 255. The change notification is raised directly so the
                // bound view shows the shortened text; null and shorter values go through
                // SetProperty.
                if (value?.Length > 256)
                {
                    _addressText = value[..256];
                    RaisePropertyChanged(nameof(AddressText));
                    return;
                }

                SetProperty(ref _addressText, value);
            }
        }

        public ICommand AddApplyCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var addRequestParameter = parameter.Deserialize<AddRequestViewModelParameter>();

            AddPropertyNavigationType = addRequestParameter.AddPropertyNavigationType;
            // Assigned through the property so a long address from the parameter is truncated too.
            AddressText = addRequestParameter.Address;
        }

        private async Task AddApply()
        {
            var userAdd = await _userAddressService.AddRequestedAddress(AddressText, null, null);

            if (!userAdd.OperationSucceeded)
            {
                // On failure, Result is used as the resource key for the alert text, and the
                // screen stays open.
                await AsyncAlertFromResources(userAdd.Result);
                return;
            }

            //Means that request is added from Onboarding
            if (AddPropertyNavigationType == AddPropertyNavigationType.None)
            {
                // Not awaited: push registration runs on a background task while the analytics
                // event and navigation carry on.
                RegisterForNotifications();
                AnalyticsService.AddEvent(AnalyticsEvent.AddApplication);

                await NavigationService.Navigate<MainViewModel>();
            }
            else
                await NavigationService.Close(this);
        }

        private async Task<bool> AddApplyPreCheck()
        {
            if (string.IsNullOrWhiteSpace(AddressText))
            {
                // A blank or whitespace-only address shows this alert and returns false instead of
                // being submitted.
                await AsyncAlertFromResources("TypeYourMessageString");
                return false;
            }

            return true;
        }

        private async void RegisterForNotifications()
        {
            await Task.Run(() => Mvx.IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification());
        }
    }
}
