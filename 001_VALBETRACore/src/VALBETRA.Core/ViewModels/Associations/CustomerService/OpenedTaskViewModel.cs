/*
 * Shows one customer-service task and lets the user subscribe, edit, delete, change its status,
 * and open its photos, comments, author, responsible user and subscribers. Prepare fills the
 * bindable fields from the lightweight SimpleTask in the navigation parameter, then Initialize
 * fetches the FullTask and passes it to InitFullTask, which repeats that fill and adds
 * permissions, attachments, responsible user and place. Notification hub events for subscriber
 * changes and task edits feed back into the same fields when their task id matches this one. The
 * hub handlers are attached in the constructor and detached in OnDestroy.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask;
using VALBETRA.Core.ViewModels.Media;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    public class OpenedTaskViewModel : BaseListViewModel
    {
        private readonly ICustomerServiceApiService _customerServiceApiService;
        private readonly ITaskSubscribeService _taskSubscribeService;
        private readonly ITaskOperationService _taskOperationService;

        #region Models

        /// <summary>
        /// Null until a full task has been loaded. Edit checks it to decide whether to fetch first.
        /// </summary>
        private FullTask _fullTask;
        /// <summary>
        /// Holds the latest task given to InitTask; after InitFullTask it points at the FullTask
        /// itself, so OpenComments passes the richest data available.
        /// </summary>
        private SimpleTask _simpleTask;

        #endregion

        #region Private fields

        /// <summary>
        /// Set in Prepare and again in InitTask; used for every API call and to filter hub events
        /// down to this task.
        /// </summary>
        private string _taskId;
        private string _responsibleUserAvatarUrl;
        private string _responsibleUserName;
        private string _categoryName;
        private string _content;
        private CustomerTaskPriority _priority;
        private CustomerTaskStatus _status;
        private CustomerTaskType _type;
        private bool _subscribed;
        private int _subscribersCount;
        private string _commentsCountString;
        private int _commentsCount;
        private string _subscribersCountString;
        private bool _isHighPriority;
        private bool _canEditTask;
        private bool _canDeleteTask;
        private bool _canNotProceed;
        private bool _canProceed;
        private PlaceType _placeType;
        private string _placeName;
        private bool _showPlace;
        private string _cancelledStatusComment;

        #endregion

        #region Bindable

        public bool Subscribable { get; set; }

        public string CreatedAtString { get; set; }

        public DateTime CreatedAt { get; set; }

        public AuthorData AuthorInformation { get; set; }

        public OpenPublicationFilesInformation FilesInformation { get; set; }

        public string ResponsibleUserAvatarUrl
        {
            get => _responsibleUserAvatarUrl;
            set => SetProperty(ref _responsibleUserAvatarUrl, value);
        }

        public string ResponsibleUserName
        {
            get => _responsibleUserName;
            set => SetProperty(ref _responsibleUserName, value);
        }

        public string CategoryName
        {
            get => _categoryName;
            set => SetProperty(ref _categoryName, value);
        }

        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        /// <summary>
        /// IsHighPriority is recomputed on every set, so the two always agree.
        /// </summary>
        public CustomerTaskPriority Priority
        {
            get => _priority;
            set
            {
                SetProperty(ref _priority, value);
                IsHighPriority = value == CustomerTaskPriority.HIGH;
            }
        }

        public CustomerTaskStatus Status
        {
            get => _status;
            set
            {
                SetProperty(ref _status, value);
            }
        }

        /// <summary>
        /// Recomputes CanEditTask from CanDeleteTask and Status. In InitTask this runs before
        /// Status is assigned, so it reads the status held before that call; InitFullTask
        /// afterwards overwrites CanEditTask with the server's CanEdit.
        /// </summary>
        public CustomerTaskType Type
        {
            get => _type;
            set
            {
                SetProperty(ref _type, value);
                CanEditTask = CanDeleteTask && Status == CustomerTaskStatus.NEW;
            }
        }

        /// <summary>
        /// Both this setter and SubscribersCount rebuild SubscribersCountString, because the text
        /// depends on the pair.
        /// </summary>
        public bool Subscribed
        {
            get => _subscribed;
            set
            {
                SetProperty(ref _subscribed, value);
                SetSubscribersCount();
            }
        }

        public int SubscribersCount
        {
            get => _subscribersCount;
            set
            {
                SetProperty(ref _subscribersCount, value);
                SetSubscribersCount();
            }
        }

        public string CommentsCountString
        {
            get => _commentsCountString;
            set => SetProperty(ref _commentsCountString, value);
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                SetProperty(ref _commentsCount, value);
                // Builds the label as the translated text, a colon and the count, e.g. "<label>:
                // 3".
                CommentsCountString = $"{Resources.Translator.GetText("CommentsCountString")}: {value}";
            }
        }

        public string SubscribersCountString
        {
            get => _subscribersCountString;
            set => SetProperty(ref _subscribersCountString, value);
        }

        public bool IsHighPriority
        {
            get => _isHighPriority;
            set => SetProperty(ref _isHighPriority, value);
        }

        public bool CanEditTask
        {
            get => _canEditTask;
            set => SetProperty(ref _canEditTask, value);
        }

        public bool CanDeleteTask
        {
            get => _canDeleteTask;
            set => SetProperty(ref _canDeleteTask, value);
        }

        public bool CanNotProceed
        {
            get => _canNotProceed;
            set => SetProperty(ref _canNotProceed, value);
        }

        public bool CanProceed
        {
            get => _canProceed;
            set => SetProperty(ref _canProceed, value);
        }

        public PlaceType PlaceType
        {
            get => _placeType;
            set => SetProperty(ref _placeType, value);
        }

        public string PlaceName
        {
            get => _placeName;
            set => SetProperty(ref _placeName, value);
        }

        public bool ShowPlace
        {
            get => _showPlace;
            set => SetProperty(ref _showPlace, value);
        }

        public string CancelledStatusComment
        {
            get => _cancelledStatusComment;
            set => SetProperty(ref _cancelledStatusComment, value);
        }

        #endregion

        #region Commands

        public ICommand SubscribeCommand { get; }

        public ICommand ChooseActionCommand { get; }

        public ICommand EditCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand SelectedPhotoCommand { get; }

        public ICommand OpenSubscribedUsersCommand { get; }

        public ICommand ProceedTaskCommand { get; }

        public ICommand OpenResponsibleUserCommand { get; }

        public ICommand OpenAuthorCommand { get; }

        public ICommand OpenCommentsCommand { get; }

        #endregion

        #region Constructor

        public OpenedTaskViewModel(ICustomerServiceApiService customerServiceApiService,
                                   ITaskSubscribeService taskSubscribeService,
                                   ITaskOperationService taskOperationService)
        {
            _customerServiceApiService = customerServiceApiService;
            _taskSubscribeService = taskSubscribeService;
            _taskOperationService = taskOperationService;

            SubscribeCommand = ServerCommandWrapperService.GetParallelCommand(Subscribe);
            ChooseActionCommand = ServerCommandWrapperService.GetParallelCommand(ChooseAction);
            EditCommand = ServerCommandWrapperService.GetParallelCommand(Edit);
            // Delete is paired with DeleteConfirm, which answers false when deletion isn't
            // permitted or the user declines.
            DeleteCommand = ServerCommandWrapperService.GetWithBusyCommand(Delete, DeleteConfirm);
            SelectedPhotoCommand = ServerCommandWrapperService.GetParallelCommand<PublicationPhotoPOCO>(PhotoSelected);
            ProceedTaskCommand = ServerCommandWrapperService.GetParallelCommand(ProceedTask);
            OpenSubscribedUsersCommand = ServerCommandWrapperService.GetParallelCommand(OpenSubscribedUsers);
            OpenResponsibleUserCommand = ServerCommandWrapperService.GetParallelCommand(OpenResponsibleUser);
            OpenAuthorCommand = ServerCommandWrapperService.GetParallelCommand(OpenAuthor);
            OpenCommentsCommand = ServerCommandWrapperService.GetParallelCommand(OpenComments);

            // These handlers keep this page in step with changes made elsewhere; OnDestroy removes
            // them, otherwise the hub would keep referencing this instance.
            NotificationHubService.OnTaskSubscribersChanged += TaskSubscribersChanged;
            NotificationHubService.OnTaskEdited += TaskEdited;
        }

        #endregion

        #region Prepare

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // SimpleTask may be null, leaving _taskId null; InitTask then returns without touching
            // any field.
            var operationParameter = parameter.Deserialize<OpenTaskViewModelParameter>();

            _taskId = operationParameter.SimpleTask?.Id;

            InitTask(operationParameter.SimpleTask);
        }

        #endregion

        #region Initialize

        public override async Task Initialize()
        {
            // Waits on the base class's Blocker before loading and releases it after the wrapped
            // request completes.
            await Blocker.WaitAsync().ConfigureAwait(false);

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Get full task
                var taskRes = await _customerServiceApiService.GetFullCustomerTask(_taskId);
                // On failure no alert is shown and the fields keep the values Prepare set from the
                // SimpleTask.
                if (!taskRes.OperationSucceeded)
                {
                    return;
                }

                InitFullTask(taskRes.Result);
            });

            // Release locker
            Blocker.Release();
        }

        /// <summary>
        /// Copies the shared task fields into bindable properties; null input is a no-op. Also
        /// called by InitFullTask, so it must stay limited to fields SimpleTask has.
        /// </summary>
        private void InitTask(SimpleTask task)
        {
            if (task == null)
            {
                return;
            }

            _simpleTask = task;

            AuthorInformation = task.AuthorInformation;
            _taskId = task.Id;
            CreatedAt = task.CreatedAt;
            CategoryName = task.CategoryName;
            // ContentHtml wins whenever it is non-null, even if empty; plain Content is used only
            // when ContentHtml is null.
            Content = task.ContentHtml ?? task.Content;
            Priority = task.Priority;
            Type = task.Type;
            Status = task.Status;
            // Subscribed is set before SubscribersCount, so SubscribersCountString is built once
            // with the old count and rebuilt right after with the new one.
            Subscribed = task.Subscribed;
            Subscribable = task.Subscribable;
            SubscribersCount = task.SubscribersCount;
            CommentsCount = task.CommentsCount;
            CancelledStatusComment = task.CancelReason;
            CreatedAtString = DateConvertor.ItemCreatedUpdatedString(task.CreatedAt, "");
        }

        /// <summary>
        /// Runs InitTask first, then overrides permissions with the server's values, so CanEditTask
        /// ends as fullTask.CanEdit regardless of what the Type setter computed.
        /// </summary>
        private void InitFullTask(FullTask fullTask)
        {
            if (fullTask == null)
            {
                return;
            }

            InitTask(fullTask);

            _fullTask = fullTask;
            _simpleTask = fullTask;
            FilesInformation = new OpenPublicationFilesInformation(fullTask.Attachments);
            CanProceed = fullTask.CanProceed;
            // CanNotProceed is kept as the exact inverse of CanProceed for binding.
            CanNotProceed = !fullTask.CanProceed;
            CanDeleteTask = fullTask.CanDelete;
            CanEditTask = fullTask.CanEdit;
            ResponsibleUserAvatarUrl = fullTask.ResponsibleUser?.AvatarLink;
            ResponsibleUserName = fullTask.ResponsibleUser?.UserName?.FullName;

            // FilesInformation is a plain auto-property, so the view is told explicitly that it
            // changed.
            RaisePropertyChanged(nameof(FilesInformation));

            // Place selection takes the first match among apartment name, building name, Internal
            // flag. Example: a task with both an apartment and a building name shows the
            // apartment. With none of them, ShowPlace goes false while PlaceType and PlaceName
            // keep earlier values.
            if (string.IsNullOrEmpty(_fullTask.Apartment?.Name) 
                && string.IsNullOrEmpty(_fullTask.Building?.Name)
                && !_fullTask.Internal)
            {
                ShowPlace = false;

                return;
            }

            if (!string.IsNullOrEmpty(_fullTask.Apartment?.Name))
            {
                ShowPlace = true;
                PlaceType = PlaceType.APARTMENT;
                PlaceName = _fullTask.Apartment.Name;

                return;
            }

            if (!string.IsNullOrEmpty(_fullTask.Building?.Name))
            {
                ShowPlace = true;
                PlaceType = PlaceType.BUILDING;
                PlaceName = _fullTask.Building.Name;

                return;
            }

            if (_fullTask.Internal)
            {
                ShowPlace = true;
                PlaceType = PlaceType.INTERNAL;
                PlaceName = Translator.GetText("CustomerService.Task.Place.Internal");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Updates the UI immediately, before the request: with Subscribed true and 3 subscribers,
        /// the count becomes 2 and then Subscribed turns false. The result of the call isn't
        /// checked; a later subscribers-changed event for this task overwrites both values.
        /// </summary>
        private async Task Subscribe()
        {
            if (!Subscribable)
            {
                return;
            }

            if (Subscribed)
            {
                SubscribersCount--;
            }
            else
            {
                SubscribersCount++;
            }

            Subscribed = !Subscribed;

            // Subscribe to task
            await _taskSubscribeService.Subscribe(_taskId);
        }

        /// <summary>
        /// Hub event handler; events for other tasks are ignored.
        /// </summary>
        private void TaskSubscribersChanged(object sender, SubscribeData subscribeData)
        {
            if (_taskId != subscribeData.TaskId)
            {
                return;
            }

            // Subscribed is set first, then the count, giving the same double rebuild of the text
            // as in InitTask.
            Subscribed = subscribeData.Subscribed;
            SubscribersCount = subscribeData.SubscribersCount;
        }

        /// <summary>
        /// The gallery opens on the tapped photo's index. If Photos is null the index is 0; if the
        /// photo isn't in the list, IndexOf yields -1.
        /// </summary>
        private async Task PhotoSelected(PublicationPhotoPOCO photo)
        {
            // Navigate to image gallery
            await NavigationService.Navigate<ImageGalleryViewModel, ViewModelParameter>(new ViewModelParameter(new ImageGalleryParameter
            {
                Title = CategoryName,
                ImageIds = FilesInformation?.Photos?.Select(x => x.OriginalImageUrl).ToList(),
                SelectedPage = FilesInformation?.Photos?.IndexOf(photo) ?? 0
            }));
        }

        /// <summary>
        /// A null fullTask gives a null Id; it passes the check only when _taskId is also null, and
        /// InitFullTask then returns on the null.
        /// </summary>
        private void TaskEdited(object sender, FullTask fullTask)
        {
            if (_taskId != fullTask?.Id)
            {
                return;
            }

            InitFullTask(fullTask);
        }

        #region Actions

        /// <summary>
        /// Offers only the actions the permission flags allow and does nothing when neither is
        /// allowed.
        /// </summary>
        private void ChooseAction()
        {
            if (!CanEditTask && !CanDeleteTask)
            {
                return;
            }

            var actions = new List<SelectorItem>();
            // Ids start at 0 in display order, so with only delete allowed, delete gets Id 0.
            var actionId = -1;

            if (CanEditTask)
            {
                actions.Add(new SelectorItem
                {
                    Text = GetText("EditString"),
                    Id = ++actionId,
                    Command = EditCommand
                });
            }

            if (CanDeleteTask)
            {
                actions.Add(new SelectorItem
                {
                    Text = GetText("DeleteString"),
                    Id = ++actionId,
                    Command = DeleteCommand
                });
            }

            UserInteractionService.Selector(
                actions,
                selector => MakeChoose(selector),
                GetText("SelectActionString"),
                GetText("CancelString"));
        }

        #endregion

        #region Subscribed users

        /// <summary>
        /// With no subscribers there is nothing to list, so no navigation happens.
        /// </summary>
        private async Task OpenSubscribedUsers()
        {
            if (SubscribersCount == 0)
            {
                return;
            }

            // Navigate to subscribed users
            await NavigationService.Navigate<SubscribedUsersViewModel, ViewModelParameter>(new ViewModelParameter(_taskId));
        }

        #endregion

        #region Edit

        /// <summary>
        /// If the full task hasn't loaded yet, fetches it first and alerts with the error key on
        /// failure. Then chooses the admin editor when the association grants ORDER_MANAGER, else
        /// the user editor; both receive the FullTask in edit mode.
        /// </summary>
        private async Task Edit()
        {
            if (!CanEditTask)
            {
                return;
            }

            if (_fullTask == null)
            {
                var task = await _customerServiceApiService.GetFullCustomerTask(_taskId);
                if (!task.OperationSucceeded)
                {
                    await AsyncAlertFromResources(task.ErrorKey);
                    return;
                }

                InitFullTask(task.Result);
            }

            // If the fetch returned a null result, _fullTask stays null and a null association id
            // goes to the permission check.
            if (AssociationPermissionHelper.PermissionEnabled(_fullTask?.AssociationId, Permission.ORDER_MANAGER))
            {
                // Edit task
                await NavigationService.Navigate<AdminAddEditTaskViewModel, ViewModelParameter>(new ViewModelParameter(new AddTaskViewModelParameter
                {
                    OperationType = OperationType.Edit,
                    Task = _fullTask
                }));
            }
            else
            {
                // Edit task
                await NavigationService.Navigate<UserAddEditTaskViewModel, ViewModelParameter>(new ViewModelParameter(new AddTaskViewModelParameter
                {
                    OperationType = OperationType.Edit,
                    Task = _fullTask
                }));
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// On failure the result value is shown as a resource alert and the page stays open; on
        /// success the page closes.
        /// </summary>
        private async Task Delete()
        {
            var deleteTaskResult = await _taskOperationService.DeleteTask(_taskId);
            if (!deleteTaskResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(deleteTaskResult.Result);

                return;
            }

            await NavigationService.Close(this);
        }

        /// <summary>
        /// Refuses without a prompt when CanDeleteTask is false; otherwise returns the user's
        /// yes/no answer.
        /// </summary>
        private async Task<bool> DeleteConfirm()
        {
            if (!CanDeleteTask)
            {
                return false;
            }

            return await UserInteractionService.ConfirmAsync(
                GetText("CustomerService.Task.DeleteConfirm"),
                okButton: GetText("YesString"),
                cancelButton: GetText("NoString"));
        }
        #endregion

        #region Proceed

        /// <summary>
        /// Passes the current Status so the next page knows the status being changed from.
        /// </summary>
        private async Task ProceedTask()
        {
            if (!CanProceed)
            {
                return;
            }

            //Navigate to proceed task view model
            await NavigationService.Navigate<ProceedTaskViewModel, ViewModelParameter>(new ViewModelParameter(new ProceedTaskViewModelParameter
            {
                TaskId = _taskId,
                Status = Status
            }));
        }

        #endregion

        #region Responsible user click handling

        /// <summary>
        /// When the full task isn't loaded or has no responsible user, the parameter is built from
        /// null.
        /// </summary>
        private async Task OpenResponsibleUser()
        {
            // Navigate to responsible user view
            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(_fullTask?.ResponsibleUser?.ToUserProfileViewModelParameter()));
        }

        #endregion

        #region Author

        private async Task OpenAuthor()
        {
            // Navigate to author view
            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(AuthorInformation?.ToUserProfileViewModelParameter()));
        }

        #endregion

        #region Comments

        /// <summary>
        /// Opens task comments.
        /// </summary>
        private async Task OpenComments()
        {
            await NavigationService.Navigate<TaskCommentsViewModel, ViewModelParameter>(new ViewModelParameter(_simpleTask));
        }

        #endregion

        #endregion

        #region Utils

        /// <summary>
        /// Three cases: not subscribed with 4 subscribers uses the "other" format with 4;
        /// subscribed with 0 or 1 uses the "only me" text; subscribed with 5 uses the "others and
        /// you" format with 4, since the user is subtracted.
        /// </summary>
        private void SetSubscribersCount()
        {
            if (!Subscribed)
            {
                SubscribersCountString = string.Format(Resources.Translator.GetText("CustomerService.SubscribersCountOther"), SubscribersCount.ToString());

                return;
            }

            if (SubscribersCount <= 1)
            {
                SubscribersCountString = Resources.Translator.GetText("CustomerService.SubscribersCountOnlyMe");

                return;
            }

            SubscribersCountString = string.Format(Resources.Translator.GetText("CustomerService.SubscribersCountOtherAndYou"), (SubscribersCount - 1).ToString());
        }

        #endregion

        #region View model lifecycle

        /// <summary>
        /// Detaches the hub handlers attached in the constructor.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            NotificationHubService.OnTaskSubscribersChanged -= TaskSubscribersChanged;
            NotificationHubService.OnTaskEdited -= TaskEdited;
        }

        #endregion
    }
}
