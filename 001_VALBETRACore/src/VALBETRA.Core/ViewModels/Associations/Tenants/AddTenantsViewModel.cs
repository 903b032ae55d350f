/*
 * Runs a form that adds a person to an apartment by phone number, role and, for numbers with no
 * existing user, first and last name. Prepare reads the apartment id from the navigation parameter
 * and looks up the apartment type, which ChooseRole uses to build the role choices. Editing the
 * phone, role, name or last name clears that field's error flag and recomputes ValidData. A phone
 * edit also asks the tenants service whether the number belongs to a user, which sets
 * NeedInviteNewUser and _phoneNumberChecked. AddUser validates, repeats that check if it has not
 * yet succeeded, invites an existing or a new user, then publishes a refresh message and closes
 * the screen.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Authorization.Models;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Authorization;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.ViewModels.Associations.Tenants
{
    public class AddTenantsViewModel : BaseViewModel
    {
        private readonly ITenantsService _tenantsService;
        private readonly IUserAddressService _userAddressService;

        /// <summary>
        /// Set in Prepare and passed as the apartment id to every InviteUser call.
        /// </summary>
        private string _apartmentId;
        /// <summary>
        /// Stays at its default value when Prepare finds no apartment for the id.
        /// </summary>
        private ApartmentType _apartmentType;
        public AddTenantsViewModel(ITenantsService tenantsService, IUserAddressService userAddressService)
        {
            _tenantsService = tenantsService;
            _userAddressService = userAddressService;

            // AddUser alone gets the busy wrapper; the other commands use the parallel wrapper.
            ChooseRoleCommand = ServerCommandWrapperService.GetParallelCommand(ChooseRole);
            ChooseHabitantRoleCommand = ServerCommandWrapperService.GetParallelCommand(ChooseHabitant);
            ChooseTenantRoleCommand = ServerCommandWrapperService.GetParallelCommand(ChooseTenantRole);
            ChooseOwnerRoleCommand = ServerCommandWrapperService.GetParallelCommand(ChooseOwnerRole);
            PhoneNumberChangedCommand = ServerCommandWrapperService.GetParallelCommand<string>(PhoneNumberChanged);
            AddUserCommand = ServerCommandWrapperService.GetWithBusyCommand(AddUser);
            GetCountryCodeCommand = ServerCommandWrapperService.GetParallelCommand(GetCountryCode);

            // Phone prefix, length and masks start from AppSettings and are replaced only when
            // GetCountryCode returns a country.
            CountryInfo = new CountryInfo
            {
                Code = AppSettings.DefaultPhoneNumberPrefix,
                PhoneNumberLength = AppSettings.PhoneNumberSymbolsCount,
                AndroidNumberMask = AppSettings.DefaultDroidPhoneMask,
                IosNumberMask = AppSettings.DefaultIosPhoneMask
            };
        }

        #region Propterties

        private CountryInfo _countryInfo;
        public CountryInfo CountryInfo
        {
            get => _countryInfo;
            set => SetProperty(ref _countryInfo, value);
        }

        private string _phoneNumber;
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                // The value is stored first because CheckPhoneNumber reads PhoneNumber and
                // CountryInfo through the properties.
                SetProperty(ref _phoneNumber, value);
                IsPhoneNumberError = false;

                CheckPhoneNumber();
            }
        }
        /// <summary>
        /// True only after CheckUser succeeded for the current number; it is reset when the number
        /// becomes invalid or the check fails, and AddUser skips its own server check when it is
        /// set.
        /// </summary>
        private bool _phoneNumberChecked;

        private bool _isPhoneNumberError;
        public bool IsPhoneNumberError
        {
            get => _isPhoneNumberError;
            set => SetProperty(ref _isPhoneNumberError, value);
        }

        private string _phoneNumberErrorString;
        public string PhoneNumberErrorString
        {
            get => _phoneNumberErrorString;
            set => SetProperty(ref _phoneNumberErrorString, value);
        }

        /// <summary>
        /// Nullable so that "no role chosen yet" differs from any enum value; AddUser stops with
        /// RoleErrorString while it is null.
        /// </summary>
        private RoleInApartment? _role;
        public RoleInApartment? Role
        {
            get => _role;
            set
            {
                SetProperty(ref _role, value);
                IsRoleError = false;
                CheckValidData();
            }
        }

        private bool _isRoleError;
        public bool IsRoleError
        {
            get => _isRoleError;
            set => SetProperty(ref _isRoleError, value);
        }

        private string _roleErrorString;
        public string RoleErrorString
        {
            get => _roleErrorString;
            set => SetProperty(ref _roleErrorString, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
                IsNameError = false;

                CheckValidData();
            }
        }

        private bool _isNameError;
        public bool IsNameError
        {
            get => _isNameError;
            set => SetProperty(ref _isNameError, value);
        }

        private string _nameErrorString;
        public string NameErrorString
        {
            get => _nameErrorString;
            set => SetProperty(ref _nameErrorString, value);
        }

        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set
            {
                SetProperty(ref _lastName, value);
                IsLastNameError = false;

                CheckValidData();
            }
        }

        private bool _isLastNameError;
        public bool IsLastNameError
        {
            get => _isLastNameError;
            set => SetProperty(ref _isLastNameError, value);
        }

        private string _lastNameErrorString;
        public string LastNameErrorString
        {
            get => _lastNameErrorString;
            set => SetProperty(ref _lastNameErrorString, value);
        }

        private bool _validData;
        public bool ValidData
        {
            get => _validData;
            set => SetProperty(ref _validData, value);
        }

        /// <summary>
        /// True when the last successful CheckUser returned an empty or null UserId; it sends
        /// AddUser down the InviteNewUser path and makes both name fields required in
        /// CheckValidData.
        /// </summary>
        private bool _needInvite;
        public bool NeedInviteNewUser
        {
            get => _needInvite;
            set => SetProperty(ref _needInvite, value);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Only this command is public; the three role commands below are private and reached only
        /// through the actions that ChooseRole passes to the selector.
        /// </summary>
        public System.Windows.Input.ICommand ChooseRoleCommand { get; }

        private System.Windows.Input.ICommand ChooseHabitantRoleCommand { get; }

        private System.Windows.Input.ICommand ChooseTenantRoleCommand { get; }

        private System.Windows.Input.ICommand ChooseOwnerRoleCommand { get; }

        public IMvxCommand<string> PhoneNumberChangedCommand { get; }

        public System.Windows.Input.ICommand AddUserCommand { get; }

        public System.Windows.Input.ICommand GetCountryCodeCommand { get; }

        private void ChooseRole()
        {
            // The role actions are built from the stored apartment type together with the three
            // role commands.
            var apartmentActions = _apartmentType.GetApartmentTypeActions(ChooseHabitantRoleCommand,
                ChooseTenantRoleCommand, ChooseOwnerRoleCommand);

            // The selector's title and cancel texts come from resource keys through GetText.
            UserInteractionService.Selector(apartmentActions, selector => MakeChoose(selector),
                GetText("YourStatusString"), GetText("CancelString"));
        }

        private void ChooseHabitant()
        {
            Role = RoleInApartment.HABITANT;
        }

        private void ChooseTenantRole()
        {
            Role = RoleInApartment.TENANT;
        }


        private void ChooseOwnerRole()
        {
            Role = RoleInApartment.OWNER;
        }

        /// <summary>
        /// Assigning through the property rather than the field runs the error reset and the phone
        /// check.
        /// </summary>
        private void PhoneNumberChanged(string phoneNumber)
        {
            PhoneNumber = phoneNumber;
        }

        private async Task AddUser()
        {
            // Checks run in order (phone, then role, then the names for new users), and the first
            // failure sets its message and flag and returns, so one press shows at most one new
            // error.
            if (!PhoneNumber.IsValidAuthorizationPhoneNumber(CountryInfo))
            {
                PhoneNumberErrorString = GetText("InvalidPhoneNumberString");
                IsPhoneNumberError = true;
                return;
            }

            if (!Role.HasValue)
            {
                RoleErrorString = GetText("Association.Tenants.AddTenant.RoleIsEmpty");
                IsRoleError = true;
                return;
            }

            // The background check may still be running or may have failed, in which case
            // _phoneNumberChecked is false and the check is repeated here and awaited; a failure
            // shows the alert for ErrorKey and ends the add.
            if (!_phoneNumberChecked)
            {
                var checkResult =
                    await _tenantsService.CheckUser(PhoneNumber.FullAuthorizationPhoneNumber(CountryInfo));

                if (!checkResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources(checkResult.ErrorKey);
                    return;
                }

                _phoneNumberChecked = true;
                // For example, a UserId of "" or null means no account exists, so names are
                // required, while any non-empty id leads to InviteExistUser.
                NeedInviteNewUser = string.IsNullOrEmpty(checkResult.Result.UserId);
            }

            if (NeedInviteNewUser)
            {
                await InviteNewUser();
            }
            else
            {
                await InviteExistUser();
            }
        }

        private async Task InviteExistUser()
        {
            // Role.Value is reached only after AddUser has confirmed that Role has a value; this
            // call sends no names.
            var inviteResult =
                await _tenantsService.InviteUser(_apartmentId, Role.Value, PhoneNumber.FullAuthorizationPhoneNumber(CountryInfo));
            if (!inviteResult.OperationSucceeded)
            {
                // Here the alert key is taken from inviteResult.Result, not from an ErrorKey as in
                // the user check.
                await AsyncAlertFromResources(inviteResult.Result);
                return;
            }

            // Subscribers to RefreshTenantsMessage are told to reload before this screen closes;
            // on a failed invite neither step happens.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RefreshTenantsMessage(this));
            await NavigationService.Close(this);
        }

        private async Task InviteNewUser()
        {
            // Names are checked only on this path, in the same first-failure-returns style as
            // AddUser.
            if (string.IsNullOrEmpty(Name))
            {
                NameErrorString = GetText("NameIsEmptyString");
                IsNameError = true;
                return;
            }

            if (string.IsNullOrEmpty(LastName))
            {
                LastNameErrorString = GetText("LastNameIsEmptyString");
                IsLastNameError = true;
                return;
            }

            // Same call as for an existing user, extended with the last name and first name in
            // that order.
            var inviteResult =
                await _tenantsService.InviteUser(_apartmentId, Role.Value,
                    PhoneNumber.FullAuthorizationPhoneNumber(CountryInfo), LastName, Name);
            if (!inviteResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(inviteResult.Result);
                return;
            }

            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RefreshTenantsMessage(this));
            await NavigationService.Close(this);
        }

        private async Task GetCountryCode()
        {
            // The null-conditional makes a null navigation result give a null countryInfo, and in
            // that case the current country is kept.
            var countryInfo = (await NavigationService
                    .Navigate<GetCountryCodeViewModel, ViewModelResult>())
                ?.Deserialize<CountryInfo>();

            if (countryInfo == null)
            {
                return;
            }
            CountryInfo = countryInfo;
            // The old number was entered for the previous country's length and mask, so it is
            // cleared; the setter then re-runs the check against the new CountryInfo.
            PhoneNumber = string.Empty;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Declared async void because it is started from the PhoneNumber setter, which cannot
        /// await it; the results land later in _phoneNumberChecked, NeedInviteNewUser and
        /// ValidData.
        /// </summary>
        private async void CheckPhoneNumber()
        {
            // An invalid number makes no server call and falls back to the existing-user form
            // state.
            if (!PhoneNumber.IsValidAuthorizationPhoneNumber(CountryInfo))
            {
                NeedInviteNewUser = false;
                _phoneNumberChecked = false;
                CheckValidData();
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var checkResult =
                    await _tenantsService.CheckUser(PhoneNumber.FullAuthorizationPhoneNumber(CountryInfo));

                // A failed check leaves the state as for an unchecked number, so AddUser will
                // check again.
                if (!checkResult.OperationSucceeded)
                {
                    NeedInviteNewUser = false;
                    _phoneNumberChecked = false;
                    CheckValidData();
                    return;
                }

                _phoneNumberChecked = true;
                NeedInviteNewUser = string.IsNullOrEmpty(checkResult.Result.UserId);

                CheckValidData();
            });
        }

        /// <summary>
        /// Recomputed after every relevant change. With no invite needed, only a role and a valid
        /// phone count. For a new user both names must also be non-blank; for example, a chosen
        /// role, a valid number, an empty UserId, a set Name and a blank LastName give false.
        /// </summary>
        private void CheckValidData()
        {
            if (!NeedInviteNewUser)
            {
                ValidData = Role.HasValue &&
                    PhoneNumber.IsValidAuthorizationPhoneNumber(CountryInfo);
                return;
            }

            ValidData = Role.HasValue && 
                PhoneNumber.IsValidAuthorizationPhoneNumber(CountryInfo) &&
                !string.IsNullOrWhiteSpace(LastName) && !string.IsNullOrWhiteSpace(Name);
        }
        #endregion

        #region Base

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            
            // The id is stored before the lookup, so it is kept even when no apartment is found.
            var data = parameter.Deserialize<ApartmentParameter>();
            _apartmentId = data.ApartmentId;

            var apartment = _userAddressService.GetApartment(_apartmentId);

            // On a missing apartment the method returns early and _apartmentType keeps its default
            // value.
            if (apartment == null)
            {
                return;
            }

            _apartmentType = apartment.Type;
        }

        #endregion
    }
}
