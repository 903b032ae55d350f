/*
 * Drives an address search screen where typed text is matched against address predictions from a
 * Google search service and against known associations, merged into one selectable list. Each
 * keystroke through SearchQuery starts a 400 ms debounce that cancels the previous one, then runs
 * both lookups in parallel. The two flags shared between them decide which result set clears the
 * list and how the other is merged in. Picking a row either shows a role selector and adds the
 * apartment, opens an apartment or association chooser, or goes to an address request screen. A
 * separate path geocodes the device location instead. The AddPropertyNavigationType from Prepare
 * is passed to every screen it opens.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.SearchAddress.API.Interfaces;
using VALBETRA.Core.Units.SearchAddress.Collections;
using VALBETRA.Core.Units.SearchAddress.Models;
using VALBETRA.Core.Units.SearchAddress.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.Units.SearchAddress.DTO;
using VALBETRA.Core.Units.SearchAddress.ViewModelParameters;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.SearchAddress
{
    public class GoogleAutocompleteViewModel : BaseListViewModel, IAddPropertyViewModel
    {
        private readonly IGoogleSearchApiService _googleSearchApiService;
        private readonly IAssociationSearchApiService _associationSearchApiService;
        private readonly IPermissionsService _permissionsService;
        private readonly ILocationService _locationService;
        private readonly IUserApartmentsService _userApartmentsService;
        
        /// <summary>
        /// Single-slot semaphore used only by LockAction, so list updates from the Google and
        /// association lookups never run at the same time.
        /// </summary>
        private SemaphoreSlim _blocker = new SemaphoreSlim(1, 1);
        
        /// <summary>
        /// Replaced on every keystroke; cancelling the old source stops a pending debounce delay
        /// before it searches.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Set when each lookup has written its rows. Whichever lookup finishes first sees the
        /// other flag still false and clears the list. Search(string) resets both once both lookups
        /// end.
        /// </summary>
        private bool _googleSearchFinished;
        private bool _associationSearchFinished;
        private string _searchQuery;
        private bool _showNotFoundButton;
        public override string Title => GetText("SearchAddress.GoogleAutocomplete.Title");
        public AddPropertyNavigationType AddPropertyNavigationType { get; set; }
        
        /// <summary>
        /// Stays null until a geolocation search succeeds. After that it is also passed to every
        /// Google address search.
        /// </summary>
        private Location Location { get; set; }
        /// <summary>
        /// Regenerated on construction and on every resume, and sent with each Google address
        /// search.
        /// </summary>
        private string SessionToken { get; set; }
        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                SetProperty(ref _searchQuery, value);
                // Every assignment, including the empty string from ClearSearch, starts the
                // debounced search.
                Search();
            }
        }

        public bool ShowNotFoundButton
        {
            get => _showNotFoundButton;
            set => SetProperty(ref _showNotFoundButton, value);
        }

        public SearchAddressCollection<SelectAddressPOCO> ManagedItemsSource
        {
            // Casts the base ItemsSource, so assigning a collection of another type through
            // ItemsSource would make this getter throw.
            get => (SearchAddressCollection<SelectAddressPOCO>)ItemsSource;
            set => ItemsSource = value;
        }

        /// <summary>
        /// Its value is never set here. Only its change notification is raised after each non-empty
        /// search so the view can scroll.
        /// </summary>
        public bool ScrollToTopWithAnimation { get; set; }
        
        /// <summary>
        /// Private commands handed to the role selector built in ChooseRole. Each takes an
        /// apartment id and maps it to one RoleInApartment.
        /// </summary>
        private ICommand ChooseHabitantRoleCommand { get; }
        private ICommand ChooseTenantRoleCommand { get; }
        private ICommand ChooseOwnerRoleCommand { get; }
        public ICommand ClearSearchCommand { get; }
        public ICommand NotFoundAddressCommand { get; }
        public ICommand SearchByGeolocationCommand { get; }
        
        public GoogleAutocompleteViewModel(IGoogleSearchApiService googleSearchApiService,
                                           IAssociationSearchApiService associationSearchApiService,
                                           IPermissionsService permissionsService,
                                           ILocationService locationService,
                                           IUserApartmentsService userApartmentsService)
        {
            _googleSearchApiService = googleSearchApiService;
            _associationSearchApiService = associationSearchApiService;
            _permissionsService = permissionsService;
            _locationService = locationService;
            _userApartmentsService = userApartmentsService;
            
            // A fresh session token is made here for the first searches, before any OnResume.
            EmptyData = new EmptyData(InternetEmptyViewType.GoogleAutocomplete);
            SessionToken = Guid.NewGuid().ToString();
            ManagedItemsSource = new SearchAddressCollection<SelectAddressPOCO>();
            ChooseHabitantRoleCommand = ServerCommandWrapperService.GetParallelCommand<string>(ChooseHabitant);
            ChooseTenantRoleCommand = ServerCommandWrapperService.GetParallelCommand<string>(ChooseTenantRole);
            ChooseOwnerRoleCommand = ServerCommandWrapperService.GetParallelCommand<string>(ChooseOwnerRole);
            ClearSearchCommand = ServerCommandWrapperService.GetParallelCommand(ClearSearch);
            NotFoundAddressCommand = ServerCommandWrapperService.GetParallelCommand(NotFoundAddress);
            SearchByGeolocationCommand = ServerCommandWrapperService.GetParallelCommand(SearchByGeolocation);
        }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // The navigation type read here later picks between going to the main screen and
            // closing this screen in AddApartment.
            var param = parameter.Deserialize<SearchAddressViewModelParameter>();
            
            AddPropertyNavigationType = param.AddPropertyNavigationType;
        }
        
        private async Task SearchByGeolocation()
        {
            // If location permission is missing, the user can only be sent to system settings. No
            // location is read, and the user must tap again after granting it.
            if (!await _permissionsService.CheckPermissionsAccessGrantedAsync<Permissions.LocationWhenInUse>())
            {
                var goToSettings = await UserInteractionService.ConfirmAsync(GetText("SearchAddress.SearchByLocation.LocationPermissionDenied"), "", GetText("YesString"), GetText("NoString"), true);
                if (goToSettings)
                {
                    _permissionsService.OpenSettings();
                }
                
                return;
            }
            
            await InitLocation();
        }

        private async Task InitLocation()
        {
            // Any of the three failure checks below shows the same error alert and stops without
            // navigating.
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(
                async () =>
                {
                    Location = await _locationService.GetCurrentLocation();

                    if (Location == null)
                    {
                        await AsyncAlertFromResources("SearchAddress.SearchByLocation.Error");
                        
                        return;
                    }
                    
                    var result = await _googleSearchApiService.GeocodeAddress(Location);
                        
                    if (!result.OperationSucceeded || result.Result?.Results is null || result.Result.Results.Count == 0)
                    {
                        await AsyncAlertFromResources("SearchAddress.SearchByLocation.Error");

                        return;
                    }

                    // Only the first geocode result is used, both for this check and as the
                    // address passed to FoundAddressViewModel.
                    if (string.IsNullOrEmpty(result.Result.Results.FirstOrDefault().FormattedAddress))
                    {
                        await AsyncAlertFromResources("SearchAddress.SearchByLocation.Error");

                        return;
                    }
                    
                    await NavigationService.Navigate<FoundAddressViewModel, ViewModelParameter>(
                        new ViewModelParameter(new FoundAddressViewModelParameter
                        {
                            AddPropertyNavigationType = AddPropertyNavigationType,
                            GeocodeResult = result.Result.Results.FirstOrDefault(),
                        })
                    );
                }
            );
        }
        
        private void ClearSearch()
        {
            ShowNotFoundButton = false;
            // Goes through the SearchQuery setter, so after the debounce the empty query clears
            // the list.
            SearchQuery = string.Empty;
        }

        public override void OnResume()
        {
            base.OnResume();
            
            SessionToken = Guid.NewGuid().ToString();
        }

        protected override async Task SelectionChanged(object item)
        {
            // Each row holds either an Association or a Prediction. Rows with an association are
            // handled first.
            if (!(item is SelectAddressPOCO selectAddress))
                return;
            
            if (selectAddress.Association is object)
            {
                // An association with no apartment id is a whole building, so the user first picks
                // an apartment. With an id, the role is chosen at once.
                if (string.IsNullOrWhiteSpace(selectAddress.Association.ApartmentId))
                {
                    await NavigationService.Navigate<SelectApartmentViewModel, ViewModelParameter>(
                        new ViewModelParameter(new SelectApartmentViewModelParameter
                        {
                            AddPropertyNavigationType = AddPropertyNavigationType,
                            Association = selectAddress.Association
                        })
                    );

                    return;
                }
                
                ChooseRole(selectAddress.Association.ApartmentId, selectAddress.Association.ApartmentType);
                
                return;
            }

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(
                async () =>
                {
                    var prediction = selectAddress.Prediction;
                    // A plain Google prediction is resolved to associations by an exact search on
                    // its full description text.
                    await StrictSearchAssociationAndNavigate(prediction.Description);
                }
            );
        }
        
        private async Task StrictSearchAssociationAndNavigate(string query)
        {
            var apiResult = await _associationSearchApiService.StrictSearchAssociation(new AssociationSearchData
            {
                Query = query
            });

            // Three outcomes: on failure the ErrorKey is shown as a resource alert. With no
            // associations, the user goes to a request form for the address. Otherwise they choose
            // among the matches. BuildingNumber values from the result are passed on in both
            // navigations.
            if (!apiResult.OperationSucceeded)
                await AsyncAlertFromResources(apiResult.ErrorKey);
            else if (apiResult.Result?.Associations is null || apiResult.Result.Associations.Count == 0)
                await NavigationService.Navigate<AddRequestWithAddressViewModel, ViewModelParameter>(
                    new ViewModelParameter(new AddRequestWithAddressViewModelParameter
                    {
                        AddPropertyNavigationType = AddPropertyNavigationType,
                        Address = query,
                        BuildingNumber = apiResult.Result.BuildingNumber,
                        BuildingNumberPresent = apiResult.Result.BuildingNumberPresent,
                    })
                );
            else
                await NavigationService.Navigate<SelectAssociationViewModel, ViewModelParameter>(
                    new ViewModelParameter(new SelectAssociationViewModelParameter
                    {
                        AddPropertyNavigationType = AddPropertyNavigationType,
                        Associations = apiResult.Result?.Associations,
                        Address = query,
                        BuildingNumber = apiResult.Result.BuildingNumber,
                        BuildingNumberPresent = apiResult.Result.BuildingNumberPresent,
                    })
                );
        }

        protected override async Task ReloadData()
        {
            // Skips the debounce and the minimum-length check and searches again with the current
            // text directly.
            await Search(SearchQuery);
        }

        /// <summary>
        /// async void because it is fired from a property setter. The empty catch also swallows the
        /// cancellation raised when a newer keystroke cancels this debounce.
        /// </summary>
        private async void Search()
        {
            try
            {
                cancellationTokenSource?.Cancel();
                cancellationTokenSource = new CancellationTokenSource();
            
                await Task.Run(async () => {
                        // A newer keystroke within 400 ms cancels this delay, so only the last
                        // text typed in a burst is searched.
                        await Task.Delay(400, cancellationTokenSource.Token);
                    
                        Console.WriteLine("..................................................................");
                        Console.WriteLine("!!!!!!!!!!!!!! Search query: " + SearchQuery + "!!!!!!!!!!!!!!!!!!!");
                        Console.WriteLine("==============================================================");

                        // An empty query still runs so the list gets cleared. Queries of one or
                        // two characters are ignored, e.g. "ab" does nothing and "abc" searches.
                        if (string.IsNullOrEmpty(SearchQuery) || SearchQuery.Length > 2)
                        {
                            await Search(SearchQuery);
                        }
                    }
                , cancellationTokenSource.Token);
                
                
            }
            catch (Exception)
            {
                
            }
        }
        
        private async Task Search(string query)
        {
            // Holds Blocker for the whole search so overlapping searches run one after another and
            // each resets the finish flags for the next.
            await Blocker.WaitAsync().ConfigureAwait(false);

            if (string.IsNullOrEmpty(query))
            {
                ShowNotFoundButton = false;
                await ManagedItemsSource.ClearOnMainThread();
            }
            else
            {
                // Both lookups run together. Their shared flags and LockAction decide the final
                // row order.
                await Task.WhenAll(SearchFromGoogle(query), SearchAssociations(query));
                await RaisePropertyChanged(() => ScrollToTopWithAnimation);
            }

            // Resetting here means the next query starts with both flags false, so its first
            // arriving result clears the old rows.
            _googleSearchFinished = false;
            _associationSearchFinished = false;
            
            Blocker.Release();
        }
        
        private async Task SearchFromGoogle(string query)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                async () =>
                {
                    var result = await _googleSearchApiService.SearchAddress(query, SessionToken, Location);

                    // A failed or empty-payload response leaves the list untouched and does not
                    // set its finish flag.
                    if (!result.OperationSucceeded || result?.Result?.Predictions is null)
                        return;

                    await LockAction(
                        async () =>
                        {
                            // If association rows are already in, Google rows are appended after
                            // them without clearing. Otherwise this lookup is first and clears the
                            // old rows.
                            if (!_associationSearchFinished)
                            {
                                ShowNotFoundButton = false;
                                await ManagedItemsSource.ClearOnMainThread();
                            }

                            // An empty prediction list shows the not-found button, but any
                            // association rows added by the other lookup stay in the list.
                            if (result.Result.Predictions.Count == 0)
                                ShowNotFoundButton = true;
                            else
                            {
                                var selects = result.Result.Predictions.Select(x => new SelectAddressPOCO(x));
                                await ManagedItemsSource.AddRangeOnMainThread(selects);
                            }

                            _googleSearchFinished = true;
                        }
                    );
                });
        }
        
        private async Task SearchAssociations(string query)
        {
            // The loading indicator covers only the association lookup, not the Google one.
            IsLoading = true;
            
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                async () =>
                {
                    var result = await _associationSearchApiService.UnstrictSearchAssociation(new AssociationSearchData
                    {
                        Query = query
                    });
    
                    // With zero associations this returns before setting its flag, so Google rows
                    // arriving later still clear the list as if they came first.
                    if (!result.OperationSucceeded || result?.Result?.Associations is null || result?.Result.Associations.Count == 0)
                        return;
                    
                    await LockAction(
                        async () =>
                        {
                            var associations = result.Result.Associations;
                            
                            // Arriving first, associations replace the old rows. Arriving after
                            // Google, they are merged with ReverseInsertRangeOnMainThread, so the
                            // Google rows stay in the list.
                            if (!_googleSearchFinished)
                            {
                                ShowNotFoundButton = false;
                                await ManagedItemsSource.ClearOnMainThread();
                            
                                var selects = associations.Select(x => new SelectAddressPOCO(x));
                                
                                await ManagedItemsSource.AddRangeOnMainThread(selects);
                            }
                            else
                            {
                                var selects = associations.Select(x => new SelectAddressPOCO(x));
                                
                                await ManagedItemsSource.ReverseInsertRangeOnMainThread(selects);
                            }

                            _associationSearchFinished = true;
                        }
                    );
                }
            );
            
            IsLoading = false;
        }
        
        private void ChooseRole(string apartmentId, ApartmentType apartmentType)
        {
            // The apartment type decides which of the three role commands appear in the selector.
            var actions = apartmentType.GetApartmentTypeActions(ChooseHabitantRoleCommand, ChooseTenantRoleCommand, ChooseOwnerRoleCommand);
            
            // The chosen action and apartment id go to MakeChoose; cancelling the selector adds
            // nothing.
            UserInteractionService.Selector(actions, selector => { MakeChoose(selector, apartmentId); }, GetText("YourStatusString"), GetText("CancelString"));
        }
        
        private Task ChooseHabitant(string apartmentId)
        {
            return AddApartment(apartmentId, RoleInApartment.HABITANT);
        }
        
        private Task ChooseTenantRole(string apartmentId)
        {
            return AddApartment(apartmentId, RoleInApartment.TENANT);
        }
        
        private Task ChooseOwnerRole(string apartmentId)
        {
            return AddApartment(apartmentId, RoleInApartment.OWNER);
        }

        private async Task AddApartment(string apartmentId, RoleInApartment roleInApartment)
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(
                async () =>
                {
                    var result = await _userApartmentsService.AddApartment(apartmentId, roleInApartment);

                    if (!result.OperationSucceeded)
                    {
                        // On failure, the result's payload is used as the resource key for the
                        // alert text.
                        await AsyncAlertFromResources(result.Result);
                    }
                    else if (AddPropertyNavigationType == AddPropertyNavigationType.FromStart)
                    {
                        RegisterForNotifications();
                        AnalyticsService.AddEvent(AnalyticsEvent.AddProperty);
                        await NavigationService.Navigate<MainViewModel>();
                    }
                    else
                    {
                        await NavigationService.Close(this);
                    }
                }
            );
        }
        
        private async Task NotFoundAddress()
        {
            // The typed text is passed on as the address. Its debounce has no effect here.
            await NavigationService.Navigate<AddRequestViewModel, ViewModelParameter>(
                new ViewModelParameter(new AddRequestViewModelParameter
                {
                    AddPropertyNavigationType = AddPropertyNavigationType,
                    Address = SearchQuery
                })
            );
        }

        /// <summary>
        /// Fire-and-forget: AddApartment does not wait for registration, and any exception from it
        /// is not observed there.
        /// </summary>
        private async void RegisterForNotifications()
        {
            await Task.Run(() => Mvx.IoCProvider.Resolve<IPushNotificationService>().RegisterAppForRemoteNotification());
        }
        
        /// <summary>
        /// Runs a list update while holding _blocker. An exception is logged as a warning and
        /// swallowed, so the failing lookup leaves its flag unset and Search(string) still
        /// completes.
        /// </summary>
        private async Task LockAction(Func<Task> action)
        {
            try
            {
                await _blocker.WaitAsync();
                await action();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger<GoogleAutocompleteViewModel>>().Log(LogLevel.Warning, ex, "LockAction");
            }
            finally
            {
                // Released in finally so a throwing update does not block the next lookup.
                _blocker.Release();
            }
        }
    }
}
