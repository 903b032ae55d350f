/*
 * Lists the tenants of one apartment and lets the apartment's owner manage them. Prepare reads the
 * ApartmentParameter and, for an active apartment found locally, fills the header and sets
 * CanEditTenants when the user's role is OWNER. FillItemsSourceTask then loads the first page of
 * tenants into a RangedCollection of TenantPOCO. Messenger subscriptions created in the
 * constructor handle approval and refresh messages, and the commands drive a selector that opens a
 * profile or deletes a tenant. CanEditTenants must be settled before loading, because each
 * TenantPOCO computes its delete and application-view flags from it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Comparers;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;

namespace VALBETRA.Core.ViewModels.Associations.Tenants
{
    public class TenantsListViewModel : BaseListViewModel
    {

        private readonly IUserAddressService _userAddressService;
        private readonly ITenantsApiService _tenantsApiService;
        private readonly ITenantsService _tenantsService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;

        /// <summary>
        /// Read once, in the constructor, and used to stop the user from deleting their own row. If
        /// there is no profile it is null, and null != null is false, so tenants without a UserId
        /// also cannot be deleted.
        /// </summary>
        private readonly string _ownProfileId;

        private string _apartmentId;
        /// <summary>
        /// This value is never assigned here. Only a notification under this name is raised, after
        /// an approval.
        /// </summary>
        public bool UpdateTable { get; set; }

        private bool _canEditTenants;
        public TenantsListViewModel(IUserAddressService userAddressService, IProfileService profileService,
            ITenantsApiService tenantsApiService, ITenantsService tenantsService, IAssociationEmptyInfoService associationEmptyInfoService
        )
        {
            _userAddressService = userAddressService;
            _tenantsApiService = tenantsApiService;
            _tenantsService = tenantsService;
            _associationEmptyInfoService = associationEmptyInfoService;

            // An ApproveTenantMessage passes its application id and decision to ApproveTenant. A
            // RefreshTenantsMessage runs Initialize again.
            Subscriptions.Add(Messenger.Subscribe<ApproveTenantMessage>(async msg => await ApproveTenant(msg.ApplicationId, msg.IsApproved)));
            Subscriptions.Add(Messenger.Subscribe<RefreshTenantsMessage>(async msg => await Initialize()));

            _ownProfileId = profileService.Profile?.Id;

            // Removal uses a busy command paired with RemoveTenantConfirm, the yes/cancel dialog.
            // The other commands use parallel mode.
            ActionsWithMembersCommand = ServerCommandWrapperService.GetParallelCommand<TenantPOCO>(ActionsWithMembers);
            RemoveTenantCommand = ServerCommandWrapperService.GetWithBusyCommand<TenantPOCO>(RemoveTenant, RemoveTenantConfirm);
            AddTenantCommand = ServerCommandWrapperService.GetParallelCommand(AddTenant);
            OpenProfileCommand = ServerCommandWrapperService.GetParallelCommand<TenantPOCO>(OpenProfile);
        }

        public override string Title => GetText("ApartmentTitle");

        public string ApartmentName { get; set; }
        public string ApartmentPan { get; set; }
        public string ApartmentSquare { get; set; }

        public RangedCollection<TenantPOCO, Tenant> ManagedItemsSource => ItemsSource as RangedCollection<TenantPOCO, Tenant>;

        public bool CanEditTenants
        {
            get => _canEditTenants;
            set => SetProperty(ref _canEditTenants, value);
        }

        public ICommand ActionsWithMembersCommand { get; }
        public ICommand RemoveTenantCommand { get; }
        public ICommand AddTenantCommand { get; }
        public ICommand OpenProfileCommand { get; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            ApartmentParameter apartmentParameter = parameter.Deserialize<ApartmentParameter>();
            // For an inactive apartment, _apartmentId stays null and CanEditTenants stays false,
            // so no row can be deleted.
            if (apartmentParameter.IsActiveApartment)
            {
                _apartmentId = apartmentParameter.ApartmentId;

                Apartment apartment = _userAddressService.GetApartment(_apartmentId);
                // Returning here also skips the EmptyData assignment below.
                if (apartment == null) return;
                
                ApartmentName = apartment.FullName;
                ApartmentPan =  apartment.GetApartmentPan();
                ApartmentSquare = apartment.GetApartmentSquare(_userAddressService.GetApartmentAssociationType(_apartmentId));
                CanEditTenants = apartment.RoleInApartment == RoleInApartment.OWNER;
            }

            EmptyData = new EmptyData(
                InternetEmptyViewType.Tenants,
                _associationEmptyInfoService.GetEmptyInfoByAssociation(_apartmentId, AssociationInfoType.Tenants)
            );
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Only page 0 with a page size of 50 is requested. Tenants past the first 50 are
                // never loaded.
                TryApiResult<PageableResponse<Tenant>> response = await _tenantsApiService.GetTenants(_apartmentId, 0, 50);
                if (!response.OperationSucceeded)
                {
                    // If loading fails while the list already has rows, those rows and the current
                    // empty state are kept. Only an empty list switches to the ServiceUnavailable
                    // or NoInternetConnection state.
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        if (response.ErrorKey == AppSettings.ServiceUnavailableError)
                        {
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                            return;
                        }
                        EmptyData.State = EmptyViewState.NoInternetConnection;
                    }
                    return;
                }

                ItemsSource?.Clear();
                EmptyData.State = response.Result.Content.Count == 0 ? EmptyViewState.EmptyList : EmptyViewState.None;
                
                ItemsSource = new RangedCollection<TenantPOCO, Tenant>(
                    response.Result.Content.Select(x => new TenantPOCO(x, CanEditTenants && _ownProfileId != x.UserId)),
                    TenantComparer.Instance
                );

                // Every row receives the same CanEditTenants value, so only an owner can view
                // applications.
                foreach (TenantPOCO tenantPoco in ManagedItemsSource)
                    tenantPoco.SetCanViewApplication(CanEditTenants);
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task SyncData() => await FillItemsSourceTask();

        protected override async Task ReloadData() => await FillItemsSourceTask();

        #region Commands Tasks

        private async Task OpenProfile(TenantPOCO tenant)
        {
            // A tenant with no UserId has no profile to open, so the UserNotAcceptInviteString
            // alert is shown instead of navigating.
            if (string.IsNullOrEmpty(tenant.UserId))
            {
                await AsyncAlertFromResources("UserNotAcceptInviteString");
                return;
            }

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(tenant.ToUserProfileViewModelParameter()));
        }

        private async Task AddTenant()
        {
            // Checked again here because the command itself can run whether or not the user may
            // edit.
            if (!CanEditTenants)
                return;

            await NavigationService.Navigate<AddTenantsViewModel, ViewModelParameter>(new ViewModelParameter(new ApartmentParameter()
            {
                ApartmentId = _apartmentId
            }));
        }

        private async Task ApproveTenant(string applicationId, bool isApproved)
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                TryApiResult<NotApprovedUserResponse> result = await _tenantsApiService.ApproveUser(applicationId, isApproved);

                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.ErrorKey);
                    return;
                }
                
                // The row is found by application id in the current list. If it is not there, the
                // server call has still been applied, but nothing changes locally.
                TenantPOCO tenant = ManagedItemsSource.FirstOrDefault(x => x.ApplicationId == applicationId);
                if (tenant == null) return;

                // A rejection removes the row. An approval marks the row APPROVED, hides its
                // application, and raises UpdateTable for bound views.
                if (!isApproved)
                    ItemsSource.Remove(tenant);
                else
                {
                    tenant.ApartmentStatus = ApartmentStatus.APPROVED;
                    tenant.ViewApplication = false;
                    await RaisePropertyChanged("UpdateTable");
                }
            });
        }

        private void ActionsWithMembers(TenantPOCO tenant)
        {
            // Id 1, open profile, is always offered. Id 0, delete, is added only when
            // tenant.CanDelete is true.
            var selectorItems = new System.Collections.Generic.List<SelectorItem>
            {
                new()
                {
                    Text = GetText("OpenProfileString"),
                    Id = 1,
                    Command = OpenProfileCommand
                }
            };

            if (tenant.CanDelete)
                selectorItems.Add(new SelectorItem
                {
                    Text = GetText("DeleteString"),
                    Id = 0,
                    Command = RemoveTenantCommand
                });

            // The chosen selector item and the tenant are passed on to MakeChoose.
            UserInteractionService.Selector(selectorItems, selector => MakeChoose(selector, tenant),
                GetText("ActionsWithMember"), GetText("CancelString"));
        }

        private async Task RemoveTenant(TenantPOCO tenant)
        {
            // On failure, Result holds the resource key shown in the alert. On success, the row is
            // removed locally without reloading the list.
            TryResult<string> response = await _tenantsService.DeleteTenant(tenant.Id);

            if (!response.OperationSucceeded)
            {
                await AsyncAlertFromResources(response.Result);
                return;
            }

            ItemsSource.Remove(tenant);
        }

        private async Task<bool> RemoveTenantConfirm()
        {
            // The message text is empty. True means the user confirmed the removal.
            return await UserInteractionService.ConfirmAsync(GetText("RemoveUserString"), "", GetText("YesString"), GetText("CancelString"));
        }

        #endregion

    }
}
