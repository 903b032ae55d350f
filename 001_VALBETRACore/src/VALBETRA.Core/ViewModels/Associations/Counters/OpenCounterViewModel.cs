/*
 * Drives the screen for one utility counter, which has a monthly indications page where per-zone
 * readings are entered and sent, and a yearly consumption history page. Prepare reads the
 * navigation parameter, picks the resource settings for the counter type and fills display state
 * through InitCounter; Initialize then loads both pages from the API service. Period commands move
 * the shared IndicationPeriod or ConsumptionPeriod object and reload that page only. Hub updates
 * and accepted admin requests re-run InitCounter and reload both pages, so Prepare must have run
 * before any command or load touches _counter.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Interfaces.Counters;
using VALBETRA.Core.Units.Associations.Models.Counters;
using VALBETRA.Core.Units.Associations.Models.POCO.Counters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Counters;
using VALBETRA.Core.ViewModels.Abstract;
using Extend;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.Associations.Counters
{
    public class OpenCounterViewModel : BaseFilePickerViewModel
    {
        /// <summary>
        /// Operation service used for writes (delete, set indications, accept admin request); reads
        /// go through _countersApiService.
        /// </summary>
        readonly ICountersOperationService _countersOperationService;
        readonly ICountersApiService _countersApiService;
        /// <summary>
        /// Stores per counter Id whether the admin request panel is expanded, so the choice
        /// survives reopening the screen.
        /// </summary>
        readonly ICounterAdminRequestService _counterAdminRequestService;

        /// <summary>
        /// Counter currently shown; its Id keys every API call and the hub update filter. It is
        /// replaced whenever InitCounter runs again.
        /// </summary>
        Counter _counter;
        /// <summary>
        /// Settings for this counter's resource type, chosen from _allSettings in Prepare and read
        /// by InitCounter, SetIndications and the counter extension helpers.
        /// </summary>
        ResourceSettings _settings;
        /// <summary>
        /// Full settings map by resource type, kept so the edit screen receives settings for every
        /// type and not just this one.
        /// </summary>
        Dictionary<UtilityType, ResourceSettings> _allSettings;

        /// <summary>
        /// When true, InitCounter forces the consumption page because readings cannot be entered.
        /// </summary>
        bool _indicationsDisabled = false;

        /// <summary>
        /// Month whose readings are shown; created in the constructor and positioned by
        /// InitCounter.
        /// </summary>
        public IndicationPeriodPOCO IndicationPeriod { get; set; }

        /// <summary>
        /// Consumption navigation state; only the year of its Period is sent when loading.
        /// </summary>
        public ConsumptionPeriodPOCO ConsumptionPeriod { get; set; }

        public UtilityType ResourceType { get; set; }

        public string CounterName { get; set; }

        public bool IndicationsDisabled
        {
            get => _indicationsDisabled;
            set => SetProperty(ref _indicationsDisabled, value);
        }

        /// <summary>
        /// Chosen by InitCounter from counter and settings; decides what CounterActionCommand does.
        /// </summary>
        ItemActionType _actionType;

        public ItemActionType ActionType
        {
            get => _actionType;
            set => SetProperty(ref _actionType, value);
        }

        string _counterNumber;

        public string CounterNumber
        {
            get => _counterNumber;
            set => SetProperty(ref _counterNumber, value);
        }

        string _counterComment;

        public string CounterComment
        {
            get => _counterComment;
            set => SetProperty(ref _counterComment, value);
        }

        /// <summary>
        /// Starts on indications but Prepare or InitCounter can switch it to consumption before the
        /// view shows.
        /// </summary>
        CounterSelectedPage _counterSelectedPage = CounterSelectedPage.Indications;

        public CounterSelectedPage CounterSelectedPage
        {
            get => _counterSelectedPage;
            set => SetProperty(ref _counterSelectedPage, value);
        }

        string _administrationInfo;

        public string AdministrationInfo
        {
            get => _administrationInfo;
            set => SetProperty(ref _administrationInfo, value);
        }

        List<IndicationPOCO> _indications;

        public List<IndicationPOCO> Indications
        {
            get => _indications;
            set => SetProperty(ref _indications, value);
        }

        List<ConsumptionPOCO> _consumption;

        public List<ConsumptionPOCO> Consumption
        {
            get => _consumption;
            set => SetProperty(ref _consumption, value);
        }

        /// <summary>
        /// Recomputed by SetSaveButton whenever the page or the indication list changes.
        /// </summary>
        bool _canSaveIndications = false;

        public bool CanSaveIndications
        {
            get => _canSaveIndications;
            set => SetProperty(ref _canSaveIndications, value);
        }

        ConsumptionViewType _selectedConsumptionViewType = ConsumptionViewType.List;

        public ConsumptionViewType SelectedConsumptionViewType
        {
            get => _selectedConsumptionViewType;
            set => SetProperty(ref _selectedConsumptionViewType, value);
        }

        /// <summary>
        /// Loading, None or NoInternetConnection, set only by LoadIndicationPeriodData.
        /// </summary>
        EmptyViewState _indicationsEmptyViewState;

        public EmptyViewState IndicationsEmptyViewState
        {
            get => _indicationsEmptyViewState;
            set => SetProperty(ref _indicationsEmptyViewState, value);
        }

        EmptyViewState _consumptionEmptyViewState;

        public EmptyViewState ConsumptionEmptyViewState
        {
            get => _consumptionEmptyViewState;
            set => SetProperty(ref _consumptionEmptyViewState, value);
        }

        bool _adminRequestExpanded;

        public bool AdminRequestExpanded
        {
            get => _adminRequestExpanded;
            set => SetProperty(ref _adminRequestExpanded, value);
        }

        /// <summary>
        /// Derived from the counter in InitCounter; refreshed after an admin request is accepted.
        /// </summary>
        AdminRequestState _adminRequestState;

        public AdminRequestState AdminRequestState
        {
            get => _adminRequestState;
            set => SetProperty(ref _adminRequestState, value);
        }

        bool _showCounterRestrictionView = false;

        public bool ShowCounterRestrictionView
        {
            get => _showCounterRestrictionView;
            set => SetProperty(ref _showCounterRestrictionView, value);
        }

        bool _counterRestrictionExpanded = false;

        public bool CounterRestrictionExpanded
        {
            get => _counterRestrictionExpanded;
            set => SetProperty(ref _counterRestrictionExpanded, value);
        }

        string _counterRestrictionInfo;

        public string CounterRestrictionInfo
        {
            get => _counterRestrictionInfo;
            set => SetProperty(ref _counterRestrictionInfo, value);
        }

        /// <summary>
        /// Single entry point for the counter action button; the edit and delete commands below
        /// stay private and are reached through it or through selector items.
        /// </summary>
        public ICommand CounterActionCommand { get; }
        ICommand EditCounterCommand { get; }
        ICommand DeleteCounterCommand { get; }

        public ICommand PageChangedCommand { get; }

        public ICommand MoveNextIndicationPeriodCommand { get; }
        public ICommand MovePrevIndicationPeriodCommand { get; }
        public ICommand IndicationDateChangedCommand { get; }
        public ICommand ReloadIndicationsCommand { get; }
        public ICommand SendIndicationsCommand { get; }

        public ICommand MoveNextConsumptionPeriodCommand { get; }
        public ICommand MovePrevConsumptionPeriodCommand { get; }
        public ICommand ConsumptionDateChangedCommand { get; }
        public ICommand ConsumptionViewTypeChangedCommand { get; }
        public ICommand ReloadConsumptionCommand { get; }

        public ICommand ExpandAdminRequestCommand { get; }
        public ICommand ConfirmAdminRequestCommand { get; }

        public ICommand ExpandCounterRestrictionCommand { get; }

        public override string Title => GetText("Counter.CounterString");

        public OpenCounterViewModel(ICountersOperationService countersOperationService,
                                    ICountersApiService countersApiService,
                                    ICounterAdminRequestService counterAdminRequestService)
        {
            _countersOperationService = countersOperationService;
            _countersApiService = countersApiService;
            _counterAdminRequestService = counterAdminRequestService;

            // Navigation and reload actions use parallel commands, while edit, delete, send and
            // confirm use busy commands.
            PageChangedCommand = ServerCommandWrapperService.GetParallelCommand<CounterSelectedPage>(PageChanged);

            MoveNextIndicationPeriodCommand = ServerCommandWrapperService.GetParallelCommand(MoveNextIndicationPeriod);
            MovePrevIndicationPeriodCommand = ServerCommandWrapperService.GetParallelCommand(MovePrevIndicationPeriod);
            IndicationDateChangedCommand = ServerCommandWrapperService.GetParallelCommand<DateTime>(IndicationDateChanged);
            ReloadIndicationsCommand = ServerCommandWrapperService.GetParallelCommand(LoadIndicationPeriodData);
            // Wires the pre-check and success handlers around SendIndications; the null fills a
            // slot this command does not use.
            SendIndicationsCommand = ServerCommandWrapperService.GetWithBusyCommand(SendIndications, TaskSendIndicationsPreCheck, null, TaskSendIndicationsSuccess);

            MoveNextConsumptionPeriodCommand = ServerCommandWrapperService.GetParallelCommand(MoveNextConsumptionPeriod);
            MovePrevConsumptionPeriodCommand = ServerCommandWrapperService.GetParallelCommand(MovePrevConsumptionPeriod);
            ConsumptionDateChangedCommand = ServerCommandWrapperService.GetParallelCommand<DateTime>(ConsumptionDateChanged);
            ConsumptionViewTypeChangedCommand = ServerCommandWrapperService.GetParallelCommand<ConsumptionViewType>(ConsumptionViewTypeChanged);
            ReloadConsumptionCommand = ServerCommandWrapperService.GetParallelCommand(LoadConsumptionPeriodData);

            CounterActionCommand = ServerCommandWrapperService.GetParallelCommand(CounterAction);
            EditCounterCommand = ServerCommandWrapperService.GetWithBusyCommand(EditCounter);
            // DeleteCounterConfirm is passed alongside DeleteCounter so the user is asked before
            // the delete request.
            DeleteCounterCommand = ServerCommandWrapperService.GetWithBusyCommand(DeleteCounter, DeleteCounterConfirm);

            ExpandAdminRequestCommand = ServerCommandWrapperService.GetParallelCommand<bool>(ExpandAdminRequest);
            ConfirmAdminRequestCommand = ServerCommandWrapperService.GetWithBusyCommand(ConfirmAdminRequest);

            ExpandCounterRestrictionCommand = ServerCommandWrapperService.GetParallelCommand<bool>(ExpandCounterRestriction);

            // Both period objects must exist before Prepare, because InitCounter writes into them
            // instead of creating new ones.
            IndicationPeriod = new IndicationPeriodPOCO();
            ConsumptionPeriod = new ConsumptionPeriodPOCO();

            // Subscribes to counter updates pushed from the hub; the handler is removed in
            // OnDestroy.
            NotificationHubService.OnCounterUpdated += CounterUpdated;
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var viewParameter = parameter.Deserialize<OpenCounterViewModelParameter>();

            // Opening from indication history starts on the consumption page.
            if (viewParameter.ShowIndicationHistory)
            {
                CounterSelectedPage = CounterSelectedPage.Consumption;
            }

            _allSettings = viewParameter.Settings;

            // If no settings exist for the counter type, InitCounter is skipped and _counter stays
            // null.
            if (!_allSettings.TryGetValue(viewParameter.Counter.Type, out var settings))
                return;

            _settings = settings;
            InitCounter(viewParameter.Counter);
        }

        public override async Task Initialize()
        {
            // Loads run one after another, indications first, each setting its own empty view
            // state.
            await LoadIndicationPeriodData();
            await LoadConsumptionPeriodData();
        }

        void InitCounter(Counter counter)
        {
            _counter = counter;
            ResourceType = counter.Type;
            CounterComment = counter.Comment;
            CounterNumber = counter.GetCounterNumber();

            // Restores the admin request panel state saved by ExpandAdminRequest for this counter
            // Id.
            AdminRequestExpanded = _counterAdminRequestService.GetCounterAdminRequestExpanded(counter.Id);
            AdminRequestState = counter.GetAdminRequestState();

            ShowCounterRestrictionView = counter.ShowCounterRestrictionView();
            CounterRestrictionInfo = counter.GetCounterRestrictionInfo(_settings);

            CounterName = _settings.GetCounterName(ResourceType);
            ActionType = counter.GetCounterActionType(_settings);
            IndicationsDisabled = counter.GetIndicationsForbidden(_settings);

            // Overrides any page chosen in Prepare: with readings forbidden only consumption is
            // shown.
            if (IndicationsDisabled)
            {
                CounterSelectedPage = CounterSelectedPage.Consumption;
            }

            // Both pages start from the counter's initial indication period; consumption then
            // loads that date's year.
            IndicationPeriod.SetPeriod(counter.InitialIndicationPeriod);

            ConsumptionPeriod.StartDate = counter.InitialIndicationPeriod;
            ConsumptionPeriod.Period = counter.Indication.Period;
        }

        void SetAdministrationInfo(IndicationInfo counterIndication)
        {
            // A charged reading takes priority over the author type, so the author text is never
            // shown for charged readings.
            if (counterIndication.Charged)
            {
                AdministrationInfo = GetText("Counters.IndicationChargedInfo");
                return;
            }

            switch (counterIndication.AuthorType)
            {
                case CounterIndicationAuthorType.SYSTEM:
                    AdministrationInfo = GetText("Counters.IndicationSystemInfo");
                    break;
                case CounterIndicationAuthorType.MANAGER:
                    AdministrationInfo = GetText("Counters.IndicationAdministratorInfo");
                    break;
                case CounterIndicationAuthorType.API:
                    AdministrationInfo = GetText("Counters.IndicationApiInfo");
                    break;
                case CounterIndicationAuthorType.USER:
                    // Fills the user author's name into the resource text; with no Author the name
                    // argument is null.
                    AdministrationInfo = string.Format(GetText("Counters.IndicationUserInfo"), counterIndication.Author?.Name);
                    break;
                // No indication and unknown author types clear the text.
                case CounterIndicationAuthorType.NO_INDICATION:
                default:
                    AdministrationInfo = null;
                    break;
            }
        }

        void SetIndications(IndicationInfo counterIndication)
        {
            // Editing is allowed unless the reading is charged, or it was set by a manager while
            // settings give the admin priority; e.g. Charged false, SetByManager true with
            // ADMIN_PRIORITY gives false, but the same reading under another SetIndicationType
            // gives true.
            var canSetIndications = !counterIndication.Charged && !(counterIndication.SetByManager && _settings.SetIndicationType == SetIndicationType.ADMIN_PRIORITY);
            // One editable item per zone, ordered by zone key, each carrying the same edit flag
            // and the photo requirement from settings.
            Indications = counterIndication.Indications.OrderBy(x => x.Key).Select(x => new IndicationPOCO(x.Key, x.Value, counterIndication, _counter.Unit, IndicationType.AddIndication, _settings.CounterPrecision, canSetIndications, _counter.GetPhotoRequired(_settings))).ToList();

            // Save state depends on the new list, so it is recomputed before the author text is
            // set.
            SetSaveButton();
            SetAdministrationInfo(counterIndication);
        }

        void PageChanged(CounterSelectedPage counterSelectedPage)
        {
            CounterSelectedPage = counterSelectedPage;
            SetSaveButton();
        }

        void SetSaveButton()
        {
            // Only the indications page can enable saving; it reads the first item's flag, which
            // SetIndications gives to every item, and an empty or null list gives false.
            CanSaveIndications = CounterSelectedPage switch
            {
                CounterSelectedPage.Indications => Indications?.FirstOrDefault()?.CanSetIndication ?? false,
                _ => false,
            };
        }

        async Task MoveNextIndicationPeriod()
        {
            // At the navigation boundary the call does nothing and no reload happens.
            if (!IndicationPeriod.CanMoveNext)
                return;

            IndicationPeriod.MoveNextMonth();
            await LoadIndicationPeriodData();
        }

        async Task MovePrevIndicationPeriod()
        {
            if (!IndicationPeriod.CanMovePrev)
                return;

            IndicationPeriod.MovePrevMonth();
            await LoadIndicationPeriodData();
        }

        async Task IndicationDateChanged(DateTime date)
        {
            // Picking a date in the month already shown is ignored; e.g. viewing March 2023 and
            // picking 15 March 2023 causes no reload, while 15 March 2022 does.
            if (IndicationPeriod.Period.Month == date.Month && IndicationPeriod.Period.Year == date.Year)
                return;

            IndicationPeriod.DateChanged(date);
            await LoadIndicationPeriodData();
        }

        async Task LoadIndicationPeriodData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Shown while the request runs so the view can present a loading state instead of
                // stale data.
                IndicationsEmptyViewState = EmptyViewState.Loading;

                var operationResult = await _countersApiService.GetCounterIndications(_counter.Id, IndicationPeriod.Period);
                if (!operationResult.OperationSucceeded)
                {
                    // Any failed result is shown as a connection problem, whatever the cause.
                    IndicationsEmptyViewState = EmptyViewState.NoInternetConnection;
                    return;
                }

                IndicationsEmptyViewState = EmptyViewState.None;

                SetIndications(operationResult.Result.Indication);
            });

            // If the delegate stopped before setting a final state, the state is still Loading;
            // turning it into NoInternetConnection keeps the view from staying in the loading
            // state.
            if (IndicationsEmptyViewState == EmptyViewState.Loading)
            {
                IndicationsEmptyViewState = EmptyViewState.NoInternetConnection;
            }
        }

        /// <summary>
        /// Same request as LoadIndicationPeriodData but without touching the empty view state, so a
        /// refresh after sending does not flash a loading view; on failure the current list stays.
        /// </summary>
        async Task UpdateCurrentPeriodData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                var operationResult = await _countersApiService.GetCounterIndications(_counter.Id, IndicationPeriod.Period);
                if (!operationResult.OperationSucceeded)
                {
                    return;
                }

                SetIndications(operationResult.Result.Indication);
            });
        }

        async Task MoveNextConsumptionPeriod()
        {
            if (!ConsumptionPeriod.CanMoveNext)
                return;

            // Consumption moves by whole years, unlike indications which move by month.
            ConsumptionPeriod.MoveNextYear();
            await LoadConsumptionPeriodData();
        }

        async Task MovePrevConsumptionPeriod()
        {
            if (!ConsumptionPeriod.CanMovePrev)
                return;

            ConsumptionPeriod.MovePrevYear();
            await LoadConsumptionPeriodData();
        }

        async Task ConsumptionDateChanged(DateTime date)
        {
            // Only the year matters here, so any date in the shown year is ignored.
            if (ConsumptionPeriod.Period.Year == date.Year)
                return;

            ConsumptionPeriod.DateChanged(date);
            await LoadConsumptionPeriodData();
        }

        async Task LoadConsumptionPeriodData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                ConsumptionEmptyViewState = EmptyViewState.Loading;
                var operationResult = await _countersApiService.GetCounterConsumption(_counter.Id, ConsumptionPeriod.Period.Year);
                if (!operationResult.OperationSucceeded)
                {
                    ConsumptionEmptyViewState = EmptyViewState.NoInternetConnection;
                    return;
                }

                ConsumptionEmptyViewState = EmptyViewState.None;

                var counter = operationResult.Result;
                // Newest period first, each item formatted with the unit returned in this
                // response.
                Consumption = counter.Consumption.OrderByDescending(x => x.Period).Select(x => new ConsumptionPOCO(x, counter.Unit)).ToList();
            });

            if (ConsumptionEmptyViewState == EmptyViewState.Loading)
            {
                ConsumptionEmptyViewState = EmptyViewState.NoInternetConnection;
            }
        }

        void ConsumptionViewTypeChanged(ConsumptionViewType consumptionViewType)
        {
            SelectedConsumptionViewType = consumptionViewType;
        }

        void CounterAction()
        {
            switch (ActionType)
            {
                // None leaves the action button without effect; Edit and Delete run their command
                // directly.
                case ItemActionType.None:
                    return;
                case ItemActionType.Edit:
                    EditCounterCommand.Execute(null);
                    break;
                case ItemActionType.Delete:
                    DeleteCounterCommand.Execute(null);
                    break;
                case ItemActionType.More:
                    // More offers both actions in a selector; each item carries the command to run
                    // and the choice is handed to MakeChoose.
                    var items = new List<SelectorItem>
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

                    UserInteractionService.Selector(items,
                                                    selector => MakeChoose(selector),
                                                    GetText("SelectActionString"),
                                                    GetText("CancelString"),
                                                    null);
                    break;
            }
        }

        async Task EditCounter()
        {
            // Fetches the counter again with its initial indications instead of reusing _counter,
            // and on failure shows the error key and stays on this screen.
            var counterResult = await _countersApiService.GetCounterWithInitialIndications(_counter.Id);
            if (!counterResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(counterResult.ErrorKey);
                return;
            }

            // The edit screen gets the whole settings map, the fresh counter and Edit as operation
            // type.
            var viewParameters = new ViewModelParameter(new AddEditCounterParameter
            {
                OperationType = OperationType.Edit,
                Settings = _allSettings,
                Counter = counterResult.Result
            });
            await NavigationService.Navigate<AddCounterViewModel, ViewModelParameter>(viewParameters);
        }

        async Task DeleteCounter()
        {
            var operationResult = await _countersOperationService.DeleteCounter(_counter.Id);
            if (!operationResult.OperationSucceeded)
            {
                // The failure text comes from Result here, not from ErrorKey as in the other
                // failure paths.
                await AsyncAlertFromResources(operationResult.Result);
                return;
            }

            // On success this screen closes because the counter no longer exists.
            await NavigationService.Close(this);
        }

        async Task<bool> DeleteCounterConfirm()
        {
            // Asks with an empty message body; the final true is passed through to ConfirmAsync.
            return await UserInteractionService.ConfirmAsync(GetText("Counter.DeleteString"), "", GetText("YesString"), GetText("CancelString"), true);
        }

        async Task<bool> TaskSendIndicationsPreCheck()
        {
            // If any item requires a photo, every item must have an image URL and none may be in
            // error, else sending stops.
            if (Indications.Any(x => x.IndicationPhoto.IsPhotoRequired))
            {
                if (Indications.Any(x => x.IndicationPhoto.ImageUrl.IsNullOrEmpty()) || Indications.Any(x => x.IndicationPhoto.IsError))
                {
                    await AsyncAlertFromResources("Counters.AddIndication.PhotoRequired");
                    return false;
                }
            }

            // Sending waits for uploads to finish; the user is told to retry later.
            if (Indications.Any(x => x.IndicationPhoto.IsUploading))
            {
                await AsyncAlertFromResources("PhotoUploadingInProgressTryLater");
                return false;
            }

            // A photo error on a reading without required photos lets the user choose; this
            // returns at once, so the value check below is not reached on this path.
            if (Indications.Any(x => x.IndicationPhoto.IsError))
            {
                return await UserInteractionService.ConfirmAsync(GetText("Counters.AddIndication.PhotoError"), "", GetText("YesString"), GetText("NoString"), true);
            }

            // Each zone's typed value must parse through ToIndicationValue; one failure blocks
            // sending.
            if (Indications.Select(x => new { x.ZoneNumber, IndicationValue = x.ToIndicationValue() }).Any(x => !x.IndicationValue.OperationSucceeded))
            {
                await AsyncAlertFromResources("Counter.CounterCurrentIndicationInvalid");
                return false;
            }

            return true;
        }

        async Task TaskSendIndicationsSuccess()
        {
            await AsyncAlertFromResources("Counters.AddIndication.Successfully");
        }

        async Task<bool> SendIndications()
        {
            // Values are parsed again here; the pre-check has already rejected failed parses
            // unless it returned early from the photo error prompt.
            var newIndications = Indications.Select(x => new { x.ZoneNumber, IndicationValue = x.ToIndicationValue() }).ToList();
            // Builds a map from zone number to parsed value for the current month; ToDictionary
            // throws if two items share a ZoneNumber.
            var newIndication = new IndicationInfo
            {
                Period = IndicationPeriod.Period,
                Indications = newIndications.Select(x => new { x.ZoneNumber, IndicationValue = x.IndicationValue.Result }).ToDictionary(x => x.ZoneNumber, x => x.IndicationValue)
            };

            var setIndicationResult = await _countersOperationService.SetCounterIndications(_counter.Id, newIndication);
            if (!setIndicationResult.OperationSucceeded)
            {
                // A rejected send shows the server result and returns false, so the success
                // handler wired in the constructor is passed a failed result.
                await AsyncAlertFromResources(setIndicationResult.Result);
                return false;
            }

            // Reloads the month so the list shows the stored values and new edit rights, such as a
            // reading now being charged.
            await UpdateCurrentPeriodData();
            return true;
        }

        /// <summary>
        /// Event handler, so async void; exceptions here are not awaited by the hub.
        /// </summary>
        async void CounterUpdated(object sender, Counter counter)
        {
            // Ignores updates for other counters; the null-conditional covers a screen whose
            // Prepare returned before a counter was set.
            if (counter.Id != _counter?.Id)
                return;

            // Re-derives all display state from the pushed counter before reloading both pages.
            InitCounter(counter);
            await LoadIndicationPeriodData();
            await LoadConsumptionPeriodData();
        }

        void ExpandAdminRequest(bool expand)
        {
            AdminRequestExpanded = expand;
            // Persists the choice per counter so InitCounter restores it next time.
            _counterAdminRequestService.SetCounterAdminRequestExpanded(_counter.Id, expand);
        }

        void ExpandCounterRestriction(bool expand)
        {
            CounterRestrictionExpanded = expand;
        }

        async Task ConfirmAdminRequest()
        {
            // Accepting the request returns the updated counter, which replaces the current one.
            var operationResult = await _countersOperationService.AcceptAdminRequest(_counter.Id);
            if (!operationResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(operationResult.ErrorKey);
                return;
            }

            InitCounter(operationResult.Result);
            await LoadIndicationPeriodData();
            await LoadConsumptionPeriodData();

            // Runs after InitCounter, so the Id comes from the returned counter; the stored
            // expanded state for this counter is dropped once the request is accepted.
            _counterAdminRequestService.RemoveCounterAdminRequestCollapsed(_counter.Id);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribing keeps the hub from calling into a destroyed screen and from holding a
            // reference to it.
            NotificationHubService.OnCounterUpdated -= CounterUpdated;
        }
    }
}
