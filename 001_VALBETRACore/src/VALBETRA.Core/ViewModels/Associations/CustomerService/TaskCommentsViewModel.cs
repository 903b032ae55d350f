/*
 * Shows the comments of one task as a paged list and lets the user add a comment, edit one, or
 * copy one. Prepare stores the SimpleTask whose Id every request uses. FillItemsSourceTask
 * replaces the list with page 0, and LoadMore appends further pages; both hold Blocker while they
 * change CurrentPage and CanLoadMore. CommentLoadState drives the view and decides whether
 * SyncData fetches again. SendTextMessage edits a comment when EditingCommentId is set and adds
 * one otherwise, and both the comment menu and MenuActionCommentMessage end in MenuAction, which
 * starts editing or copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using Extend;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Units.Associations;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Messages;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Messenger;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    public class TaskCommentsViewModel : BaseListViewModel
    {
        private readonly ITaskOperationService _taskOperationService;
        private readonly IProfileService _profileService;
        public override string Title => GetText("CommentsTitle");

        public TaskCommentsViewModel(ITaskOperationService taskOperationService, IProfileService profileService)
        {
            _taskOperationService = taskOperationService;
            _profileService = profileService;

            SendTextMessageCommand = ServerCommandWrapperService.GetWithBusyCommand(SendTextMessage, SendMessagePreCheck, SendMessageError);
            CloseEditCommand = ServerCommandWrapperService.GetParallelCommand(CloseEditing);

            ShowMessageMenuCommand =
                ServerCommandWrapperService.GetParallelCommand<TaskCommentPOCO>(ShowMessageMenu);

            // Menu actions can also arrive as messenger messages, and they take the same path as
            // the in-page menu. The returned token is kept in Subscriptions because an MvvmCross
            // subscription lasts only while its token is referenced.
            Subscriptions.Add(Messenger
                .Subscribe<MenuActionCommentMessage>(msg => MenuAction(msg.ActionType, msg.Message)));
        }

        public ICommand ShowMessageMenuCommand { get; }

        public ICommand SendTextMessageCommand { get; }

        public ICommand CloseEditCommand { get; }
        
        public MvxObservableCollection<TaskCommentPOCO> ManagedItemsSource =>
            ItemsSource as MvxObservableCollection<TaskCommentPOCO>;


        private CommentLoadState _commentLoadState = CommentLoadState.Loaded;
        public CommentLoadState CommentLoadState
        {
            get => _commentLoadState;
            set => SetProperty(ref _commentLoadState, value);
        }

        private string _commentText;
        public string CommentText
        {
            get => _commentText;
            set => SetProperty(ref _commentText, value);
        }

        /// <summary>
        /// Non-null while a comment is being edited; SendTextMessage uses it to choose edit over
        /// add, and CloseEditing clears it.
        /// </summary>
        public string EditingCommentId { get; set; }

        private string _editingCommentText;
        public string EditingCommentText
        {
            get => _editingCommentText;
            set => SetProperty(ref _editingCommentText, value);
        }

        private SimpleTask _simpleTask;

        private bool _scrollToTopWithAnimation = true;

        public bool ScrollToTopWithAnimation
        {
            get => _scrollToTopWithAnimation;
            set
            {
                // Unlike SetProperty, this raises PropertyChanged on every set, so assigning true
                // again still notifies the view after each new comment.
                _scrollToTopWithAnimation = value;
                RaisePropertyChanged(nameof(ScrollToTopWithAnimation));
            }
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            _simpleTask = parameter.Deserialize<SimpleTask>();
        }

        /// <summary>
        /// Only an earlier failed load triggers a fetch; a loaded or empty list is left as it is.
        /// </summary>
        protected override async Task SyncData()
        {
            if (CommentLoadState == CommentLoadState.ErrorLoading)
            {
                await FillItemsSourceTask();
            }
        }

        protected override async Task FillItemsSourceTask()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                CurrentPage = 0;

                // Without a task there is nothing to ask for, so the list is reported as empty.
                if (_simpleTask == null)
                {
                    CommentLoadState = CommentLoadState.EmptyList;
                    return;
                }

                // The first page asks for 20 comments.
                var result = await _taskOperationService.GetComments(_simpleTask.Id, 0, 20);

                // On failure a list already on screen stays visible. The error state, which
                // SyncData retries on, is set only when there is nothing to show.
                if (!result.OperationSucceeded)
                {
                    if (ItemsSource == null || ItemsSource.Count == 0)
                    {
                        CommentLoadState = CommentLoadState.ErrorLoading;
                    }
                    return;
                }

                if (result.Result.Content.Count == 0)
                {
                    ItemsSource?.Clear();
                    CommentLoadState = CommentLoadState.EmptyList;
                }
                else
                {
                    CommentLoadState = CommentLoadState.Loaded;
                }

                // After page 0, CurrentPage is 1 for the next LoadMore. With CurrentLimit 20, a
                // first page of 20 leaves CanLoadMore true and a page of 5 sets it false. An empty
                // result still replaces ItemsSource with an empty collection.
                CurrentPage++;
                ItemsSource = new MvxObservableCollection<TaskCommentPOCO>(result.Result.Content.Select(x =>
                    new TaskCommentPOCO(x, _profileService.Profile?.Id)));
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });

            // A state still at Initialization here means no branch above set it, so it becomes
            // ErrorLoading, which SyncData treats as a cue to fetch again.
            if (CommentLoadState == CommentLoadState.Initialization)
            {
                CommentLoadState = CommentLoadState.ErrorLoading;
            }

            IsLoading = false;
            Blocker.Release();
        }

        protected override async Task LoadMore()
        {
            await Blocker.WaitAsync().ConfigureAwait(false);
            IsMoreLoading = true;

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (!CanLoadMore)
                {
                    return;
                }

                // Requests page CurrentPage. A failure returns before the increment, so the same
                // page is requested again next time.
                var result = await _taskOperationService.GetComments(_simpleTask.Id, CurrentPage, CurrentLimit);

                if (!result.OperationSucceeded)
                {
                    return;
                }

                CurrentPage++;
                ManagedItemsSource.AddRange(result.Result.Content.Select(x =>
                    new TaskCommentPOCO(x, _profileService.Profile?.Id)));
                CanLoadMore = result.Result.Content.Count >= CurrentLimit;
            });

            IsMoreLoading = false;
            Blocker.Release();
        }

        protected override Task ReloadData() => Initialize();
        
        
        private async Task<bool> SendTextMessage()
        {
            // The input is cleared before the request and restored from the trimmed text if the
            // request fails, so the user does not lose what they typed.
            string text = CommentText.Trim();
            CommentText = string.Empty;

            if (!EditingCommentId.IsNullOrEmpty())
            {
                var result = await _taskOperationService.EditComment(EditingCommentId, text);

                // An edit failure shows its own alert, keyed by the error the service returned,
                // and still returns true.
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.ErrorKey);
                    CommentText = text;
                    return true;
                }

                // The comment with the returned id is updated in place, and nothing changes if it
                // is not in the list. Leaving edit mode makes the next send an add.
                ManagedItemsSource?.FirstOrDefault(x => x.Id == result.Result.Id)?.Update(result.Result);
                CloseEditing();

                return true;
            }
            else
            {
                var result = await _taskOperationService.AddComment(_simpleTask.Id, text);

                // An add failure returns false without an alert of its own, unlike the edit path.
                if (!result.OperationSucceeded)
                {
                    CommentText = text;
                    return false;
                }

                var temp = new TaskCommentPOCO(result.Result, _profileService.Profile?.Id);

                // The first comment on an empty screen creates the collection. Otherwise the new
                // comment goes to index 0, the top, which is why the view is asked to scroll there
                // and the state leaves EmptyList.
                if (ManagedItemsSource == null)
                {
                    ItemsSource = new MvxObservableCollection<TaskCommentPOCO>() {temp};
                }
                else
                {
                    ManagedItemsSource.Insert(0, temp);
                }

                ScrollToTopWithAnimation = true;
                CommentLoadState = CommentLoadState.Loaded;
                return true;
            }
        }

        private async Task<bool> SendMessagePreCheck()
        {
            // Blank or whitespace-only input is wiped, and the send stops without a message.
            if (string.IsNullOrWhiteSpace(CommentText))
            { 
                CommentText = string.Empty;
                return false;
            }

            // The limit is checked on the untrimmed text, so 2049 characters are refused with an
            // alert even if some are surrounding spaces.
            if (CommentText.Length > 2048)
            {
                await AsyncAlertFromResources(GetText("WrongMessageLength"), GetText("ErrorString"));
                return false;
            }

            return true;
        }

        private async Task SendMessageError()
        {
            await AsyncAlertFromResources("CouldntAddComment");
        }

        private void CloseEditing()
        {
            EditingCommentId = null;
            EditingCommentText = null;
        }

        private async Task ShowMessageMenu(TaskCommentPOCO comment)
        {
            // A comment with no allowed actions opens no menu.
            List<ActionTypeEnum> actions = comment.ActionsForComment;

            if (actions.Count == 0)
            {
                return;
            }

            // The menu page returns the chosen action; a null result, or null after deserializing,
            // means nothing was chosen.
            ActionTypeEnum? actionType = (await NavigationService
                    .Navigate<MessageMenuViewModel, ViewModelParameter, ViewModelResult>(
                        new ViewModelParameter(actions)))?
                .Deserialize<ActionTypeEnum>();

            if (actionType == null)
            {
                return;
            }

            MenuAction((ActionTypeEnum) actionType, comment);
        }


        private void MenuAction(ActionTypeEnum actionType, TaskCommentPOCO comment)
        {
            // Only Copy and Edit are handled here, and any other action type does nothing.
            switch (actionType)
            {
                case ActionTypeEnum.Copy:
                    CopyComment(comment);
                    break;
                case ActionTypeEnum.Edit:
                    // Edit mode stores the id for SendTextMessage and loads the comment text into
                    // EditingCommentText and the input box.
                    EditingCommentId = comment.Id;
                    EditingCommentText = comment.Comment;
                    CommentText = comment.Comment;
                    break;
            }
        }


        private void CopyComment(TaskCommentPOCO comment)
        {
            // The platform service is resolved from the IoC container at call time rather than
            // injected.
            Mvx.IoCProvider.Resolve<IPlatformService>().CopyText(comment.Comment);
        }
    }
}
