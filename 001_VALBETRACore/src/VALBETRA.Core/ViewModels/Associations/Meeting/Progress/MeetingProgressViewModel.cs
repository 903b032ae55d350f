/*
 * Lists a meeting's participants page by page. Prepare takes the FullMeeting from the parameter.
 * FillItemsSourceTask loads the first page with the current search text and filter, and LoadMore
 * appends later pages; both hold the shared Blocker so they do not overlap. A new search text
 * reloads after a 400 ms pause, and a filter returned from the filter screen replaces the current
 * one and reloads. Notification hub events replace one changed participant in place or reload the
 * list for this meeting, and OnDestroy removes these handlers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.Meeting.Progress
{
    /// <summary>
    ///     The meeting's participants for its administrator: search, filter, notify and open a participant
    /// </summary>
    public class MeetingProgressViewModel : BaseListViewModel
    {
        private readonly IMeetingApiService _meetingApiService;

        /// <summary>
        /// Starts as an empty filter and is replaced only by a result from the filter screen; its
        /// Query is overwritten with SearchQuery on every first-page load.
        /// </summary>
        private MeetingParticipantsFilterData _filterData = new MeetingParticipantsFilterData();
        /// <summary>
        /// Belongs to the pending search pause; each new search text cancels the one before it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private string _searchQuery;
        private bool _isSearchOpened;
        private bool _isFilterOpened;
        private bool _canNotify;

        public MeetingProgressViewModel(IMeetingApiService meetingApiService)
        {
            _meetingApiService = meetingApiService;

            SearchToggleCommand = ServerCommandWrapperService.GetParallelCommand(SearchToggle);
            OpenFilterCommand = ServerCommandWrapperService.GetParallelCommand(OpenFilter);
            NotifyParticipantsCommand = ServerCommandWrapperService.GetParallelCommand(NotifyParticipants);

            // Subscribed here and removed in OnDestroy, so hub events reach this view model until
            // it is destroyed.
            NotificationHubService.OnParticipantUpdated += ParticipantUpdated;
            NotificationHubService.OnUpdateParticipantsList += UpdateParticipantsList;
        }

        #region Properties

        public override string Title => GetText("Association.Meeting.Progress.Title");

        public FullMeeting Meeting { get; private set; }

        public MvxObservableCollection<MeetingParticipant> ManagedItemsSource => ItemsSource as MvxObservableCollection<MeetingParticipant>;

        public string SearchQuery
        {
            get => _searchQuery;
            set
            {
                SetProperty(ref _searchQuery, value);
                // Search runs on every set, even when the text is unchanged, which includes the
                // clearing done by SearchToggle.
                Search();
            }
        }

        public bool IsSearchOpened
        {
            get => _isSearchOpened;
            set => SetProperty(ref _isSearchOpened, value);
        }

        /// <summary>
        ///     A filter is applied to the list
        /// </summary>
        public bool IsFilterOpened
        {
            get => _isFilterOpened;
            set => SetProperty(ref _isFilterOpened, value);
        }

        /// <summary>
        ///     The server allows notifying the participants of the current list
        /// </summary>
        public bool CanNotify
        {
            get => _canNotify;
            set => SetProperty(ref _canNotify, value);
        }

        public ICommand SearchToggleCommand { get; }
        public ICommand OpenFilterCommand { get; }
        public ICommand NotifyParticipantsCommand { get; }

        #endregion

        #region Lifecycle

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            Meeting = parameter.Deserialize<FullMeeting>();
            EmptyData = new EmptyData(InternetEmptyViewType.Meetings);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            NotificationHubService.OnParticipantUpdated -= ParticipantUpdated;
            NotificationHubService.OnUpdateParticipantsList -= UpdateParticipantsList;
        }

        #endregion

        #region List

        protected override async Task FillItemsSourceTask()
        {
            // The Blocker is taken first. Because of ConfigureAwait(false), the rest of the method
            // may continue off the UI thread.
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // The first page has index 0, so paging is reset before the request is sent.
                CurrentPage = 0;
                // With no meeting, the empty list state is shown and no request is sent.
                if (Meeting == null)
                {
                    EmptyData.State = EmptyViewState.EmptyList;
                    return;
                }

                _filterData.Query = SearchQuery;
                var result = await _meetingApiService.GetMeetingsParticipants(Meeting.Id, _filterData, 0, CurrentLimit);

                if (!result.OperationSucceeded)
                {
                    ItemsSource?.Clear();
                    // The service-unavailable error key gets its own state; any other failure is
                    // shown as no connection, and the list is cleared either way.
                    EmptyData.State = result.ErrorKey == AppSettings.ServiceUnavailableError
                        ? EmptyViewState.ServiceUnavailable
                        : EmptyViewState.NoInternetConnection;
                    return;
                }

                var participants = result.Result.Participants?.Content;
                CanNotify = result.Result.CanNotify;

                if (participants == null || participants.Count == 0)
                {
                    // EmptyList is shown only when there is no search text and no filter;
                    // otherwise EmptySearch tells the user that nothing matched.
                    EmptyData.State = string.IsNullOrEmpty(SearchQuery) && !_filterData.FilterEnabled
                        ? EmptyViewState.EmptyList
                        : EmptyViewState.EmptySearch;
                }
                else
                {
                    EmptyData.State = EmptyViewState.None;
                }

                // After the first page, CurrentPage becomes 1, so LoadMore asks for page 1 next.
                CurrentPage++;
                ItemsSource = new MvxObservableCollection<MeetingParticipant>(participants ?? Enumerable.Empty<MeetingParticipant>());
                // A full page means more may follow: with a limit of 20, a page of 20 keeps paging
                // on and 12 stops it. A null list compares as false.
                CanLoadMore = participants?.Count >= CurrentLimit;
            });

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsMoreLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // These are checked while the Blocker is held, so a reload that ended just before
                // is taken into account.
                if (!CanLoadMore || ManagedItemsSource == null)
                    return;

                var result = await _meetingApiService.GetMeetingsParticipants(Meeting.Id, _filterData, CurrentPage, CurrentLimit);
                // A failed page leaves CanLoadMore as it was, so a later scroll tries the same
                // page again.
                if (!result.OperationSucceeded)
                    return;

                var participants = result.Result.Participants?.Content;
                if (participants == null)
                {
                    CanLoadMore = false;
                    return;
                }

                CurrentPage++;
                ManagedItemsSource.AddRange(participants);
                CanLoadMore = participants.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        protected override Task ReloadData() => FillItemsSourceTask();

        protected override async Task SelectionChanged(object item)
        {
            // Taps on anything other than a participant are ignored.
            if (!(item is MeetingParticipant participant))
                return;

            await NavigationService.Navigate<MeetingProgressApartmentViewModel, ViewModelParameter>(
                new ViewModelParameter(new MeetingProgressApartmentViewModelParameter
                {
                    Meeting = Meeting,
                    Participant = participant
                }));
        }

        #endregion

        #region Search and filter

        /// <summary>
        /// This is a debounce. Each call cancels the previous pause, so only the last text typed
        /// within 400 ms reloads the list; typing "a", "b", "c" quickly cancels the first two and
        /// loads once for the last.
        /// </summary>
        private async void Search()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            try
            {
                await Task.Delay(400, token);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            await FillItemsSourceTask();
        }

        /// <summary>
        /// With no search text, the search box is opened or closed. Otherwise the text is cleared,
        /// which reloads the list through the setter and leaves the box open.
        /// </summary>
        private void SearchToggle()
        {
            if (string.IsNullOrWhiteSpace(SearchQuery))
            {
                IsSearchOpened = !IsSearchOpened;
                return;
            }

            SearchQuery = string.Empty;
        }

        private async Task OpenFilter()
        {
            var result = await NavigationService.Navigate<MeetingProgressFilterViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new MeetingProgressFilterViewModelParameter
                {
                    Meeting = Meeting,
                    FilterData = _filterData
                }));

            // Closing the filter screen without a result leaves both the filter and the list
            // unchanged.
            var filterData = result?.Deserialize<MeetingParticipantsFilterData>();
            if (filterData == null)
                return;

            _filterData = filterData;
            IsFilterOpened = filterData.FilterEnabled;
            await FillItemsSourceTask();
        }

        #endregion

        #region Notify

        private async Task NotifyParticipants()
        {
            // Stops the command when the last load said the server does not allow notifying.
            if (!CanNotify)
                return;

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                // Notifies using the current filter data, whose Query was set at the last
                // first-page load.
                var result = await _meetingApiService.NotifyParticipants(Meeting.Id, _filterData);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.ErrorKey);
                    return;
                }

                UserInteractionService.ShowToast(GetText("Association.Meeting.Progress.Notified"));
            });
        }

        #endregion

        #region Socket updates

        private void ParticipantUpdated(object sender, MeetingParticipant participant)
        {
            var items = ManagedItemsSource;
            // Looks the participant up by Id in a copy of the loaded list; a participant outside
            // the loaded pages, or a missing list, gives -1 and the event is ignored.
            var index = items?.ToList().FindIndex(x => x.Id == participant?.Id) ?? -1;
            if (index < 0)
                return;

            // Setting an item through the indexer makes the collection report a replace, so the
            // row is updated where it is.
            items[index] = participant;
        }

        private void UpdateParticipantsList(object sender, string meetingId)
        {
            // Events for other meetings are ignored.
            if (Meeting?.Id != meetingId)
                return;

            // The reload is started but not awaited.
            ServerCommandWrapperService.ServerCommandWrapperParallel(FillItemsSourceTask);
        }

        #endregion
    }
}
