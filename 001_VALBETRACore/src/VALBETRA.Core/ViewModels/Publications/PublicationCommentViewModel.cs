/*
 * Drives the comments screen for one publication. It pages comments from the comments controller
 * service into a ranged collection, posts text and photo comments, and keeps the list in step with
 * live add, delete, update and count events from the notification hub and with messages raised by
 * comment cells. Prepare must run before Initialize, because every request and every hub filter
 * uses PublicationId. AddComments and SyncData share the paging fields, the IsLoadingMessages flag
 * and the one-slot _blocker semaphore, so a page load and a refresh never run their server calls
 * together. While the reader is scrolled away from the top, incoming comments wait in NewComments
 * and are merged into ItemsSource when ChangeTop reports a return to the top or ScrollToTop runs.
 */
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.ViewModels.Messenger;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Publications
{
    public class PublicationCommentViewModel : BaseViewModel
    {
        private readonly IPermissionsService _permissionsService;
        private readonly ICommentsControllerService _commentsControllerService;
        protected readonly IProfileService ProfileService;
        private readonly ICustomPermissionsService _customPermissionsService;

        /// <summary>
        /// Page size sent with every request. AddComments also uses it as the threshold: a page
        /// shorter than this ends paging. SyncData re-requests this many comments from page 0.
        /// </summary>
        private int _currentSize = 10;
        /// <summary>
        /// Zero-based index of the next page AddComments asks for. It advances only after a
        /// successful non-empty page, and ReloadComments resets it to 0.
        /// </summary>
        private int _currentPage;
        private int _commentsCount;
        private bool _isLoadingMessages;
        private bool _isLoading;
        private string _messageText;
        /// <summary>
        /// One-slot semaphore held by AddComments and SyncData around their server call, so their
        /// changes to ItemsSource and to the paging state cannot interleave.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new(1);

        /// <summary>
        /// Comments that arrived while IsInTop was false. They are held here rather than inserted
        /// so the visible list does not move. The view learns of changes only through explicit
        /// RaisePropertyChanged calls, because a List does not notify.
        /// </summary>
        public List<Comment> NewComments { get; set; } = new();

        public override string Title => GetText("CommentsTitle");

        public string PublicationId { get; set; }

        public int CommentsCount
        {
            get => _commentsCount;
            set => SetProperty(ref _commentsCount, value);
        }

        /// <summary>
        /// Starts as Loaded. AddComments switches it to Loading, then to ErrorLoading, EmptyList,
        /// Loaded or AllCommentsLoaded, depending on the page result.
        /// </summary>
        private CommentLoadState _commentLoadState = CommentLoadState.Loaded;

        public CommentLoadState CommentLoadState
        {
            get => _commentLoadState;
            set => SetProperty(ref _commentLoadState, value);
        }

        public bool IsLoadingMessages
        {
            get => _isLoadingMessages;
            set => SetProperty(ref _isLoadingMessages, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Set to false once an empty page or a page shorter than _currentSize shows there is
        /// nothing more to fetch. Both AddComments and SyncData then return at once until
        /// ReloadComments sets it back to true.
        /// </summary>
        private bool _canLoadMessages = true;

        public bool CanLoadMessages
        {
            get => _canLoadMessages;
            set => SetProperty(ref _canLoadMessages, value);
        }

        /// <summary>
        /// The collection is built with CommentComparer.Instance, and the same comparer is passed
        /// again whenever AddComments replaces the collection.
        /// </summary>
        private RangedCollection<CommentPOCO, Comment> _itemsSource = new(CommentComparer.Instance);

        public RangedCollection<CommentPOCO, Comment> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        public bool IsCanSend => !string.IsNullOrWhiteSpace(MessageText);

        public string MessageText
        {
            get => _messageText;
            set
            {
                // SetProperty returns true only when the value actually changed, so IsCanSend is
                // re-announced only then.
                if (SetProperty(ref _messageText, value))
                {
                    RaisePropertyChanged(nameof(IsCanSend));
                }
            }
        }

        private bool _scrollToTopWithAnimation = true;

        public bool ScrollToTopWithAnimation
        {
            get => _scrollToTopWithAnimation;
            // Unlike the SetProperty-backed properties, every assignment raises PropertyChanged,
            // even when true is assigned over true.
            set
            {
                _scrollToTopWithAnimation = value;
                RaisePropertyChanged(nameof(ScrollToTopWithAnimation));
            }
        }

        /// <summary>
        /// Updated through ChangePosition/ChangeTop. It decides whether live and refreshed comments
        /// go straight into ItemsSource or wait in NewComments.
        /// </summary>
        private bool _isInTop = true;

        public bool IsInTop
        {
            get => _isInTop;
            set => SetProperty(ref _isInTop, value);
        }
        public ICommand ReloadCommand { get; }
        public ICommand LoadMoreCommand { get; }
        public ICommand ChooseMediaCommand { get; }
        public ICommand SendTextMessageCommand { get; }
        public ICommand ScrollToTopCommand { get; }
        public ICommand ChangeTopPosition { get; }
        public ICommand OpenMemberProfileCommand { get; }
        public ICommand StartPrivateConversationCommand { get; }
        public ICommand ShowMessageMenuCommand { get; }
        public ICommand DeleteMessageCommand { get; }
        public ICommand CopyTextMessageCommand { get; }
        public ICommand ShowCommentedUsersCommand { get; }

        public PublicationCommentViewModel(
            IPermissionsService permissionsService,
            ICommentsControllerService commentsControllerService,
            IProfileService profileService,
            ICustomPermissionsService customPermissionsService)
        {
            ProfileService = profileService;
            _customPermissionsService = customPermissionsService;
            _permissionsService = permissionsService;
            _commentsControllerService = commentsControllerService;

            // Only full-photo requests whose sender is a CommentPOCO are handled; the same message
            // from any other sender is ignored.
            Subscriptions.Add(
                Messenger.Subscribe<ShowFullPhotoMessage>(
                    (msg) =>
                    {
                        if (msg.Sender is CommentPOCO)
                        {
                            ShowFullPhoto(msg.Payload);
                        }
                    }));
            Subscriptions.Add(
                Messenger.Subscribe<ShowCommentAuthorInfo>(
                    (msg) =>
                    {
                        ShowInteractWithMemberMenu(msg.User);
                    }));
            Subscriptions.Add(
                Messenger.Subscribe<CommentMenuMessage>(
                    (msg) =>
                    {
                        ShowMessageMenu(msg.Comment);
                    }));
            Subscriptions.Add(
                Messenger.Subscribe<CommentLikeMessage>(
                    async (msg) =>
                    {
                        await SetLike(msg.Comment);
                    }));
            Subscriptions.Add(
                Messenger.Subscribe<CommentShowUsers>(
                    async (msg) =>
                    {
                        await ShowCommentedUsers(msg.Comment);
                    }));

            // All four hub handlers filter or match by publication or comment id, because the hub
            // raises events for every publication. They are detached again in OnDestroy.
            NotificationHubService.OnCommentAdded += CommentAdded;
            NotificationHubService.OnCommentDeleted += CommentDeleted;
            NotificationHubService.OnCommentUpdated += CommentUpdated;
            NotificationHubService.OnUpdatePublicationCommentsCount += UpdatePublicationCommentsCount;

            ReloadCommand = ServerCommandWrapperService.GetParallelCommand(ReloadComments);
            LoadMoreCommand = ServerCommandWrapperService.GetParallelCommand(AddComments);
            ChooseMediaCommand = ServerCommandWrapperService.GetParallelCommand(ChooseMedia);

            // Sending goes through the busy wrapper with SendMessagePreCheck as the gate,
            // SendMessageTask as the work and SendMessageError as the failure callback.
            SendTextMessageCommand = ServerCommandWrapperService.GetWithBusyCommand(
                SendMessageTask,
                SendMessagePreCheck,
                SendMessageError);

            ScrollToTopCommand = ServerCommandWrapperService.GetParallelCommand(ScrollToTop);
            ChangeTopPosition = ServerCommandWrapperService.GetParallelCommand<bool>(ChangeTop);
            OpenMemberProfileCommand = ServerCommandWrapperService.GetParallelCommand<CommentUser>(OpenMemberProfile);
            StartPrivateConversationCommand =
                ServerCommandWrapperService.GetParallelCommand<CommentUser>(StartPrivateConversation);

            ShowMessageMenuCommand = ServerCommandWrapperService.GetParallelCommand<CommentPOCO>(ShowMessageMenu);
            DeleteMessageCommand = ServerCommandWrapperService.GetParallelCommand<CommentPOCO>(DeleteMessage);
            CopyTextMessageCommand = ServerCommandWrapperService.GetParallelCommand<CommentPOCO>(CopyTextMessage);

            // Unlike its neighbours, this command is a plain MvxAsyncCommand; ShowCommentedUsers
            // applies its own ServerCommandWrapperParallelBlocked.
            ShowCommentedUsersCommand = new MvxAsyncCommand<CommentPOCO>(ShowCommentedUsers);

            // The EmptyData state is moved between Loading, None, EmptyList and
            // NoInternetConnection by AddComments.
            EmptyData = new EmptyData(Common.Enums.InternetEmptyViewType.Comments, null);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // The navigation payload is the publication id string.
            PublicationId = parameter.Deserialize<string>();
        }

        public override async Task Initialize()
        {
            await InitCommentsData();
        }

        /// <summary>
        /// Answers whether an action named by command applies to a comment. Delete is allowed for
        /// the current user's own comments, and CommentedUsers when the comment has likes. Anything
        /// else falls through to the type switch, where only Copy on a TEXT comment is allowed. For
        /// example, Delete on another user's TEXT comment reaches the switch, compares "Delete"
        /// with "Copy" and returns false. Copy on a PHOTO comment returns false.
        /// </summary>
        public bool CheckAction(string command, CommentPOCO item)
        {
            if (ActionTypeEnum.Delete.ToString() == command)
            {
                if (item.SenderId == ProfileService.Profile?.Id)
                {
                    return true;
                }
            }

            if (ActionTypeEnum.CommentedUsers.ToString() == command && item.LikesCount > 0)
            {
                return true;
            }

            return item.Type switch 
            {
                ContentType.TEXT => ActionTypeEnum.Copy.ToString() == command,
                ContentType.PHOTO => false,
                ContentType.FILE => false,
                _ => false
            };
        }
        /// <summary>
        /// Refreshes the newest page, index 0 of size _currentSize, without touching _currentPage.
        /// A failed request returns silently, and an empty result changes nothing.
        /// </summary>
        protected override async Task SyncData()
        {
            if (IsLoadingMessages || !CanLoadMessages)
            {
                return;
            }

            // Both early-return checks run before the wait, so a call that arrives while a load is
            // flagged is dropped rather than queued.
            await _blocker.WaitAsync().ConfigureAwait(false);

            IsLoadingMessages = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallelWithoutNotify(
                async () =>
                {
                    var comments = await _commentsControllerService.GetComments(
                        PublicationId,
                        0,
                        _currentSize);

                    if (!comments.OperationSucceeded)
                    {
                        return;
                    }

                    if (comments.Result.Content.Count > 0)
                    {
                        // At the top, the whole first page is handed to HandleRange. Otherwise
                        // only unseen comments are queued for later.
                        if (IsInTop)
                        {
                            await ItemsSource.HandleRange(comments.Result.Content);
                            return;
                        }

                        // Keeps comments whose id is in neither ItemsSource nor NewComments. For
                        // example, if the server returns A, B and C, ItemsSource holds B and
                        // NewComments holds C, then only A is queued.
                        var freshComments = comments.Result.Content
                            .Where(c => ItemsSource.All(x => x.Id != c.Id) && NewComments.All(x => x.Id != c.Id))
                            .ToList();
                        if (freshComments.Count == 0)
                        {
                            return;
                        }

                        NewComments.AddRange(freshComments);
                        await RaisePropertyChanged(nameof(NewComments));
                    }
                });

            IsLoadingMessages = false;
            _blocker.Release();
        }

        /// <summary>
        /// Declared async void and called without await from ChooseMedia. It opens the media picker
        /// for a single photo with file picking off. A cancelled picker (null result or null Urls)
        /// or an empty list ends without sending; otherwise the first URL is uploaded.
        /// </summary>
        private async void SendPhoto()
        {
            var result = await NavigationService.Navigate<ChooseMediaViewModel,
                ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new ChooseMediaViewModelParameter()
                {
                    AllowFilePicking = false,
                    AllowMultipleSelection = false
                }));
            var mediaResult = result?.Deserialize<ChooseMediaViewModelResult>();

            if (mediaResult?.Urls == null)
            {
                return;
            }

            var photo = mediaResult.Urls.FirstOrDefault();

            if (photo == null)
            {
                return;
            }

            await SendPhotoToServer(photo);
        }

        /// <summary>
        /// Loads the page at _currentPage and appends it. A failed call sets ErrorLoading and the
        /// no-connection empty view. An empty page sets EmptyList if nothing is shown, or Loaded
        /// otherwise, and stops paging. A non-empty page is merged, advances _currentPage and keeps
        /// paging only if the page was full. For example, with size 10, a page of 10 leaves
        /// CanLoadMessages true and the state Loaded, while a page of 7 sets AllCommentsLoaded.
        /// </summary>
        private async Task AddComments()
        {
            if (IsLoadingMessages || !CanLoadMessages)
            {
                return;
            }

            await _blocker.WaitAsync().ConfigureAwait(false);
            IsLoadingMessages = true;
            CommentLoadState = CommentLoadState.Loading;
            EmptyData.State = Common.Enums.EmptyViewState.Loading;
            await ServerCommandWrapperService.ServerCommandWrapperParallelWithoutNotify(
                async () =>
                {
                    var commentsResult = await _commentsControllerService.GetComments(
                        PublicationId,
                        _currentPage,
                        _currentSize);

                    if (!commentsResult.OperationSucceeded)
                    {
                        CommentLoadState = CommentLoadState.ErrorLoading;
                        EmptyData.State = Common.Enums.EmptyViewState.NoInternetConnection;
                        return;
                    }
                    else if (commentsResult.Result.Content.Count > 0)
                    {
                        // An empty collection is replaced outright through the ItemsSource setter,
                        // which raises a change for the whole list. A non-empty one receives the
                        // page through HandleRange.
                        if (ItemsSource.Count == 0)
                        {
                            ItemsSource = new RangedCollection<CommentPOCO, Comment>(
                                commentsResult.Result.Content, CommentComparer.Instance);
                        }
                        else
                        {
                            await ItemsSource.HandleRange(commentsResult.Result.Content);
                        }
                        EmptyData.State = Common.Enums.EmptyViewState.None;
                    }
                    else
                    {
                        if (ItemsSource.Count == 0)
                        {
                            CommentLoadState = CommentLoadState.EmptyList;
                            EmptyData.State = Common.Enums.EmptyViewState.EmptyList;
                        }
                        else
                        {
                            CommentLoadState = CommentLoadState.Loaded;
                            EmptyData.State = Common.Enums.EmptyViewState.None;
                        }

                        CanLoadMessages = false;
                        return;
                    }

                    _currentPage++;
                    CanLoadMessages = commentsResult.Result.Content.Count >= _currentSize;
                    CommentLoadState = CanLoadMessages ? CommentLoadState.Loaded : CommentLoadState.AllCommentsLoaded;
                });

            // If no branch above assigned a state, the load is shown as failed rather than left as
            // Loading.
            if (CommentLoadState == CommentLoadState.Loading)
            {
                CommentLoadState = CommentLoadState.ErrorLoading;
            }

            IsLoadingMessages = false;
            _blocker.Release();
        }

        /// <summary>
        /// Restarts paging from page 0 and reuses AddComments. ItemsSource is not cleared, so the
        /// first page goes through HandleRange. If a load is already flagged, AddComments returns
        /// at once and the reload does nothing beyond toggling IsLoading.
        /// </summary>
        private async Task ReloadComments
            ()
        {
            IsLoading = true;
            _currentPage = 0;
            CanLoadMessages = true;
            await AddComments();
            IsLoading = false;
        }

        /// <summary>
        /// Trims the text and clears the input box before the request, then puts the text back if
        /// the server call fails. On success, the returned comment is added, a scroll is signalled
        /// and an EmptyList state is lifted. The bool result goes back to the busy-command wrapper.
        /// </summary>
        private async Task<bool> SendMessageTask()
        {
            string tempMessage = MessageText.Trim();
            MessageText = string.Empty;
            var result = await _commentsControllerService.AddTextComment(PublicationId, tempMessage);

            if (!result.OperationSucceeded)
            {
                MessageText = tempMessage;
                return false;
            }

            await ItemsSource.HandleRange(new [] { result.Result });
            ScrollToTopWithAnimation = true;
            if (CommentLoadState == CommentLoadState.EmptyList)
            {
                CommentLoadState = CommentLoadState.Loaded;
            }
            return true;
        }

        /// <summary>
        /// Whitespace-only text is cleared and rejected without an alert. The 2048-character limit
        /// is checked on the untrimmed text, so 2045 characters followed by five spaces is rejected
        /// even though the trimmed send would fit.
        /// </summary>
        private async Task<bool> SendMessagePreCheck()
        {
            if (string.IsNullOrWhiteSpace(MessageText))
            {
                MessageText = string.Empty;
                return false;
            }
            if (MessageText.Length > 2048)
            {
                await AsyncAlertFromResources(GetText("WrongMessageLength"),GetText("ErrorString"));
                return false;
            }

            return true;
        }

        private async Task SendMessageError()
        {
            await AsyncAlertFromResources("CouldntAddComment");
        }

        /// <summary>
        /// Opens the list of users who liked the comment, keyed by its id, inside the blocked
        /// wrapper.
        /// </summary>
        private async Task ShowCommentedUsers(CommentPOCO comment)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                await NavigationService.Navigate<CommentLikedUsersViewModel, ViewModelParameter>(
                    new ViewModelParameter(comment.Id));
            });
        }

        /// <summary>
        /// Toggles the like optimistically: it flips IsLiked and moves LikesCount by one before the
        /// request. On success, both values are overwritten with what the server returns. Both
        /// branches call the same SetLike endpoint, and the local state decides the direction.
        /// </summary>
        private async Task SetLike(CommentPOCO comment)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                if (!comment.IsLiked)
                {
                    comment.LikesCount++;
                    comment.IsLiked = true;

                    var apiResult = await _commentsControllerService.SetLike(comment.Id);
                    if (!apiResult.OperationSucceeded)
                    {
                        return;
                    }

                    comment.LikesCount = apiResult.Result.LikesCount;
                    comment.IsLiked = apiResult.Result.IsLiked;
                }
                else
                {
                    // Stops a stale zero count from dropping to minus one.
                    if (comment.LikesCount > 0)
                    {
                        comment.LikesCount--;
                    }

                    comment.IsLiked = false;

                    var apiResult = await _commentsControllerService.SetLike(comment.Id);
                    if (!apiResult.OperationSucceeded)
                    {
                        return;
                    }

                    comment.LikesCount = apiResult.Result.LikesCount;
                    comment.IsLiked = apiResult.Result.IsLiked;
                }
            });
        }

        /// <summary>
        /// Declared async void because it is called from a synchronous messenger callback. A
        /// missing payload or an empty URL is ignored.
        /// </summary>
        private async void ShowFullPhoto(PhotoPayload payload)
        {
            if (string.IsNullOrEmpty(payload?.ImageUrl))
            {
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallelBlocked(async () =>
            {
                await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(
                    new ViewModelParameter(payload.ImageUrl));
            });
        }

        /// <summary>
        /// Shows a two-item menu: open the author's profile, or write to them. The chosen item and
        /// the profile are handed to MakeChoose. A null ShortName becomes an empty menu title.
        /// </summary>
        private void ShowInteractWithMemberMenu(CommentUser profile)
        {
            if (profile == null)
            {
                return;
            }

            var selectors = new List<SelectorItem>
            {
                new()
                {
                    Text = GetText("GoToProfileString"), Id = 0, Command = OpenMemberProfileCommand
                },
                new()
                {
                    Text = GetText("WriteMassegeString"), Id = 1, Command = StartPrivateConversationCommand
                }
            };

            UserInteractionService.Selector(
                selectors,
                selector =>
                {
                    MakeChoose(selector, profile);
                }, profile.ShortName ?? "",
                GetText("CancelString"));
        }

        /// <summary>
        /// Builds only the actions that apply, by the same rules as CheckAction. Ids are numbered
        /// from 1 in the order items are added. For an own text comment with likes, that gives
        /// Copy=1, liked users=2 and Delete=3. With no applicable action, no menu is shown.
        /// </summary>
        private void ShowMessageMenu(CommentPOCO comment)
        {
            var selectors = new List<SelectorItem>();

            if (comment.Type == ContentType.TEXT)
            {
                selectors.Add(
                    new SelectorItem()
                    {
                        Text = GetText("Copy"),
                        Id = selectors.Count + 1,
                        Command = CopyTextMessageCommand
                    });
            }

            if (comment.LikesCount > 0)
            {
                selectors.Add(
                    new SelectorItem()
                    {
                        Text = GetText("Publications.Comments.LikedUsersMenu"),
                        Id = selectors.Count + 1,
                        Command = ShowCommentedUsersCommand
                    });
            }

            if (comment.SenderId == ProfileService.Profile?.Id)
            {
                selectors.Add(
                    new SelectorItem()
                    {
                        Text = GetText("DeleteString"),
                        Id = selectors.Count + 1,
                        Command = DeleteMessageCommand
                    });
            }

            if (selectors.Count == 0)
            {
                return;
            }

            UserInteractionService.Selector(
                selectors,
                selector =>
                {
                    MakeChoose(selector, comment);
                },
                GetText("ChooseActionString"),
                GetText("CancelString"));
        }

        /// <summary>
        /// Uploads the photo inside the busy wrapper. A failure shows an alert and leaves the list
        /// unchanged. Success adds the returned comment, signals a scroll and lifts an EmptyList
        /// state.
        /// </summary>
        private async Task SendPhotoToServer(string pathToPhoto)
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var result = await _commentsControllerService.AddPhotoComment(
                    PublicationId,
                    pathToPhoto);

                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources("CouldntAddComment");
                    return;
                }

                await ItemsSource.HandleRange(new[]{result.Result});

                ScrollToTopWithAnimation = true;
                if (CommentLoadState == CommentLoadState.EmptyList)
                {
                    CommentLoadState = CommentLoadState.Loaded;
                }
            }, null);
        }

        /// <summary>
        /// Applies a live comment count only when it names this publication. Events with a missing
        /// id or another publication's id are ignored.
        /// </summary>
        private void UpdatePublicationCommentsCount(object sender, PublicationCommentsCount publicationCommentsCount)
        {
            if (string.IsNullOrEmpty(publicationCommentsCount?.PublicationId))
            {
                return;
            }

            if (PublicationId != publicationCommentsCount.PublicationId)
            {
                return;
            }

            CommentsCount = publicationCommentsCount.Count;
        }

        /// <summary>
        /// The first load runs inside ServerCommandWrapperParallel, while AddComments uses the
        /// non-notifying variant for its own server call.
        /// </summary>
        private async Task InitCommentsData()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                await AddComments();
            });
        }

        /// <summary>
        /// Matches by comment id only, with no publication check. ItemsSource is searched first,
        /// then NewComments. Removing the last shown comment switches the state to EmptyList;
        /// removing a queued one only re-announces NewComments.
        /// </summary>
        private void CommentDeleted(object sender, string commentId)
        {
            var itemsSourceDel = ItemsSource?.FirstOrDefault(x => x.Id == commentId);
            if (itemsSourceDel == null)
            {
                var newSourceDel = NewComments?.FirstOrDefault(x => x.Id == commentId);
                if (newSourceDel == null)
                {
                    return;
                }

                NewComments.Remove(newSourceDel);
                RaisePropertyChanged(nameof(NewComments));
            }
            else
            {
                ItemsSource.Remove(itemsSourceDel);
                if (ItemsSource.Count == 0)
                {
                    CommentLoadState = CommentLoadState.EmptyList;
                }
            }
        }

        /// <summary>
        /// Handles a live comment for this publication. At the top it goes straight into
        /// ItemsSource; otherwise it is queued in NewComments. Either way, an EmptyList state is
        /// lifted first. HandleRange is not awaited here because the event handler is synchronous.
        /// </summary>
        private void CommentAdded(object sender, Comment comment)
        {
            if (comment == null || comment.PublicationId != PublicationId)
            {
                return;
            }

            if (CommentLoadState == CommentLoadState.EmptyList)
            {
                CommentLoadState = CommentLoadState.Loaded;
            }
            if (IsInTop)
            {
                ItemsSource.HandleRange(new[] { comment });
            }
            else
            {
                NewComments.Add(comment);
                RaisePropertyChanged(nameof(NewComments));
            }
        }

        /// <summary>
        /// Returns early when ItemsSource is null or empty, even if the comment is queued in
        /// NewComments. A shown comment is updated in place. A queued one is replaced by the
        /// received instance, which moves it to the end of NewComments, and no change is raised for
        /// that list.
        /// </summary>
        private void CommentUpdated(object sender, Comment comment)
        {
            if (comment == null || comment.PublicationId != PublicationId)
            {
                return;
            }

            if (ItemsSource == null || ItemsSource.Count == 0)
            {
                return;
            }

            var itemsSourceUpd = ItemsSource.FirstOrDefault(x => x.Id == comment.Id);
            if (itemsSourceUpd != null)
            {
                itemsSourceUpd.Update(comment);
            }
            else
            {
                var newSourceUpd = NewComments.FirstOrDefault(x => x.Id == comment.Id);
                if (newSourceUpd == null)
                {
                    return;
                }

                NewComments.Remove(newSourceUpd);
                NewComments.Add(comment);
            }
        }

        /// <summary>
        /// Requests the photos permission. If it is not granted, the user is offered the system
        /// settings and the flow ends. If it is granted, SendPhoto starts without being awaited.
        /// </summary>
        private async Task ChooseMedia()
        {
            var permissionStatus = await _customPermissionsService.PhotosPermission.RequestAsync();

            if (permissionStatus != PermissionStatus.Granted)
            {
                var confirm = await UserInteractionService.ConfirmAsync(
                    GetText("PhotosPermissionDeniedString"),
                    "",
                    GetText("YesString"),
                    GetText("NoString"));

                if (confirm)
                {
                    _permissionsService.OpenSettings();
                }
                return;
            }

            SendPhoto();
        }

        /// <summary>
        /// Flushes queued comments into ItemsSource, empties the queue, announces the change and
        /// then signals the scroll.
        /// </summary>
        private async Task ScrollToTop()
        {
            if (NewComments.Count > 0)
            {
                await ItemsSource.HandleRange(NewComments);
                NewComments.Clear();
                await RaisePropertyChanged(nameof(NewComments));
            }
            ScrollToTopWithAnimation = true;
        }
        /// <summary>
        /// Receives the view's top-of-list state. Leaving the top only records it. Returning to the
        /// top with queued comments merges them, empties the queue and signals a scroll.
        /// </summary>
        private void ChangeTop(bool isInTop)
        {
            IsInTop = isInTop;
            if (!isInTop)
            {
                return;
            }

            if (NewComments.Count == 0)
            {
                return;
            }

            ItemsSource.HandleRange(NewComments);
            NewComments.Clear();
            RaisePropertyChanged(nameof(NewComments));
            ScrollToTopWithAnimation = true;
        }

        private async Task OpenMemberProfile(CommentUser user)
        {
            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(
                new ViewModelParameter(user.ToUserProfileViewModelParameter()));
        }

        /// <summary>
        /// The member must exist locally before a chat is opened; if creating the user fails, an
        /// alert is shown and there is no navigation. Otherwise the personal conversation id for
        /// that user is looked up and passed to the chat with the member id.
        /// </summary>
        private async Task StartPrivateConversation(CommentUser user)
        {
            if (!await Mvx.IoCProvider.Resolve<IUserCreatorService>().CreateUserIfNotExists(user.ToUserProfileViewModelParameter()))
            {
                await AsyncAlertFromResources("CouldntAddUser");
                return;
            }

            var conversationId = await Mvx.IoCProvider.Resolve<IConversationCacheService>().GetPersonalConversationId(user.Id);

            await NavigationService.Navigate<ChatViewModel, ViewModelParameter>(
                new ViewModelParameter(new ChatParameter
                {
                    ConversationId = conversationId,
                    MemberId = user.Id
                }));
        }

        /// <summary>
        /// The comment is removed locally only after the server confirms the delete. Removing the
        /// last one switches the state to EmptyList.
        /// </summary>
        private async Task DeleteMessage(CommentPOCO comment)
        {
            var result = await _commentsControllerService.DeleteComment(PublicationId, comment.Id);

            if (!result)
            {
                await AsyncAlertFromResources("CouldntRemoveComment");
                return;
            }

            ItemsSource.Remove(comment);
            if (ItemsSource.Count == 0)
            {
                CommentLoadState = CommentLoadState.EmptyList;
            }
        }

        /// <summary>
        /// Copies the text extracted from the comment's payload through the platform service.
        /// </summary>
        private void CopyTextMessage(CommentPOCO comment)
        {
            Mvx.IoCProvider.Resolve<IPlatformService>().CopyText(comment.Payload.GetTextString());
        }

        /// <summary>
        /// Detaches the four hub handlers attached in the constructor, so the hub does not keep
        /// calling this view model after it is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            NotificationHubService.OnUpdatePublicationCommentsCount -= UpdatePublicationCommentsCount;
            NotificationHubService.OnCommentAdded -= CommentAdded;
            NotificationHubService.OnCommentDeleted -= CommentDeleted;
            NotificationHubService.OnCommentUpdated -= CommentUpdated;
        }
    }
}
