/*
 * Shows the list of utility counters for one apartment and routes the user's actions on them:
 * opening, viewing indication history, adding, editing, deleting and confirming admin requests.
 * Prepare stores the apartment id and empty-view info, and FillItemsSourceTask then loads the
 * counters and the per-utility settings from the API. The settings are kept in _settings and
 * passed to each item and to every navigation parameter. Row-level actions arrive as messenger
 * messages, and server-side changes arrive as notification hub events. Both change the items in
 * place or reload the list. The hub handlers added in the constructor are removed in OnDestroy.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Counters;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Counters;
using MvvmCross.Commands;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;
using VALBETRA.Core.Units.Associations.Models.Messages.Counters;
using VALBETRA.Core.Units.Network.Enums;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Core.ViewModels.Associations.Counters
{
    public class CountersViewModel : BaseListViewModel
    {
        #region Variables

        private readonly ICountersApiService _countersApiService;
        private readonly IAssociationEmptyInfoService _associationEmptyInfoService;
        private readonly ICounterAdminRequestService _counterAdminRequestService;

        /// <summary>
        /// Stays null when the apartment passed to Prepare is not the active one, and a null or
        /// empty value makes the list load show the empty state without calling the API.
        /// </summary>
        private string _apartmentId;
        /// <summary>
        /// Per-utility settings from the last successful load, shared by every CounterPOCO and
        /// every screen opened from here; null until that load succeeds.
        /// </summary>
        private Dictionary<UtilityType, ResourceSettings> _settings;
        
        private bool _canAddCounter;

        #endregion

        #region Implementation of BaseViewModel

        public override string Title => GetText("Counters.ListTitle");

        #endregion

        #region ctor

        public CountersViewModel(ICountersApiService countersApiService,
                                 IAssociationEmptyInfoService associationEmptyInfoService,
                                 ICounterAdminRequestService counterAdminRequestService)
        {
            _countersApiService = countersApiService;
            _associationEmptyInfoService = associationEmptyInfoService;
            _counterAdminRequestService = counterAdminRequestService;

            // Add and history navigation use parallel commands, while edit and delete use busy
            // commands; the delete wrapper also receives DeleteCounterConfirm.
            AddCounterCommand = ServerCommandWrapperService.GetParallelCommand(AddCounter);
            EditCounterCommand = ServerCommandWrapperService.GetWithBusyCommand<CounterPOCO>(EditCounter);
            DeleteCounterCommand = ServerCommandWrapperService.GetWithBusyCommand<CounterPOCO>(DeleteCounter, DeleteCounterConfirm);
            ShowIndicationsHistoryCommand = ServerCommandWrapperService.GetParallelCommand<CounterPOCO>(ShowIndicationsHistory);
            
            // Server-pushed changes for counters; these handlers are detached again in OnDestroy.
            NotificationHubService.OnCounterUpdated += CounterUpdated;
            NotificationHubService.OnCounterDeleted += CounterDeleted;
            NotificationHubService.OnCounterAdminRequestExpandedChanged += CounterAdminRequestExpandedChanged;
            NotificationHubService.OnCounterAdminRequestConfirmed += CounterAdminRequestConfirmed;

            // Row views send these messages with the counter they belong to, and each handler
            // forwards it to the matching private method.
            Subscriptions.Add(Messenger.Subscribe<OpenCounterMessage>(async msg =>
            {
                await OpenCounter(msg.Counter);
            }));

            Subscriptions.Add(Messenger.Subscribe<ShowIndicationsHistoryMessage>(async msg =>
            {
                await ShowIndicationsHistory(msg.Counter);
            }));
            
            Subscriptions.Add(Messenger.Subscribe<CounterActionMessage>(async msg =>
            {
                await ActionsWithCounter(msg.Counter);
            }));

            Subscriptions.Add(Messenger.Subscribe<ExpandAdminRequestMessage>(async msg =>
            {
                ExpandAdminRequest(msg.Counter, msg.Expand);
            }));

            Subscriptions.Add(Messenger.Subscribe<ConfirmAdminRequestMessage>(async msg =>
            {
                await ConfirmAdminRequest(msg.Counter);
            }));
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Never assigned here; raising PropertyChanged for this name signals the view to redraw
        /// rows after an item's admin-request state changes.
        /// </summary>
        public bool UpdateTable { get; set; }
        /// <summary>
        /// Typed view of ItemsSource; it is null until the first successful load with a non-null
        /// counter list.
        /// </summary>
        public MvxObservableCollection<CounterPOCO> ManagedItemsSource => (MvxObservableCollection<CounterPOCO>)ItemsSource;

        public bool CanAddCounter
        {
            get => _canAddCounter;
            set => SetProperty(ref _canAddCounter, value);
        }

        #endregion

        #region Commands

        public ICommand AddCounterCommand { get; }
        public IMvxAsyncCommand<CounterPOCO> EditCounterCommand { get; }
        public IMvxAsyncCommand<CounterPOCO> DeleteCounterCommand { get; }
        public IMvxAsyncCommand<CounterPOCO> ShowIndicationsHistoryCommand { get; }

        #endregion

        #region Implementation of IMvxViewModel

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var apartmentParameter = parameter.Deserialize<ApartmentParameter>();

            var apartmentId = apartmentParameter.ApartmentId;
            // For an inactive apartment the id is still used for the empty-view info below, but no
            // counters are loaded for it.
            if (apartmentParameter.IsActiveApartment)
                _apartmentId = apartmentId;

            EmptyData = new EmptyData(InternetEmptyViewType.Counters,
                                      _associationEmptyInfoService.GetEmptyInfoByApartment(apartmentId, AssociationInfoType.Counters));
        }

        #endregion

        #region Implementation of BaseListViewModel

        protected override async Task FillItemsSourceTask()
        {
            // Blocker is taken before and released after the load, around the IsLoading flag.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // No active apartment: show an empty list without calling the API.
                if (string.IsNullOrEmpty(_apartmentId))
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                var countersResponse = await _countersApiService.GetCounters(_apartmentId);
                if (!countersResponse.OperationSucceeded)
                {
                    // A failed refresh keeps any counters already shown; the error state appears
                    // only when there is nothing to show. For example, an ErrorKey equal to
                    // AppSettings.ServiceUnavailableError gives ServiceUnavailable, and any other
                    // key gives NoInternetConnection.
                    if (ManagedItemsSource == null || ManagedItemsSource.Count == 0)
                    {
                        if (countersResponse.ErrorKey == AppSettings.ServiceUnavailableError)
                            EmptyData.State = EmptyViewState.ServiceUnavailable;
                        else
                            EmptyData.State = EmptyViewState.NoInternetConnection;
                    }

                    return;
                }

                // The old collection is cleared and then replaced by a new one, so views bound to
                // ItemsSource see both the clear and the swap.
                ItemsSource?.Clear();

                _settings = countersResponse.Result.Settings;

                EmptyData.State = (countersResponse.Result?.Counters?.Count ?? 0) > 0 ? EmptyViewState.None : EmptyViewState.EmptyList;
                var counters = countersResponse.Result?.Counters;
                if (counters != null)
                    ItemsSource = new MvxObservableCollection<CounterPOCO>(counters.Select(x => new CounterPOCO(x, 
                                                                                                                _settings, 
                                                                                                                _counterAdminRequestService.GetCounterAdminRequestExpanded(x.Id))));

                // True when at least one utility's settings has ResourceEnabled false. For
                // example, Water enabled and Gas disabled gives true, and all utilities enabled
                // gives false.
                CanAddCounter = _settings.Any(x => !x.Value.ResourceEnabled);
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override Task ReloadData() => FillItemsSourceTask();

        /// <summary>
        /// Selecting a row opens the counter; anything that is not a CounterPOCO is ignored.
        /// </summary>
        protected override async Task SelectionChanged(object item)
        {
            var counter = item as CounterPOCO;
            if (counter == null)
                return;

            await OpenCounter(counter);
        }

        #endregion
        
        /// <summary>
        /// Any update from the hub reloads the whole list instead of patching one item, which also
        /// refreshes _settings and CanAddCounter.
        /// </summary>
        private async void CounterUpdated(object sender, Counter counter)
        {
            await FillItemsSourceTask();
        }

        /// <summary>
        /// Removes the counter by id when the hub reports a deletion; ids not in the list are
        /// ignored. The empty state is then recomputed, so removing the last item shows the empty
        /// list.
        /// </summary>
        private void CounterDeleted(object sender, string counterId)
        {
            var counterForDelete = ManagedItemsSource?.FirstOrDefault(x => x.Id == counterId);
            if (counterForDelete == null)
                return;
            
            ManagedItemsSource?.Remove(counterForDelete);
            EmptyData.State = ItemsSource?.Count == 0 ? EmptyViewState.EmptyList : EmptyViewState.None;
        }
        
        /// <summary>
        /// Fetches the counter again with its initial indications, because the list item alone is
        /// not passed to the edit screen. On failure the error is shown and no navigation happens.
        /// </summary>
        private async Task EditCounter(CounterPOCO counter)
        {
            var counterResponse = await _countersApiService.GetCounterWithInitialIndications(counter.Id);
            if (!counterResponse.OperationSucceeded)
            {
                await AsyncAlertFromResources(counterResponse.ErrorKey);
                return;
            }

            await NavigationService.Navigate<AddCounterViewModel, ViewModelParameter>(
                new ViewModelParameter(new AddEditCounterParameter
                {
                    OperationType = OperationType.Edit,
                    Settings = _settings,
                    Counter = counterResponse.Result
                }));
        }

        private async Task AddCounter()
        {
            // Blocks navigation when the last load set CanAddCounter to false, and shows a
            // permission alert instead.
            if (!CanAddCounter)
            {
                await AsyncAlertFromResources(GetText("Counters.AddCounterPermissionError"));
                return;
            }

            // Creation needs the apartment id, while editing needs the fetched counter; both get
            // the shared settings.
            await NavigationService.Navigate<AddCounterViewModel, ViewModelParameter>(
                new ViewModelParameter(new AddEditCounterParameter
                {
                    OperationType = OperationType.Create,
                    ApartmentId = _apartmentId,
                    Settings = _settings
                }));
        }

        private async Task ActionsWithCounter(CounterPOCO counter)
        {
            // The row's ActionType selects the action: Edit and Delete run the same commands as
            // the direct buttons, and More lets the user pick one of them.
            switch (counter.ActionType)
            {
                case ItemActionType.None:
                    return;
                case ItemActionType.Edit:
                    await EditCounterCommand.ExecuteAsync(counter);
                    break;
                case ItemActionType.Delete:
                    await DeleteCounterCommand.ExecuteAsync(counter);
                    break;
                case ItemActionType.More:
                    // Ids 0 and 1 identify the edit and delete entries in the selector that
                    // MakeChoose receives together with the counter.
                    var menuItems = new List<SelectorItem>
                    {
                        new SelectorItem
                        {
                            Text = GetText("Counter.EditString"),
                            Id = 0,
                            Command = EditCounterCommand
                        },
                        new SelectorItem
                        { 
                            Text = GetText("Counter.DeleteString"),
                            Id = 1,
                            Command = DeleteCounterCommand
                        }
                    };

                    UserInteractionService.Selector(menuItems, (selector) =>
                    {
                        MakeChoose(selector, counter);
                    },
                    GetText("SelectActionString"),
                    GetText("CancelString"));

                    break;
            }
        }

        /// <summary>
        /// Opens the same screen as OpenCounter, but with ShowIndicationHistory set.
        /// </summary>
        private async Task ShowIndicationsHistory(CounterPOCO counter)
        {
            await NavigationService.Navigate<OpenCounterViewModel, ViewModelParameter>(
                new ViewModelParameter(new OpenCounterViewModelParameter
                {
                    Counter = counter.Counter,
                    ShowIndicationHistory = true,
                    Settings = _settings
                }));
        }

        private async Task OpenCounter(CounterPOCO counter)
        {
            await NavigationService.Navigate<OpenCounterViewModel, ViewModelParameter>(
                new ViewModelParameter(new OpenCounterViewModelParameter
                {
                    Counter = counter.Counter,
                    Settings = _settings
                }));
        }

        /// <summary>
        /// The item is removed locally only after the server confirms the deletion; on failure an
        /// alert is shown and the list stays unchanged.
        /// </summary>
        private async Task DeleteCounter(CounterPOCO counter)
        {
            var deleteCounterResponse = await _countersApiService.DeleteCounter(counter.Id);
            if (!deleteCounterResponse.OperationSucceeded)
            {
                await AsyncAlertFromResources(deleteCounterResponse.ErrorKey);
                return;
            }

            ItemsSource.Remove(counter);
            EmptyData.State = ItemsSource.Count == 0 ? EmptyViewState.EmptyList : EmptyViewState.None;
        }

        /// <summary>
        /// Asks the user to confirm deletion with the yes and cancel texts.
        /// </summary>
        private async Task<bool> DeleteCounterConfirm() => await UserInteractionService.ConfirmAsync(GetText("Counter.DeleteString"), "", GetText("YesString"), GetText("CancelString"), true);

        /// <summary>
        /// Updates the item, persists the flag in the request service so a later reload restores
        /// it, and then tells the view to redraw.
        /// </summary>
        private void ExpandAdminRequest(CounterPOCO counter, bool expand)
        {
            counter.AdminRequestExpanded = expand;
            _counterAdminRequestService.SetCounterAdminRequestExpanded(counter.Id, expand);
            RaisePropertyChanged(nameof(UpdateTable));
        }

        /// <summary>
        /// Accepts the admin request on the server, then applies the returned counter to the item
        /// and drops its stored collapse flag. If the server call fails, the item is left as it
        /// was.
        /// </summary>
        private async Task ConfirmAdminRequest(CounterPOCO counter)
        {
            var response = await _countersApiService.AcceptAdminRequest(counter.Id);
            if (!response.OperationSucceeded)
            {
                await AsyncAlertFromResources(response.ErrorKey);
                return;
            }
            
            counter.UpdateCounterStateAfterAdminRequest(response.Result);
            _counterAdminRequestService.RemoveCounterAdminRequestCollapsed(counter.Id);
            await RaisePropertyChanged(nameof(UpdateTable));
        }

        /// <summary>
        /// A hub-driven expand change updates only the visible item and does not write to the
        /// request service.
        /// </summary>
        private void CounterAdminRequestExpandedChanged(object sender, KeyValuePair<string, bool> counterExpandedChanged)
        {
            var counter = ManagedItemsSource?.FirstOrDefault(x => x.Id == counterExpandedChanged.Key);
            if (counter == null)
                return;

            counter.AdminRequestExpanded = counterExpandedChanged.Value;
            RaisePropertyChanged(nameof(UpdateTable));
        }
        
        /// <summary>
        /// Mirrors ConfirmAdminRequest for a confirmation pushed by the hub, matching the item by
        /// the pushed counter's id; counters not in the list are ignored.
        /// </summary>
        private void CounterAdminRequestConfirmed(object sender, Counter counter)
        {
            var c = ManagedItemsSource?.FirstOrDefault(x => x.Id == counter.Id);
            if (c == null)
                return;

            c.UpdateCounterStateAfterAdminRequest(counter);
            _counterAdminRequestService.RemoveCounterAdminRequestCollapsed(counter.Id);
            RaisePropertyChanged(nameof(UpdateTable));
        }

        /// <summary>
        /// Detaches the hub handlers added in the constructor, so a destroyed view model no longer
        /// reacts to hub events.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            
            NotificationHubService.OnCounterUpdated -= CounterUpdated;
            NotificationHubService.OnCounterDeleted -= CounterDeleted;
            NotificationHubService.OnCounterAdminRequestExpandedChanged -= CounterAdminRequestExpandedChanged;
            NotificationHubService.OnCounterAdminRequestConfirmed -= CounterAdminRequestConfirmed;
        }
    }
}
