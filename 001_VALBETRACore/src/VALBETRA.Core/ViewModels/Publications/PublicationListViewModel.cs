/*
 * Shows a feed that mixes publications and meetings in one sorted RangedCollection and keeps it
 * current while the screen lives. The constructor seeds the list from the publication and meeting
 * storage services, subscribes to notification hub events and messenger messages, and builds the
 * commands the view binds to. InitPublications loads the first page and LoadMore fetches later
 * ones; both are serialized by Blocker and share CurrentPage and CanLoadMore. Hub events patch
 * single items in place (counts, rates, variants, answers) or rebuild the list (sync, reload,
 * meeting updates). OnDestroy removes every hub handler the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.Interfaces;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Core.ViewModels.Publications.CreatePublication;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using MvvmCross;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Publications
{
    /// <summary>
    /// Feed view model for publications. Items are PublicationPOCO wrappers that carry either a
    /// publication or a meeting, which is why lookups test both Id and Meeting.
    /// </summary>
    public class PublicationListViewModel : BaseListViewModel
    {
        public override string Title => GetText("EventsTitle");

        /// <summary>
        /// Supplies FiltersActive for FilterActive and decides in OnNewPublication whether a pushed
        /// publication passes the current filters.
        /// </summary>
        private readonly IPublicationFilterService _publicationFilterService;
        private readonly IProfileService _profileService;
        private readonly IPublicationEditingService _publicationEditingService;
        private readonly IPublicationActionsService _publicationActionsService;
        /// <summary>
        /// Fetches pages of publications; its result reports OperationSucceeded and the page's
        /// items in Result.
        /// </summary>
        private readonly IPublicationLoadService _publicationLoadService;
        /// <summary>
        /// Holds the cached publications used to seed the list in the constructor and to rebuild it
        /// in InitPublications.
        /// </summary>
        private readonly IPublicationStorageService _publicationStorageService;
        private readonly ICommonEmptyInfoService _commonEmptyInfoService;
        /// <summary>
        /// Holds the current meetings, which are merged into the list after every rebuild and
        /// decide whether the feed counts as empty.
        /// </summary>
        private readonly IMeetingStorageService _meetingStorageService;
        private readonly IMeetingSyncService _meetingSyncService;

        public PublicationListViewModel(IPublicationFilterService publicationFilterService,
            IProfileService profileService, IPublicationEditingService publicationEditingService,
            IPublicationActionsService publicationActionsService, IPublicationLoadService publicationLoadService,
            IPublicationStorageService publicationStorageService, ICommonEmptyInfoService commonEmptyInfoService,
            IMeetingStorageService meetingStorageService, IMeetingSyncService meetingSyncService)
        {
            _publicationFilterService = publicationFilterService;
            _profileService = profileService;
            _publicationEditingService = publicationEditingService;
            _publicationActionsService = publicationActionsService;
            _publicationLoadService = publicationLoadService;
            _publicationStorageService = publicationStorageService;
            _commonEmptyInfoService = commonEmptyInfoService;
            _meetingStorageService = meetingStorageService;
            _meetingSyncService = meetingSyncService;

            // Each of these sixteen hub subscriptions is removed again in OnDestroy; a new handler
            // added here needs a matching removal there, or the hub keeps calling into a destroyed
            // view model.
            NotificationHubService.OnUpdatePublicationCommentsCount += UpdatePublicationCommentsCount;
            NotificationHubService.OnPublicationViewsCountChanged += PublicationViewsCountChanged;
            NotificationHubService.OnPublicationRateChanged += OnPublicationRateChanged;
            NotificationHubService.OnPublicationCreated += OnNewPublication;
            NotificationHubService.OnPublicationEdited += OnPublicationEdited;
            NotificationHubService.OnPublicationsDeleted += PublicationDeleted;
            NotificationHubService.OnUpdatePublicationAnswers += UpdatePublicationAnswers;
            NotificationHubService.OnVariantAdded += OnVariantAdded;
            NotificationHubService.OnVariantChanged += OnVariantEdited;
            NotificationHubService.OnVariantDeleted += OnVariantDeleted;
            NotificationHubService.OnProfileChanged += ProfileChanged;
            NotificationHubService.OnReloadPublications += ReloadPublications;
            NotificationHubService.OnPublicationsSynced += PublicationsSynced;
            NotificationHubService.OnLoadingStateChanged += LoadingStateChanged;
            NotificationHubService.OnMeetingSynced += MeetingsUpdated;
            NotificationHubService.OnMeetingDeleted += MeetingDeleted;

            // These four message types come from item views. Each one is routed to the same open
            // or navigate logic that the menu and the other commands use.
            Subscriptions.Add(Messenger.Subscribe<OpenPublicationFromVariantClick>(async (msg) =>
            {
                await SelectionChanged(msg.Publication);
            }));

            Subscriptions.Add(Messenger.Subscribe<OpenPublicationCommentsMessage>(async (msg) =>
            {
                await OpenComments(msg.Publication);
            }));

            Subscriptions.Add(Messenger.Subscribe<OpenPublicationLikedUsersMessage>(async (msg) =>
            {
                await OpenLikedUsers(msg.Publication);
            }));

            Subscriptions.Add(Messenger.Subscribe<OpenPublicationViewedUsersMessage>(async (msg) =>
            {
                await OpenViewedUsers(msg.Publication);
            }));

            AddEventsCommand = ServerCommandWrapperService.GetParallelCommand(AddEvents);
            AnnouncementCommand = ServerCommandWrapperService.GetParallelCommand(AddAnnouncement);
            DiscussionCommand = ServerCommandWrapperService.GetParallelCommand(AddDiscussion);
            VotingCommand = ServerCommandWrapperService.GetParallelCommand(AddVoting);
            PollCommand = ServerCommandWrapperService.GetParallelCommand(AddPoll);
            OpenPublicationMenuCommand =
                ServerCommandWrapperService.GetParallelCommand<PublicationPOCO>(OpenPublicationMenu);
            OpenAuthorProfileCommand =
                ServerCommandWrapperService.GetParallelCommand<PublicationPOCO>(OpenAuthorProfile);
            EditPublicationCommand =
                ServerCommandWrapperService.GetParallelCommand<PublicationPOCO>(EditPublication);
            // Delete is the only command built with GetWithBusyCommand. DeletePublicationConfirm
            // is passed as its confirmation step, so the user confirms before DeletePublication
            // runs.
            DeletePublicationCommand =
                ServerCommandWrapperService.GetWithBusyCommand<PublicationPOCO>(DeletePublication,
                    DeletePublicationConfirm);
            OpenFiltersCommand = ServerCommandWrapperService.GetParallelCommand(OpenFilters);
            ScrolledCommand = ServerCommandWrapperService.GetParallelCommand(OnScrolled);

            // Seeds the list from cached data so the screen shows something before any network
            // load. Publications form the collection first, and meetings are merged into it; if
            // there are no publications, the meetings alone form the collection.
            if (_publicationStorageService.Publications != null)
            {
                ManagedItemsSource =
                    new RangedCollection<PublicationPOCO, IPublicationData>(_publicationStorageService.Publications, PublicationsComparer.Instance);
            }

            if(_meetingStorageService.Meetings != null)
            {
                if (ManagedItemsSource == null)
                    ManagedItemsSource =
                        new RangedCollection<PublicationPOCO, IPublicationData>(_meetingStorageService.Meetings, PublicationsComparer.Instance);
                else
                    ManagedItemsSource.HandleRange(_meetingStorageService.Meetings);
            }

            // The empty-view info is fetched once here. ProfileChanged fills it in later only if
            // it is still null at that point.
            EmptyData = new EmptyData(
                InternetEmptyViewType.Publications,
                _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Publications));
        }

        /// <summary>
        /// Meetings are matched by the nested Meeting.Meeting.Id, not by the item's own Id. A
        /// meeting that is not in the list is ignored.
        /// </summary>
        private void MeetingDeleted(object sender, string meetingId)
        {
            var meeting = ManagedItemsSource?.FirstOrDefault(x => x.Meeting?.Meeting?.Id == meetingId);
            if (meeting == null)
                return;

            ManagedItemsSource.Remove(meeting);
        }

        /// <summary>
        /// Never assigned a new value here. On non-Android platforms RefreshItem raises
        /// PropertyChanged for this name, and the notification itself tells the view to redraw the
        /// list.
        /// </summary>
        public bool RefreshList { get; set; }

        private LoadingState _loadingState;

        /// <summary>
        /// Set only from LoadingStateChanged, and only for events whose ViewType is Publications.
        /// </summary>
        public LoadingState LoadingState
        {
            get => _loadingState;
            set
            {
                SetProperty(ref _loadingState, value);
            }
        }

        private bool _scrollToTop;

        /// <summary>
        /// OnNewPublication sets this to true and then raises the change explicitly. SetProperty
        /// notifies only when the value changes, so from the second new publication on, the
        /// explicit raise is what reaches the view.
        /// </summary>
        public bool ScrollToTop
        {
            get => _scrollToTop;
            set
            {
                SetProperty(ref _scrollToTop, value);
            }
        }

        /// <summary>
        /// Computed from the filter service and not stored, so the view learns of changes only when
        /// OpenFilters raises PropertyChanged for it by hand.
        /// </summary>
        public bool FilterActive => _publicationFilterService.FiltersActive;

        private bool _showCreateView;

        /// <summary>
        /// Controls the panel for picking a publication type to create. It is hidden by scrolling,
        /// by pausing the view, by any of the Add* commands, and by a second tap on
        /// AddEventsCommand.
        /// </summary>
        public bool ShowCreateView
        {
            get => _showCreateView;
            set => SetProperty(ref _showCreateView, value);
        }

        private IEnumerable<PublicationsType> _publicationTypesAllowedToCreate;

        public IEnumerable<PublicationsType> PublicationTypesAllowedToCreate
        {
            get => _publicationTypesAllowedToCreate;
            set => SetProperty(ref _publicationTypesAllowedToCreate, value);
        }

        /// <summary>
        /// A typed view over the base ItemsSource. The getter casts, so ItemsSource must always
        /// hold a RangedCollection of these type arguments, or reading this property throws
        /// InvalidCastException.
        /// </summary>
        public RangedCollection<PublicationPOCO, IPublicationData> ManagedItemsSource
        {
            get => (RangedCollection<PublicationPOCO, IPublicationData>) ItemsSource;
            set => ItemsSource = value;
        }

        #region Commands

        public ICommand AddEventsCommand { get; }
        public ICommand AnnouncementCommand { get; }
        public ICommand DiscussionCommand { get; }
        public ICommand VotingCommand { get; }
        public ICommand PollCommand { get; }
        public ICommand OpenPublicationMenuCommand { get; }
        public ICommand OpenAuthorProfileCommand { get; }
        public ICommand EditPublicationCommand { get; }
        public ICommand DeletePublicationCommand { get; }
        public ICommand OpenFiltersCommand { get; }
        public ICommand ScrolledCommand { get; }

        #endregion

        /// <summary>
        /// Loads the first page and rebuilds the list. Blocker keeps this method and LoadMore from
        /// interleaving, because both read and advance CurrentPage and set CanLoadMore.
        /// </summary>
        private async Task InitPublications()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Resets paging to the first page. After a successful load CurrentPage becomes 1,
                // so the next LoadMore asks for page 1.
                CurrentPage = 0;

                var result = await _publicationLoadService.LoadPublications(CurrentPage, CurrentLimit);
                // On failure, the "no internet" empty view is shown only when nothing is
                // displayed. A list that already holds items is left as it was.
                if (!result.OperationSucceeded)
                {
                    if (ManagedItemsSource == null || ManagedItemsSource.Count == 0)
                        EmptyData.State = EmptyViewState.NoInternetConnection;

                    return;
                }

                // The feed counts as empty only when the page returned nothing and no meetings are
                // stored. Meetings alone keep the empty view hidden.
                if (result.Result.Count == 0 &&
                    (_meetingStorageService.Meetings == null || _meetingStorageService.Meetings.Count == 0))
                    EmptyData.State = EmptyViewState.EmptyList;
                else EmptyData.State = EmptyViewState.None;

                ++CurrentPage;

                // The new collection is built from the storage service's Publications rather than
                // from result.Result. Meetings are then merged in again, because the rebuild drops
                // them.
                ItemsSource = new RangedCollection<PublicationPOCO, IPublicationData>(_publicationStorageService.Publications, PublicationsComparer.Instance);

                if(_meetingStorageService.Meetings != null)
                    await ManagedItemsSource.HandleRange(_meetingStorageService.Meetings);

                // A full page suggests more may exist. With CurrentLimit 20, a result of 20 items
                // keeps CanLoadMore true, while 7 items sets it to false and stops further
                // LoadMore calls.
                CanLoadMore = result.Result.Count >= CurrentLimit;
            });

            Blocker.Release();
        }

        /// <summary>
        /// Appends the next page. It waits on Blocker, so it cannot run while InitPublications is
        /// rebuilding the list and resetting CurrentPage.
        /// </summary>
        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsMoreLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Checked inside the wrapper, after Blocker has been acquired. A reload that
                // finished while this call waited may have changed CanLoadMore.
                if (!CanLoadMore) return;

                var result = await _publicationLoadService.LoadPublications(CurrentPage, CurrentLimit);
                // On failure CurrentPage is not advanced, so the next attempt asks for the same
                // page again.
                if (!result.OperationSucceeded)
                {
                    return;
                }

                ++CurrentPage;

                await ManagedItemsSource.HandleRange(result.Result);

                CanLoadMore = result.Result.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        /// <summary>
        /// Pull-to-refresh path. Meetings are synced first, so InitPublications merges fresh
        /// meetings when it rebuilds the list.
        /// </summary>
        protected override async Task ReloadData()
        {
            IsLoading = true;

            await _meetingSyncService.SyncMeetings();
            await InitPublications();

            // Keeps IsLoading true a little longer after the data arrives before clearing it.
            await Task.Delay(200);

            IsLoading = false;
        }

        private async void ReloadPublications(object sender, EventArgs e)
        {
            await InitPublications();
        }

        /// <summary>
        /// Replaces the whole list with the synced publications. CurrentPage is set straight to 1,
        /// as if InitPublications had loaded page 0, so LoadMore continues from page 1.
        /// </summary>
        private void PublicationsSynced(object sender, List<Publication> publications)
        {
            if (publications.Count == 0 &&
                (_meetingStorageService.Meetings == null || _meetingStorageService.Meetings.Count == 0))
                EmptyData.State = EmptyViewState.EmptyList;
            else EmptyData.State = EmptyViewState.None;

            // The empty rule here matches the one in InitPublications: the feed is empty only with
            // no publications and no stored meetings.
            CurrentPage = 1;

            ItemsSource = new RangedCollection<PublicationPOCO, IPublicationData>(publications, PublicationsComparer.Instance);

            if(_meetingStorageService.Meetings != null)
                ManagedItemsSource.HandleRange(_meetingStorageService.Meetings);

            // Same full-page rule as the other loads. With CurrentLimit 20, a sync of 35
            // publications sets CanLoadMore to true.
            CanLoadMore = publications.Count >= CurrentLimit;
        }

        private void LoadingStateChanged(object sender, LoadingStateData loadingStateData)
        {
            if (loadingStateData.ViewType != LoadingViewType.Publications)
                return;

            LoadingState = loadingStateData.State;
        }

        /// <summary>
        /// Closes the create panel so it is not still open when the user comes back to this screen.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            ShowCreateView = false;
        }

        /// <summary>
        /// Opens the tapped item. Meetings go to OpenMeetingViewModel; publications go to the
        /// opened view model that matches their PublicationsType.
        /// </summary>
        protected override async Task SelectionChanged(object item)
        {
            if (!(item is PublicationPOCO publicationPOCO))
                return;

            // Taps are ignored while the empty view shows Loading.
            if (EmptyData.State == EmptyViewState.Loading)
                return;

            if (publicationPOCO.Meeting != null)
            {
                await NavigationService.Navigate<OpenMeetingViewModel, ViewModelParameter>(new ViewModelParameter(publicationPOCO.Meeting.Meeting));
                return;
            }

            Type targetType = null;
            switch (publicationPOCO.PublicationsType)
            {
                case PublicationsType.ANNOUNCEMENT:
                    targetType = typeof(OpenedAnnouncementViewModel);
                    break;
                case PublicationsType.DISCUSSION:
                    targetType = typeof(OpenedDiscussionViewModel);
                    break;
                case PublicationsType.VOTING:
                    targetType = typeof(OpenedVotingViewModel);
                    break;
                case PublicationsType.POLL:
                    targetType = typeof(OpenedPollViewModel);
                    break;
            }

            // The underlying Publication is passed, not the wrapper. That is why the count
            // handlers below update both the POCO and its Publication.
            await NavigationService.Navigate(targetType, new ViewModelParameter(new OpenPublicationParameter
            {
                Publication = publicationPOCO.Publication
            }));
        }

        /// <summary>
        /// Only the author may edit. After that, the item's own CanEdit decides, so an editable
        /// publication is always also one IsMinePublication accepts.
        /// </summary>
        private bool CanEdit(PublicationPOCO item)
        {
            if (!IsMinePublication(item))
                return false;

            return item.CanEdit();
        }

        /// <summary>
        /// Compares the author id with the current profile's id, resolved from the IoC container on
        /// each call.
        /// </summary>
        private bool IsMinePublication(PublicationPOCO item)
        {
            if (item.AuthorInformation?.AuthorId != Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id)
                return false;

            return true;
        }

        /// <summary>
        /// Writes the count to both the list item and its Publication. The item drives the row in
        /// the list, and the Publication is what SelectionChanged hands to the opened view.
        /// </summary>
        private void UpdatePublicationCommentsCount(object sender, PublicationCommentsCount publicationCommentsCount)
        {
            var publication = ManagedItemsSource?.FirstOrDefault(x => x.Id == publicationCommentsCount?.PublicationId);
            if (publication == null)
                return;

            publication.CommentsCount = publicationCommentsCount.Count;
            publication.Publication.CommentsCount = publicationCommentsCount.Count;
        }

        /// <summary>
        /// Answer updates are applied to the matching item, which is then redrawn through
        /// RefreshItem.
        /// </summary>
        private void UpdatePublicationAnswers(object sender, UpdatePublicationAnswers updatePublicationAnswers)
        {
            if (updatePublicationAnswers == null || ManagedItemsSource == null)
                return;

            var publicationPOCO =
                ManagedItemsSource.FirstOrDefault(x => x.Id == updatePublicationAnswers.PublicationId);
            publicationPOCO?.UpdatePublicationAnswers(updatePublicationAnswers);

            RefreshItem(publicationPOCO);
        }

        /// <summary>
        /// Variant events find the owning publication by PublicationId, change its variants, and
        /// then redraw the row.
        /// </summary>
        private void OnVariantAdded(object sender, PublicationVariantData variant)
        {
            if (ManagedItemsSource == null || variant == null)
                return;

            var publication = ManagedItemsSource.FirstOrDefault(x => x.Id == variant.PublicationId);
            if (publication == null)
                return;

            publication.AddPublicationVariant(variant);
            RefreshItem(publication);
        }

        private void OnVariantEdited(object sender, PublicationVariantData variant)
        {
            if (ManagedItemsSource == null || variant == null)
                return;

            var publication = ManagedItemsSource.FirstOrDefault(x => x.Id == variant.PublicationId);
            if (publication == null)
                return;

            publication.EditPublicationVariant(variant);
            RefreshItem(publication);
        }

        /// <summary>
        /// A deleted variant carries only its own id, so the owning publication is found by
        /// searching each item's VariantsItemsSource for that id.
        /// </summary>
        private void OnVariantDeleted(object sender, string variantId)
        {
            if (string.IsNullOrEmpty(variantId))
                return;

            var publication = ManagedItemsSource?.FirstOrDefault(x =>
                x.VariantsItemsSource?.FirstOrDefault(y => y.Id == variantId) != null);
            publication?.DeleteVariant(variantId);

            RefreshItem(publication);
        }

        /// <summary>
        /// Android redraws just the changed item through the collection. Other platforms get a
        /// PropertyChanged for RefreshList, which the view treats as a signal to refresh the list.
        /// </summary>
        private void RefreshItem(PublicationPOCO publication)
        {
            if (Mvx.IoCProvider.Resolve<IPlatformService>().Platform == DevicePlatform.Android)
            {
                ManagedItemsSource.RefreshItem(publication);
            }
            else
            {
                RaisePropertyChanged(nameof(RefreshList));
            }
        }

        /// <summary>
        /// Ignores events with no publication id. Like the comment count, the views count is
        /// written to both the item and its Publication.
        /// </summary>
        private void PublicationViewsCountChanged(object sender, PublicationViews publicationViews)
        {
            if (string.IsNullOrEmpty(publicationViews?.PublicationId))
                return;

            var publication = ManagedItemsSource?.FirstOrDefault(x => x.Id == publicationViews.PublicationId);
            if (publication == null)
                return;

            publication.ViewsCount = publicationViews.ViewsCount;
            publication.Publication.ViewsCount = publicationViews.ViewsCount;
        }

        /// <summary>
        /// Removes every listed id in one call. Only here and in MeetingsUpdated does removal
        /// switch the view to EmptyList once nothing is left.
        /// </summary>
        private async void PublicationDeleted(object sender, List<string> publicationIds)
        {
            if (ManagedItemsSource == null || publicationIds == null)
                return;

            await ManagedItemsSource.Remove(publicationIds);

            if (ManagedItemsSource.Count == 0)
                EmptyData.State = EmptyViewState.EmptyList;
        }

        private void OnPublicationRateChanged(object sender, PublicationRateData publicationRate)
        {
            var publication = ManagedItemsSource?.FirstOrDefault(x => x.Id == publicationRate.PublicationId);
            if (publication == null)
                return;

            publication.UpdateRate(publicationRate);
        }

        /// <summary>
        /// Adds a pushed publication unless a load is in progress or the active filters would hide
        /// it. The first arrival creates the collection if none exists yet, and every arrival
        /// scrolls the view to the top.
        /// </summary>
        private async void OnNewPublication(object sender, Publication publication)
        {
            if (EmptyData.State == EmptyViewState.Loading)
                return;

            if (publication == null)
                return;

            if (!await _publicationFilterService.CheckPublication(publication))
                return;

            var pub = new[] { publication };

            // A publication is about to be shown, so any empty view is cleared.
            EmptyData.State = EmptyViewState.None;

            if (ManagedItemsSource == null)
                ManagedItemsSource =
                    new RangedCollection<PublicationPOCO, IPublicationData>(pub, PublicationsComparer.Instance);
            else
                await ManagedItemsSource.HandleRange(pub);

            ScrollToTop = true;
            await RaisePropertyChanged(nameof(ScrollToTop));
        }

        /// <summary>
        /// Edits are applied only to publications already in the list. An edited publication that
        /// is not shown, for example one hidden by a filter, is not added.
        /// </summary>
        private async void OnPublicationEdited(object sender, Publication publication)
        {
            if (EmptyData.State == EmptyViewState.Loading)
                return;

            if (publication == null || ManagedItemsSource == null)
                return;

            if(ManagedItemsSource.FirstOrDefault(x => x.Id == publication.Id) == null) 
                return;

            var pub = new[] { publication };
            // The edited publication is passed to HandleRange while an item with the same Id is
            // still in the collection.
            await ManagedItemsSource.HandleRange(pub);
        }

        private void OnScrolled()
        {
            ShowCreateView = false;
        }

        /// <summary>
        /// Toggles the create panel: a second tap while it is open just closes it. Otherwise it
        /// asks which types may be created and shows the panel with them.
        /// </summary>
        private async Task AddEvents()
        {
            if (ShowCreateView)
            {
                ShowCreateView = false;
                return;
            }

            var (publicationType, disabledReason) = await _publicationActionsService.GetPublicationTypesAllowedToCreate();
            if (disabledReason != PublicationCreateDisabledReason.None)
            {
                // A Group reason gets its own message; every other non-None reason shows the
                // settings message.
                if (disabledReason == PublicationCreateDisabledReason.Group)
                    await AsyncAlertFromResources("Publications.Create.Common.GroupsError", "");
                else
                    await AsyncAlertFromResources("Publications.Create.Common.SettingsError", "");

                ShowCreateView = false;

                return;
            }

            PublicationTypesAllowedToCreate = publicationType;
            ShowCreateView = true;
        }

        /// <summary>
        /// Runs only while EmptyData.Info is still missing. Once it is filled, State is assigned
        /// its own current value so the State setter runs again with the new Info.
        /// </summary>
        private void ProfileChanged(object sender, EventArgs e)
        {
            if (EmptyData.Info != null)
                return;

            EmptyData.Info = _commonEmptyInfoService.GetEmptyInfo(InternetEmptyViewType.Publications);
            EmptyData.State = EmptyData.State;
        }

        /// <summary>
        /// Like the other three Add* methods, this one closes the panel first and then checks
        /// permission for this one type, because the type may have been allowed when the panel
        /// opened.
        /// </summary>
        private async Task AddAnnouncement()
        {
            ShowCreateView = false;

            var canCreateResult = await _publicationActionsService.CanCreatePublicationByType(PublicationsType.ANNOUNCEMENT);
            if (canCreateResult.disabledReason != PublicationCreateDisabledReason.None)
            {
                if(canCreateResult.disabledReason == PublicationCreateDisabledReason.Group)
                    await AsyncAlertFromResources("Publications.Create.Announcement.GroupsError", "");
                else
                    await AsyncAlertFromResources("Publications.Create.Announcement.SettingsError", "");

                return;
            }

            await NavigationService.Navigate<CreatePublicationViewModel, ViewModelParameter>(new ViewModelParameter(
                new CreatePublicationOperationParameter
                {
                    OperationType = OperationType.Create,
                    PublicationsType = PublicationsType.ANNOUNCEMENT
                }));
        }

        private async Task AddDiscussion()
        {
            ShowCreateView = false;

            var canCreateResult = await _publicationActionsService.CanCreatePublicationByType(PublicationsType.DISCUSSION);
            if (canCreateResult.disabledReason != PublicationCreateDisabledReason.None)
            {
                if(canCreateResult.disabledReason == PublicationCreateDisabledReason.Group)
                    await AsyncAlertFromResources("Publications.Create.Discussion.GroupsError", "");
                else 
                    await AsyncAlertFromResources("Publications.Create.Discussion.SettingsError", "");

                return;
            }

            await NavigationService.Navigate<CreatePublicationViewModel, ViewModelParameter>(new ViewModelParameter(
                new CreatePublicationOperationParameter
                {
                    OperationType = OperationType.Create,
                    PublicationsType = PublicationsType.DISCUSSION
                }));
        }

        private async Task AddVoting()
        {
            ShowCreateView = false;

            var canCreateResult = await _publicationActionsService.CanCreatePublicationByType(PublicationsType.VOTING);
            if (canCreateResult.disabledReason != PublicationCreateDisabledReason.None)
            {
                if(canCreateResult.disabledReason == PublicationCreateDisabledReason.Group)
                    await AsyncAlertFromResources("Publications.Create.Voting.GroupsError", "");
                else 
                    await AsyncAlertFromResources("Publications.Create.Voting.SettingsError", "");

                return;
            }

            await NavigationService.Navigate<CreatePublicationViewModel, ViewModelParameter>(new ViewModelParameter(
                new CreatePublicationOperationParameter
                {
                    OperationType = OperationType.Create,
                    PublicationsType = PublicationsType.VOTING
                }));
        }

        private async Task AddPoll()
        {
            ShowCreateView = false;

            var canCreateResult = await _publicationActionsService.CanCreatePublicationByType(PublicationsType.POLL);
            if (canCreateResult.disabledReason != PublicationCreateDisabledReason.None)
            {
                if(canCreateResult.disabledReason == PublicationCreateDisabledReason.Group)
                    await AsyncAlertFromResources("Publications.Create.Poll.GroupsError", "");
                else 
                    await AsyncAlertFromResources("Publications.Create.Poll.SettingsError", "");

                return;
            }

            await NavigationService.Navigate<CreatePublicationViewModel, ViewModelParameter>(new ViewModelParameter(
                new CreatePublicationOperationParameter
                {
                    OperationType = OperationType.Create,
                    PublicationsType = PublicationsType.POLL
                }));
        }

        /// <summary>
        /// Builds the action sheet for one item. Ids 0 (author profile) and 1 (open) are always
        /// present, 2 (edit) is added when CanEdit passes, and 3 (delete) when the user is the
        /// author. Since CanEdit implies authorship, id 2 never appears without id 3.
        /// </summary>
        private void OpenPublicationMenu(PublicationPOCO publication)
        {
            if (EmptyData.State == EmptyViewState.Loading)
                return;

            var items = new List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = GetText("OpenAuthorsProfileString"),
                    Id = 0,
                    Command = OpenAuthorProfileCommand
                },
                new SelectorItem
                {
                    Text = GetText("OpenPublicationString"),
                    Id = 1,
                    Command = SelectionChangedCommand
                }
            };

            if (CanEdit(publication))
                items.AddRange(new[]
                {
                    new SelectorItem
                    {
                        Text = GetText("EditPublicationString"),
                        Id = 2,
                        Command = EditPublicationCommand
                    }
                });

            if (IsMinePublication(publication))
                items.AddRange(new[]
                {
                    new SelectorItem
                    {
                        Text = GetText("DeletePublicationString"),
                        Id = 3,
                        Command = DeletePublicationCommand
                    }
                });

            // The chosen item and the publication are handed to MakeChoose, which runs the choice
            // for that publication.
            UserInteractionService.Selector(items, selector =>
            {
                MakeChoose(selector, publication);
            }, GetText("SelectActionString"), GetText("CancelString"));
        }

        /// <summary>
        /// Own posts open the user's profile from the profile service. For other authors the user
        /// cache is asked first, and if it returns nothing, a parameter is built from the author
        /// details stored on the publication.
        /// </summary>
        private async Task OpenAuthorProfile(PublicationPOCO publication)
        {
            if (string.IsNullOrEmpty(publication?.AuthorInformation.AuthorId))
            {
                await AsyncAlertFromResources(GetText("FailedToOpenProfileString"), "");
                return;
            }

            var profile = _profileService.Profile;

            if (profile != null && profile.Id == publication.AuthorInformation.AuthorId)
            {
                await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                    new ViewModelParameter(profile.ToUserParameter()));
                return;
            }

            var usersCache = Mvx.IoCProvider.Resolve<IUsersCacheService>();
            var user = await usersCache.GetUser(publication.AuthorInformation.AuthorId);

            var profileParameter = user == null
                ? new UserProfileViewModelParameter
                {
                    Id = publication.AuthorInformation.AuthorId,
                    FirstName = publication.AuthorInformation.AuthorFullName,
                    AvatarLink = publication.AuthorInformation.AuthorFullPhotoUrl
                }
                : new UserProfileViewModelParameter(user);

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                new ViewModelParameter(profileParameter));
        }

        private async Task EditPublication(PublicationPOCO publication)
        {
            await NavigationService.Navigate<CreatePublicationViewModel, ViewModelParameter>(
                new ViewModelParameter(new CreatePublicationOperationParameter
                {
                    Publication = publication.Publication,
                    PublicationsType = publication.PublicationsType,
                    OperationType = OperationType.Edit
                }));
        }

        /// <summary>
        /// Deletion sets the status to DELETED through the editing service and leaves the list as
        /// it is. Items leave the list through PublicationDeleted.
        /// </summary>
        private async Task DeletePublication(PublicationPOCO publication)
        {
            var removeResult = await _publicationEditingService.ChangeStatus(publication.Id, PublicationStatus.DELETED);

            if (!removeResult.OperationSucceeded)
            {
                // On failure, the service's Result text is shown to the user as the alert.
                await AsyncAlertFromResources(removeResult.Result, "");
            }
        }

        /// <summary>
        /// Returns false without asking while a load is in progress, so no deletion starts during
        /// Loading.
        /// </summary>
        private async Task<bool> DeletePublicationConfirm()
        {
            if (EmptyData.State == EmptyViewState.Loading)
                return false;

            return await UserInteractionService.ConfirmAsync(GetText("AreYouSureYouWantToDeleteThePublicationString"), "",
                GetText("YesString"), GetText("NoString"));
        }

        /// <summary>
        /// A null result means the filters screen closed without returning anything. Otherwise
        /// FilterActive is re-raised, and the list is cleared and reloaded only when the returned
        /// flag is true and no load is in progress.
        /// </summary>
        private async Task OpenFilters()
        {
            var result = await NavigationService.Navigate<OpenFiltersViewModel, ViewModelResult>();
            if (result == null)
                return;

            await RaisePropertyChanged(nameof(FilterActive));

            var updateNeed = result.Deserialize<bool>();
            if (!updateNeed) return;
            if (EmptyData.State == EmptyViewState.Loading)
                return;

            ManagedItemsSource?.Clear();

            IsLoading = true;
            await InitPublications();
            IsLoading = false;
        }

        /// <summary>
        /// Runs through ServerCommandWrapperParallelBlocked, as do the two methods after it. The
        /// navigation argument is only the publication Id.
        /// </summary>
        private async Task OpenComments(PublicationPOCO publication)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                await NavigationService.Navigate<PublicationCommentViewModel, ViewModelParameter>(
                    new ViewModelParameter(publication.Id));
            });
        }

        private async Task OpenViewedUsers(PublicationPOCO publication)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                await NavigationService.Navigate<PublicationViewedUsersViewModel, ViewModelParameter>(new ViewModelParameter(publication.Id));
            });
        }

        private async Task OpenLikedUsers(PublicationPOCO publication)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                await NavigationService.Navigate<PublicationLikedUsersViewModel, ViewModelParameter>(new ViewModelParameter(publication.Id));
            });
        }


        /// <summary>
        /// Rebuilds the meeting part of the list: all meeting items are removed, then the current
        /// stored meetings are merged back. If no meetings remain, EmptyList is shown only when no
        /// publications are left either.
        /// </summary>
        private async void MeetingsUpdated(object sender, EventArgs e)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () => 
            {
                await ManagedItemsSource.Remove(x => x.Meeting != null);

                if (_meetingStorageService.Meetings == null || _meetingStorageService.Meetings.Count == 0)
                {
                    if (ManagedItemsSource.Count == 0)
                        EmptyData.State = EmptyViewState.EmptyList;

                    return;
                }

                await ManagedItemsSource.HandleRange(_meetingStorageService.Meetings);

                EmptyData.State = EmptyViewState.None;
            });
        }

        /// <summary>
        /// Undoes each of the sixteen hub subscriptions made in the constructor before the base
        /// class tears down the rest.
        /// </summary>
        public override void OnDestroy()
        {
            NotificationHubService.OnPublicationEdited -= OnPublicationEdited;
            NotificationHubService.OnPublicationRateChanged -= OnPublicationRateChanged;
            NotificationHubService.OnPublicationsDeleted -= PublicationDeleted;
            NotificationHubService.OnPublicationViewsCountChanged -= PublicationViewsCountChanged;
            NotificationHubService.OnVariantDeleted -= OnVariantDeleted;
            NotificationHubService.OnUpdatePublicationAnswers -= UpdatePublicationAnswers;
            NotificationHubService.OnUpdatePublicationCommentsCount -= UpdatePublicationCommentsCount;
            NotificationHubService.OnPublicationCreated -= OnNewPublication;
            NotificationHubService.OnVariantAdded -= OnVariantAdded;
            NotificationHubService.OnVariantChanged -= OnVariantEdited;
            NotificationHubService.OnProfileChanged -= ProfileChanged;
            NotificationHubService.OnReloadPublications -= ReloadPublications;
            NotificationHubService.OnPublicationsSynced -= PublicationsSynced;
            NotificationHubService.OnLoadingStateChanged -= LoadingStateChanged;
            NotificationHubService.OnMeetingSynced -= MeetingsUpdated;
            NotificationHubService.OnMeetingDeleted -= MeetingDeleted;

            base.OnDestroy();
        }
    }
}
