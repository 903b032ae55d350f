/*
 * Drives the tab that lists the user's associations as swipeable cards and opens the screen for
 * whichever card and menu entry the user picks. InitApartments rebuilds Cards from the address
 * service on the main thread, appends a demo card where needed and then sets SelectedAssociation
 * from SelectedAssociationPosition; setting SelectedAssociation rebuilds MenuItems. Menu taps,
 * messenger messages and selector choices all go through SelectedAssociation. Each of them
 * branches on card kind, apartment count and apartment status, or on server results, before
 * navigating. Hub events for apartment refresh and profile change are attached in the constructor
 * and detached in OnDestroy, so both sides must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Factories;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.Finances;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Finances;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Utilities;
using VALBETRA.Core.Units.Notifications.API.Interfaces;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Core.ViewModels.Associations.Documents;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Core.ViewModels.Associations.Neighborhood;
using VALBETRA.Core.ViewModels.Associations.Tariff;
using VALBETRA.Core.ViewModels.Associations.Tenants;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Core.ViewModels.SearchAddress;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using EventArgs = System.EventArgs;

namespace VALBETRA.Core.ViewModels.Associations
{
    public class MyAssociationsTabViewModel : BaseListViewModel
    {
        private readonly IUserAddressService _userAddressService;
        private readonly IProfileService _profileService;
        private readonly IDemoService _demoService;
        private readonly IUserApartmentsService _userApartmentsService;
        private readonly INotificationsApiService _notificationsApiService;
        private readonly IMvxMainThreadAsyncDispatcher _mvxMainThreadAsyncDispatcher;
        private readonly IVersionsService _versionsService;
        private readonly IPaymentApiService _paymentApiService;
        private readonly IFinancesApiService _financesApiService;
        /// <summary>
        /// Tag passed as the item argument of MakeChoose; a choice carrying it removes an apartment
        /// or runs the selector's own command.
        /// </summary>
        private readonly string _removeSelectorKey = "removeApartment";
        /// <summary>
        /// Tag used by OpenAssociationInformation's building selector so that MakeChoose routes the
        /// choice to NavigateToBuildingInfo.
        /// </summary>
        private readonly string _buildingInfoKey = "buildingInfo";
        private int _itemsCount;
        private List<AssociationInfoNavigation> _menuItems;
        /// <summary>
        /// Backing field for SelectedAssociation; nearly every handler below reads it without a
        /// null check, so it is expected to be set by InitApartments before user actions arrive.
        /// </summary>
        private CardPOCO _selectedAssociation;
        private bool _newVersionAvailable;

        public override string Title => GetText("AssociationString");

        public MyAssociationsTabViewModel(IUserAddressService userAddressService, IUserApartmentsService userApartmentsService,
            IProfileService profileService, IDemoService demoService, INotificationsApiService notificationsApiService,
            IMvxMainThreadAsyncDispatcher mvxMainThreadAsyncDispatcher, IVersionsService versionsService,
            IPaymentApiService paymentApiService, IFinancesApiService financesApiService)
        {
            _notificationsApiService = notificationsApiService;
            _userAddressService = userAddressService;
            _profileService = profileService;
            _demoService = demoService;
            _userApartmentsService = userApartmentsService;
            _mvxMainThreadAsyncDispatcher = mvxMainThreadAsyncDispatcher;
            _versionsService = versionsService;
            _paymentApiService = paymentApiService;
            _financesApiService = financesApiService;

            // Seeds the new-version banner once here; ProfileChanged re-reads the same flag
            // whenever the hub reports a profile change.
            NewVersionAvailable = _versionsService.HasNewVersion;

            // The three message handlers act on whatever card is selected when the message
            // arrives, not on data carried by the message.
            Subscriptions.Add(Messenger.Subscribe<AssociationInfoMessage>(async msg => { await OpenAssociationInformation(); }));
            Subscriptions.Add(Messenger.Subscribe<ActivateDemoMessage>(async msg => { await ActivateDemo(); }));
            Subscriptions.Add(Messenger.Subscribe<RemoveFromAssociationMessage>(async msg => { await RemoveFromAssociation(); }));
            // These handlers stay attached until OnDestroy removes them, and RefreshApartments
            // rebuilds the whole card list on each hub signal.
            NotificationHubService.OnRefreshApartments += RefreshApartments;
            NotificationHubService.OnProfileChanged += ProfileChanged;

            AddUserApartment = ServerCommandWrapperService.GetParallelCommand(AddApartment);
            MenuItemSelectedCommand = ServerCommandWrapperService.GetParallelCommand<AssociationInfoNavigation>(MenuItemSelected);
            AssociationPositionChangedCommand = ServerCommandWrapperService.GetParallelCommand<int>(AssociationPositionChanged);
            // Both removal commands pair the action with its confirm function, which asks the user
            // before RemoveAssociation or QuitFromDemo is meant to run.
            RemoveAssociationCommand = ServerCommandWrapperService.GetWithBusyCommand(RemoveAssociation, RemoveAssociationConfirm);
            QuitFromDemoCommand = ServerCommandWrapperService.GetWithBusyCommand(QuitFromDemo, QuitFromDemoConfirm);
            HideNewVersionCommand = ServerCommandWrapperService.GetParallelCommand(HideNewVersion);
            OpenNewVersionCommand = ServerCommandWrapperService.GetParallelCommand(OpenNewVersion);
        }

        private void ProfileChanged(object sender, EventArgs e)
        {
            NewVersionAvailable = _versionsService.HasNewVersion;
        }

        /// <summary>
        /// Index of the visible card; SetSelectedAssociation clamps it after a reload and
        /// AssociationPositionChanged sets it from the view.
        /// </summary>
        public int SelectedAssociationPosition { get; set; }

        public int ItemsCount
        {
            get => _itemsCount;
            set => SetProperty(ref _itemsCount, value);
        }

        /// <summary>
        /// Typed view of the base list's ItemsSource; the getter yields null while ItemsSource is
        /// unset or holds a different collection type.
        /// </summary>
        public MvxObservableCollection<CardPOCO> Cards
        {
            get => ItemsSource as MvxObservableCollection<CardPOCO>;
            set => ItemsSource = value;
        }

        public List<AssociationInfoNavigation> MenuItems
        {
            get => _menuItems;
            set => SetProperty(ref _menuItems, value);
        }

        public CardPOCO SelectedAssociation
        {
            get => _selectedAssociation;
            // The setter always rebuilds MenuItems from the factory, even when the same card is
            // assigned again, so the menu matches the card's kind.
            set
            {
                SetProperty(ref _selectedAssociation, value);
                MenuItems = AssociationMenuFactory.GetAssociationInfoNavigationItems(value);
            }
        }

        public bool NewVersionAvailable
        {
            get => _newVersionAvailable;
            set => SetProperty(ref _newVersionAvailable, value);
        }

        public ICommand AddUserApartment { get; }
        public ICommand MenuItemSelectedCommand { get; }
        public ICommand AssociationPositionChangedCommand { get; }
        public IMvxAsyncCommand RemoveAssociationCommand { get; }
        public IMvxAsyncCommand QuitFromDemoCommand { get; }
        public ICommand OpenNewVersionCommand { get; }
        public ICommand HideNewVersionCommand { get; }

        /// <summary>
        /// Opens building information for the selected card: it does nothing without building ids,
        /// goes straight to the single building for single-address cards and otherwise lets the
        /// user pick a building.
        /// </summary>
        private async Task OpenAssociationInformation()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (SelectedAssociation.BuildingIds == null || SelectedAssociation.BuildingIds.Count == 0) return;

                if (SelectedAssociation.SingleAddress)
                {
                    await NavigateToBuildingInfo(SelectedAssociation.BuildingIds.FirstOrDefault());
                    return;
                }

                // Builds selector entries labelled with building names and sorted by name; for
                // example ids "x" and "y" named "B" and "A" sort as A then B.
                var buildings = SelectedAssociation.BuildingIds.Select(buildingId => new SelectorItem
                {
                    Text = _userAddressService.GetBuildingName(buildingId),
                    Parameter = buildingId
                }).OrderBy(x => x.Text).ToList();

                // Ids are assigned after sorting, so they follow display order: in that example
                // "A" gets Id 0 and "B" gets Id 1.
                for (var id = 0; id < buildings.Count; id++)
                {
                    buildings[id].Id = id;
                }

                UserInteractionService.Selector(buildings, selector =>
                {
                    MakeChoose(selector, _buildingInfoKey);
                }, GetText("Association.BuildingInfo.SelectBuilding"), GetText("CancelString")
                );
            });
        }

        /// <summary>
        /// Routes a menu tap for the selected card to its screen; empty demo cards ignore taps
        /// entirely.
        /// </summary>
        private async Task MenuItemSelected(AssociationInfoNavigation item)
        {
            if (SelectedAssociation.IsEmptyDemoCard)
            {
                return;
            }

            var associationParameter = new ViewModelParameter(new AssociationParameter
            {
                IsActiveAssociation = SelectedAssociation.IsActiveAssociation,
                Association = SelectedAssociation.Association
            });

            // Runs before the switch, so when the association holds exactly one INVITED apartment
            // every menu entry opens the invitation screen instead of the chosen one.
            if (await CheckSingleInvitedApartmentAndNavigateToApplication()) return;

            switch (item.AssociationInfoNavigationType)
            {
                case AssociationInfoType.Documents:
                    await NavigationService.Navigate<DocumentCategoriesAssociationsViewModel, ViewModelParameter>(associationParameter);
                    break;
                case AssociationInfoType.GoverningBody:
                    await NavigationService.Navigate<GoverningBodyAssociationsViewModel, ViewModelParameter>(associationParameter);
                    break;
                case AssociationInfoType.Neighborhood:
                    await NavigationService.Navigate<AssociationNeighboursViewModel, ViewModelParameter>(associationParameter);
                    break;
                case AssociationInfoType.Finances:
                    // Finances and utilities load server data first to pick their target screen,
                    // so they don't use the shared parameter built above.
                    await TryNavigateToFinances();
                    break;
                case AssociationInfoType.InfoDesk:
                    await NavigationService.Navigate<InfoDeskViewModel, ViewModelParameter>(associationParameter);
                    break;
                case AssociationInfoType.CustomerService:
                    await NavigationService.Navigate<CustomerServiceViewModel, ViewModelParameter>(associationParameter);
                    break;
                case AssociationInfoType.Meetings:
                    await NavigationService.Navigate<MeetingsViewModel, ViewModelParameter>(associationParameter);
                    break;
                case AssociationInfoType.UtilitiesOnline:
                    await TryNavigateToUtilities();
                    break;
                // These three entries need a concrete apartment, chosen by
                // TryNavigateWithApartmentToInformation.
                case AssociationInfoType.Tenants:
                case AssociationInfoType.Tariff:
                case AssociationInfoType.Counters:
                    await TryNavigateWithApartmentToInformation(item.AssociationInfoNavigationType);
                    break;
            }
        }

        /// <summary>
        /// Chooses the finances screen from the association state and the report. An inactive
        /// association opens the finance screen without a request. For an active one it loads the
        /// report for a default period. The "finances_empty" error opens the screen flagged empty,
        /// and other errors show an alert.
        /// </summary>
        private async Task TryNavigateToFinances()
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var financesParameter = new FinancesViewModelParameter
                {
                    IsActiveAssociation = SelectedAssociation.IsActiveAssociation,
                    Association = SelectedAssociation.Association
                };
                if (!SelectedAssociation.IsActiveAssociation)
                {
                    await NavigationService.Navigate<FinanceAssociationViewModel, ViewModelParameter>(new ViewModelParameter(financesParameter));
                    return;
                }

                // A freshly constructed period object supplies the default start and end dates;
                // the second argument asks for no specific building.
                var filter = new FinancialReportPeriodPOCO();
                var result = await _financesApiService.GetFinancialReport(SelectedAssociation.Association.Id, null, 
                    filter.StartDate, filter.EndDate);
                if (!result.OperationSucceeded)
                {
                    if (result.ErrorKey == "finances_empty")
                    {
                        financesParameter.FinancesEmpty = true;
                        await NavigationService.Navigate<FinanceAssociationViewModel, ViewModelParameter>(new ViewModelParameter(financesParameter));
                        return;
                    }

                    await AsyncAlertFromResources(result.ErrorKey);
                    return;
                }

                var report = result.Result;
                financesParameter.Report = report;
                // With no buildings listed, the screen opens with the report but no BuildingId.
                if (report.AvailableBuildings == null || report.AvailableBuildings.Count == 0)
                {
                    await NavigationService.Navigate<FinanceAssociationViewModel, ViewModelParameter>(new ViewModelParameter(financesParameter));
                    return;
                }

                // Exactly one building is preselected, for example AvailableBuildings [b1] gives
                // BuildingId b1. Two or more buildings go to the building selection screen with
                // the whole report.
                if (report.AvailableBuildings.Count == 1)
                {
                    financesParameter.BuildingId = report.AvailableBuildings.First().Id;
                    await NavigationService.Navigate<FinanceAssociationViewModel, ViewModelParameter>(new ViewModelParameter(financesParameter));
                    return;
                }

                await NavigationService.Navigate<FinancesSelectBuildingViewModel, ViewModelParameter>(new ViewModelParameter(financesParameter));
            });
        }

        /// <summary>
        /// Chooses the utilities screen from the bills result. "my_bills_finances_disabled" and an
        /// empty apartment list both open an inactive view keyed to the association's first
        /// apartment. One billed apartment opens an active view for it, and several open the
        /// apartment list.
        /// </summary>
        private async Task TryNavigateToUtilities()
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _paymentApiService.GetBills(SelectedAssociation.Association.Id);
                if (!result.OperationSucceeded)
                {
                    if (result.ErrorKey == "my_bills_finances_disabled")
                    {
                        await NavigationService.Navigate<UtilitiesViewModel, ViewModelParameter>(new ViewModelParameter(new UtilitiesViewModelParameter
                        {
                            IsActiveApartment = false,
                            ApartmentId = SelectedAssociation.Association.Apartments?.FirstOrDefault()?.ApartmentId
                        }));
                        return;
                    }

                    await AsyncAlertFromResources(result.ErrorKey);
                    return;
                }

                var apartments = result.Result.Apartments;
                if (apartments == null || apartments.Count == 0)
                {
                    await NavigationService.Navigate<UtilitiesViewModel, ViewModelParameter>(new ViewModelParameter(new UtilitiesViewModelParameter
                    {
                        IsActiveApartment = false,
                        ApartmentId = SelectedAssociation.Association.Apartments?.FirstOrDefault()?.ApartmentId
                    }));
                    return;
                }

                // With a single billed apartment, the receipt name from the same result is passed
                // through so that screen needs no second request.
                if (apartments.Count == 1)
                {
                    await NavigationService.Navigate<UtilitiesViewModel, ViewModelParameter>(new ViewModelParameter(new UtilitiesViewModelParameter
                    {
                        IsActiveApartment = true,
                        AssociationId = SelectedAssociation.Association.Id,
                        BillApartment = apartments.FirstOrDefault(),
                        ReceiptName = result.Result.ReceiptName
                    }));
                    return;
                }

                await NavigationService.Navigate<UtilitiesApartmentsViewModel, ViewModelParameter>(new ViewModelParameter(new UtilitiesApartmentsViewModelParameter
                {
                    AssociationId = SelectedAssociation.Association.Id,
                    Bill = result.Result
                }));
            });
        }

        /// <summary>
        /// Resolves a selector choice back to the apartment object by ApartmentId and silently
        /// returns if it has vanished, for example after a refresh replaced the cards.
        /// </summary>
        private async Task NavigateToApartmentInfo(AssociationInfoType navigationType, string apartmentId)
        {
            var selectedApartment = SelectedAssociation.Association.Apartments.FirstOrDefault(x => x.ApartmentId == apartmentId);
            if (selectedApartment == null)
            {
                return;
            }

            await NavigateToApartmentInformation(navigationType, selectedApartment);
        }

        /// <summary>
        /// Returns true only when the association has exactly one apartment and its status is
        /// INVITED, after opening the invitation action for it; a false result lets the caller
        /// carry on normally.
        /// </summary>
        private async Task<bool> CheckSingleInvitedApartmentAndNavigateToApplication()
        {
            // A null card, association or apartment list makes the comparison null != 1, so it
            // returns false here.
            if (SelectedAssociation?.Association?.Apartments?.Count != 1)
            {
                return false;
            }

            var apartment = SelectedAssociation?.Association?.Apartments?.FirstOrDefault();
            if (apartment == null || apartment.Status != ApartmentStatus.INVITED)
            {
                return false;
            }

            await FetchAndNavigateToApplicationAction(apartment.UserApartmentId);
            return true;
        }

        /// <summary>
        /// Builds the apartment parameter from the apartment's status and opens the tariff, tenants
        /// or counters screen. A null apartment, as for a requested-address card, gives an inactive
        /// parameter without ids. APPROVED gives an active one and NOT_PROVIDED an inactive one
        /// with ids. Any other status opens the invitation flow instead.
        /// </summary>
        private async Task NavigateToApartmentInformation(AssociationInfoType navigationType, Apartment apartment = null)
        {
            ApartmentParameter apartmentParameter;
            if (apartment == null)
            {
                apartmentParameter = new ApartmentParameter
                {
                    IsActiveApartment = false
                };
            }
            else if (apartment.Status == ApartmentStatus.APPROVED)
            {
                apartmentParameter = new ApartmentParameter
                {
                    IsActiveApartment = true,
                    ApartmentId = apartment.ApartmentId,
                    AssociationId = SelectedAssociation.Association.Id,
                    BuildingId = apartment.BuildingId,
                    AssociationsType = SelectedAssociation.Association.Type
                };
            }
            else if (apartment.Status == ApartmentStatus.NOT_PROVIDED)
            {
                // Tenants is refused for apartments in the NOT_PROVIDED status with an alert,
                // while tariff and counters still open in inactive mode.
                if (navigationType == AssociationInfoType.Tenants)
                {
                    await AsyncAlertFromResources("Association.Tenants.WaitingForAprovalAlert");
                    return;
                }

                apartmentParameter = new ApartmentParameter
                {
                    IsActiveApartment = false,
                    ApartmentId = apartment.ApartmentId,
                    AssociationId = SelectedAssociation.Association.Id,
                    BuildingId = apartment.BuildingId,
                    AssociationsType = SelectedAssociation.Association.Type
                };
            }
            else
            {
                await FetchAndNavigateToApplicationAction(apartment.UserApartmentId);
                return;
            }

            // Only the three apartment-based types are handled; any other type falls through
            // without navigating.
            switch (navigationType)
            {
                case AssociationInfoType.Tariff:
                    await NavigationService.Navigate<TariffViewModel, ViewModelParameter>(new ViewModelParameter(apartmentParameter));
                    break;
                case AssociationInfoType.Tenants:
                    await NavigationService.Navigate<TenantsListViewModel, ViewModelParameter>(new ViewModelParameter(apartmentParameter));
                    break;
                case AssociationInfoType.Counters:
                    await NavigationService.Navigate<CountersViewModel, ViewModelParameter>(new ViewModelParameter(apartmentParameter));
                    break;
            }
        }

        /// <summary>
        /// Picks the apartment for tariff, tenants or counters. Requested-address cards go on with
        /// no apartment, an empty list does nothing, and one apartment goes straight through.
        /// Several apartments open a selector whose choice returns through MakeChoose.
        /// </summary>
        private async Task TryNavigateWithApartmentToInformation(AssociationInfoType navigationType)
        {
            if (SelectedAssociation.IsRequestedAddressCard)
            {
                await NavigateToApartmentInformation(navigationType);
                return;
            }

            var userApartments = SelectedAssociation.Association.Apartments;
            if (userApartments == null || !userApartments.Any()) return;

            if (userApartments.Count == 1)
            {
                var apartment = userApartments.First();
                await NavigateToApartmentInformation(navigationType, apartment);
                return;
            }

            // Selector entries carry ApartmentId as their parameter, which NavigateToApartmentInfo
            // later matches against the same apartment list.
            var apartments = userApartments.Select(x => new SelectorItem
            {
                Text = GetApartmentName(x, navigationType),
                Parameter = x?.ApartmentId
            }).OrderBy(x => x.Text, StringNumberComparer.Instance).ToList();

            for (var id = 0; id < apartments.Count; id++)
            {
                apartments[id].Id = id;
            }

            UserInteractionService.Selector(apartments, selector =>
            {
                // Passing the navigation type as the item lets MakeChoose recognise this selector
                // by the type pattern.
                MakeChoose(selector, navigationType);
            }, GetText("ChooseApartmentString"), GetText("CancelString"));
        }

        /// <summary>
        /// Uses the short name on single-address cards and the full name otherwise. For tenants
        /// with pending requests it appends the count, so "Apt 5" with RequestsCount 2 shows as
        /// "Apt 5 (2)".
        /// </summary>
        private string GetApartmentName(Apartment apartment, AssociationInfoType navigationType)
        {
            var name = SelectedAssociation.SingleAddress ? apartment.ShortName : apartment.FullName;

            if (navigationType == AssociationInfoType.Tenants && apartment.RequestsCount > 0)
            {
                return string.Format("{0} ({1})", name, apartment.RequestsCount);
            }

            return name;
        }

        /// <summary>
        /// Loads the approval details for a user apartment and opens the invitation action screen
        /// with them; on failure it shows the error alert and does not navigate.
        /// </summary>
        private async Task FetchAndNavigateToApplicationAction(string userApartmentId)
        {
            var result = await _notificationsApiService.GetUserApartmentsApprovalDetails(userApartmentId);
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.ErrorKey);
                return;
            }

            await NavigationService.Navigate<NotificationActionViewModel, ViewModelParameter>(new ViewModelParameter(new NotificationActionParameter
            {
                UserApartmentId = userApartmentId,
                Action = ActionEnum.InviteToApartment,
                UserApartmentAprovalDetails = result.Result
            }));
        }

        /// <summary>
        /// Handles the remove message by card kind. An empty demo card is hidden only when hiding
        /// is allowed, and a requested-address card deletes the request. A demo association leaves
        /// the demo, and anything else removes the association through its confirming command.
        /// </summary>
        private async Task RemoveFromAssociation()
        {
            if (SelectedAssociation == null) return;

            if (SelectedAssociation.IsEmptyDemoCard)
            {
                if (SelectedAssociation.CanHideDemo)
                {
                    await HideDemo();
                }
                return;
            }

            if (SelectedAssociation.IsRequestedAddressCard)
            {
                await RemoveRequestedAddress(SelectedAssociation.Address.Id, SelectedAssociation.Address.Address);
                return;
            }

            if (SelectedAssociation.IsDemoAssociation)
            {
                // Runs through the command so that its confirm function and busy handling apply to
                // this path too.
                QuitFromDemoCommand?.Execute();
            }
            else
            {
                RemoveAssociationCommand?.Execute();
            }
        }

        private async Task RemoveAssociation()
        {
            // Removes every apartment the user has in the selected association in one call.
            var result = await _userApartmentsService.DeleteAllApartmentsFromAssociation(SelectedAssociation.Association.Id);
            if (!result.OperationSucceeded)
            {
                // On failure the alert text is looked up from result.Result, not from an ErrorKey.
                await AsyncAlertFromResources(result.Result);
            }
        }

        private async Task<bool> RemoveAssociationConfirm()
        {
            // The association name fills the placeholder of the localised confirmation text.
            return await UserInteractionService.ConfirmAsync(string.Format(GetText("Association.RemoveAssociationConfirm"), SelectedAssociation.AssociationName));
        }

        /// <summary>
        /// Dispatches a selector choice by the item tag that came with it: an AssociationInfoType
        /// opens apartment information, the remove key runs the selector's command or removes the
        /// apartment, and the building key opens building information.
        /// </summary>
        protected override async void MakeChoose(SelectorItem selector, object item = null)
        {
            if (item is AssociationInfoType type)
            {
                // Selector parameters here are ApartmentId strings set by
                // TryNavigateWithApartmentToInformation.
                await NavigateToApartmentInfo(type, (string) selector.Parameter);
                return;
            }

            if (_removeSelectorKey.Equals(item))
            {
                if (selector.Command != null)
                {
                    // A selector entry with its own command has that command run with no argument
                    // instead of the apartment removal below.
                    selector.Command.Execute(null);
                }
                else
                {
                    await RemoveApartment((string)selector.Parameter, selector.Text);
                }
            }

            if (_buildingInfoKey.Equals(item))
            {
                await NavigateToBuildingInfo((string) selector.Parameter);
                return;
            }
        }

        private async Task NavigateToBuildingInfo(string buildingId)
        {
            await NavigationService.Navigate<InformationAssociationViewModel, ViewModelParameter>(new ViewModelParameter(buildingId));
        }

        /// <summary>
        /// Fills the cards from data the address service already holds and reports completion at
        /// once, without waiting for the main-thread work that InitApartments queues.
        /// </summary>
        public override Task Initialize()
        {
            InitApartments();

            return Task.FromResult(true);
        }

        private void RefreshApartments(object sender, EventArgs e)
        {
            InitApartments();
        }

        /// <summary>
        /// Re-syncs addresses from the server while the Blocker is held, so overlapping reloads run
        /// one after another; the cards themselves are rebuilt when the hub raises
        /// OnRefreshApartments.
        /// </summary>
        protected override async Task ReloadData()
        {
            // ConfigureAwait(false) means the code after this await may run off the UI thread.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;
            await ServerCommandWrapperService.ServerCommandWrapperParallelWithoutNotify(async () =>
            {
                await _userAddressService.SyncUserAddresses(true).ConfigureAwait(false);
            });
            Blocker.Release();
            IsLoading = false;
        }

        private async Task AddApartment()
        {
            await NavigationService.Navigate<GoogleAutocompleteViewModel, ViewModelParameter>(new ViewModelParameter(new SearchAddressViewModelParameter
            {
                AddPropertyNavigationType = AddPropertyNavigationType.MyProperty
            }));
        }

        /// <summary>
        /// Rebuilds the card list on the main thread, since Cards is bound to the view. The order
        /// matters: AddDemoCard must run before SetSelectedAssociation so the list is not empty
        /// when it is indexed.
        /// </summary>
        private void InitApartments()
        {
            ServerCommandWrapperService.ServerCommandWrapperParallel(() =>
            {
                _mvxMainThreadAsyncDispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    var cards = _userAddressService.UserAddresses?.Cards;
                    if (cards != null)
                    {
                        // Each service card is wrapped in a new CardPOCO and the whole collection
                        // is replaced, which resets the list rather than updating it in place.
                        Cards = new MvxObservableCollection<CardPOCO>(cards.Select(x => new CardPOCO(x)));
                    }
                    else
                    {
                        Cards?.Clear();
                    }

                    AddDemoCard();
                    SetSelectedAssociation();
                }, true);
            });
        }

        /// <summary>
        /// Ensures the list shows a demo entry. An empty or missing list becomes a single demo card
        /// built with false. Otherwise a demo card built with true is appended, unless the profile
        /// turns demo off or a demo or empty-demo card is already present.
        /// </summary>
        private void AddDemoCard()
        {
            if (Cards == null || Cards.Count == 0)
            {
                var cards = new MvxObservableCollection<CardPOCO>();
                cards.Add(new CardPOCO().SetDemoAssociation(false));
                Cards = cards;
            }
            else
            {
                // Only an explicit false hides the demo; a missing profile or a null ShowDemo
                // still appends it.
                if (_profileService.Profile?.ShowDemo == false) return;

                if (!Cards.Any(x => x.IsDemoAssociation || x.IsEmptyDemoCard))
                    Cards.Add(new CardPOCO().SetDemoAssociation(true));
            }
        }

        /// <summary>
        /// Clamps the remembered position to the new list before indexing, so with 5 cards and
        /// position 7 it selects index 4; AddDemoCard has already made sure at least one card
        /// exists.
        /// </summary>
        private void SetSelectedAssociation()
        {
            ItemsCount = Cards.Count;
            if (SelectedAssociationPosition >= ItemsCount)
            {
                SelectedAssociationPosition = ItemsCount - 1;
            }

            SelectedAssociation = Cards[SelectedAssociationPosition];
        }

        /// <summary>
        /// Joins the demo as a housing cooperative association; the analytics event is recorded
        /// only after the join succeeds.
        /// </summary>
        private async Task ActivateDemo()
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _demoService.JoinDemo(AssociationsType.HOUSING_COOP);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
                AnalyticsService.AddEvent(AnalyticsEvent.AddDemo);
            });
        }

        private async Task QuitFromDemo()
        {
            // Leaves the demo of the selected association's type, and shows an alert keyed by
            // result.Result on failure.
            var result = await _demoService.LeaveDemo(SelectedAssociation.Association.Type);
            if (!result.OperationSucceeded)
            {
                await AsyncAlertFromResources(result.Result);
            }
        }

        private async Task<bool> QuitFromDemoConfirm()
        {
            return await UserInteractionService.ConfirmAsync(GetText("Association.LeaveDemoConfirm"));
        }

        /// <summary>
        /// Asks for confirmation itself before hiding the demo, because RemoveFromAssociation calls
        /// it directly and not through a command.
        /// </summary>
        private async Task HideDemo()
        {
            var accepted = await UserInteractionService.ConfirmAsync(GetText("Association.HideDemoConfirm"));
            if (!accepted) return;

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _demoService.HideDemo();
                if (result.OperationSucceeded) return;
                await AsyncAlertFromResources(result.Result);
            });
        }

        /// <summary>
        /// Deletes a pending address request after the user confirms a message that names the
        /// address; nothing is sent if they decline.
        /// </summary>
        private async Task RemoveRequestedAddress(string id, string address)
        {
            var accepted = await UserInteractionService.ConfirmAsync(string.Format(GetText("Association.RemoveRequestedAddress"), address));
            if (!accepted) return;

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _userAddressService.DeleteRequestedAddress(id);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                }
            });
        }

        /// <summary>
        /// Removes one user apartment after the user confirms a message naming it; it is reached
        /// from MakeChoose through the remove key.
        /// </summary>
        private async Task RemoveApartment(string userApartmentId, string apartmentName)
        {
            var accepted = await UserInteractionService.ConfirmAsync(string.Format(GetText("Association.RemoveApartment"), apartmentName));
            if (!accepted) return;

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _userApartmentsService.RemoveApartment(userApartmentId);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                }
            });
        }

        /// <summary>
        /// Follows the view's swipe position and ignores out-of-range values; with 3 cards,
        /// positions 0 to 2 are accepted and 3 or -1 are dropped.
        /// </summary>
        private void AssociationPositionChanged(int itemPosition)
        {
            if (itemPosition < 0 || itemPosition > Cards.Count - 1) return;
            SelectedAssociationPosition = itemPosition;
            SelectedAssociation = Cards[itemPosition];
        }

        /// <summary>
        /// Clears the banner at once and tells the versions service to skip this version, so a
        /// later HasNewVersion read in ProfileChanged can keep it hidden.
        /// </summary>
        private void HideNewVersion()
        {
            NewVersionAvailable = false;
            _versionsService.SkipCurrentVersion();
        }

        private async Task OpenNewVersion()
        {
            // Reads CurrentVersion from the profile without a null check, so this expects the
            // profile to be loaded.
            await NavigationService.Navigate<VersionViewModel, ViewModelParameter>(new ViewModelParameter(new VersionViewModelParameter
            {
                Version = _profileService.Profile.CurrentVersion
            }));
        }

        /// <summary>
        /// Detaches the two hub handlers attached in the constructor before the base cleanup runs,
        /// so a destroyed tab no longer reacts to refresh or profile events.
        /// </summary>
        public override void OnDestroy()
        {
            NotificationHubService.OnRefreshApartments -= RefreshApartments;
            NotificationHubService.OnProfileChanged -= ProfileChanged;
            base.OnDestroy();
        }
    }
}
