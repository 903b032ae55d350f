/*
 * Shows one publication passed in through navigation, fills bindable properties from it and keeps
 * them current from notification hub events. Prepare stores the deserialized Publication, and
 * Initialize then runs InitPublication before the base initialization. InitPublication copies the
 * publication's fields, sets the screen title, builds the file information, records a view on the
 * server and decides whether the info line shows. The constructor subscribes three hub handlers,
 * and OnDestroy removes the same three; each handler ignores events for other publication ids.
 * Subclasses extend InitPublication and can call CheckCanEdit afterwards to set edit rights, as
 * the announcement view model does.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.ViewModels.Publications.CreatePublication;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.Units.Users.Entities;
using VALBETRA.Core.Units.Users.Services.Abstractions;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALBETRA.Core.ViewModels.Publications.OpenPublication
{
    /// <summary>
    /// Abstract base shared by the opened-publication screens; derived classes add type-specific
    /// data such as likes.
    /// </summary>
    public abstract class BaseOpenPublicationViewModel : BaseViewModel
    {
        #region Services

        protected readonly IPublicationEditingService PublicationEditingService;
        protected readonly IPublicationViewService PublicationViewService;
        protected readonly IProfileService ProfileService;
        protected readonly IDownloadFileService DownloadFileService;

        #endregion Services

        #region Fields

        private PublicationsType _publicationsType;
        private long _endDate;
        private string _creationTime;
        private string _publicationTitle;
        private string _description;
        private bool _canEditPublication;
        private int _commentsCount;
        private bool _commentsEnabled;
        private int _viewsCount;
        private bool _showInfoLine;

        #endregion

        #region Properties

        /// <summary>
        /// Plain auto-property with no change notification, so code that replaces it after binding
        /// must raise PropertyChanged itself, as OnPublicationEdited does.
        /// </summary>
        public OpenPublicationFilesInformation FilesInformation { get; set; }

        /// <summary>
        /// Built from Publication in InitPublication; IsMinePublication reads AuthorId from it, so
        /// authorship checks need it set first.
        /// </summary>
        public AuthorInformation AuthorInformation { get; set; }

        /// <summary>
        /// Set in Prepare from the navigation parameter and replaced when a matching edit event
        /// arrives; every handler and command reads its Id.
        /// </summary>
        protected Publication Publication { get; set; }

        /// <summary>
        /// Virtual so subclasses can turn likes on; the announcement view model overrides it to
        /// always return true.
        /// </summary>
        public virtual bool ShowLikes { get; set; }

        public virtual bool ShowVotesCount { get; set; }

        public PublicationsType PublicationsType
        {
            get => _publicationsType;
            set => SetProperty(ref _publicationsType, value);
        }

        public long EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        public string CreationTime
        {
            get => _creationTime;
            set => SetProperty(ref _creationTime, value);
        }

        public string PublicationTitle
        {
            get => _publicationTitle;
            set => SetProperty(ref _publicationTitle, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public bool CanEditPublication
        {
            get => _canEditPublication;
            set
            {
                // CanDeletePublication is computed from authorship rather than from this field,
                // but it is re-raised here so bindings re-read it whenever edit rights are set.
                SetProperty(ref _canEditPublication, value);
                RaisePropertyChanged(nameof(CanDeletePublication));
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                // The two derived strings have no backing fields, so they are re-raised with each
                // count change.
                SetProperty(ref _commentsCount, value);
                RaisePropertyChanged(nameof(CommentsCountString));
                RaisePropertyChanged(nameof(CommentsCountSimpleString));
            }
        }

        public bool CommentsEnabled
        {
            get => _commentsEnabled;
            set => SetProperty(ref _commentsEnabled, value);
        }

        /// <summary>
        /// Localized label followed by the count, for example the CommentsCountString text plus "
        /// 5" when CommentsCount is 5.
        /// </summary>
        public string CommentsCountString => $"{GetText("CommentsCountString")} {CommentsCount}";

        public string CommentsCountSimpleString => CommentsCount.ToString();

        public int ViewsCount
        {
            get => _viewsCount;
            set
            {
                SetProperty(ref _viewsCount, value);
                RaisePropertyChanged(nameof(ViewsCountString));
                RaisePropertyChanged(nameof(ViewsCountSimpleString));
            }
        }

        public string ViewsCountString => $"{GetText("ViewsCountString")} {ViewsCount}";

        public string ViewsCountSimpleString => ViewsCount.ToString();

        /// <summary>
        /// Deleting depends only on authorship, while edit rights come from CheckCanEdit and may
        /// differ in subclasses.
        /// </summary>
        public bool CanDeletePublication => IsMinePublication;

        /// <summary>
        /// Compares the publication's author id with the signed-in profile's id; with no loaded
        /// profile the right side is null.
        /// </summary>
        protected bool IsMinePublication => AuthorInformation.AuthorId == ProfileService.Profile?.Id;

        public bool ShowInfoLine
        {
            get => _showInfoLine;
            set => SetProperty(ref _showInfoLine, value);
        }

        #endregion

        #region Commands

        public ICommand IosEditCommand { get; }

        public ICommand EditCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand OpenAuthorProfileCommand { get; }

        public ICommand SelectedPhotoCommand { get; }

        public ICommand DocumentSelectedCommand { get; }

        public ICommand OpenCommentsCommand { get; }

        public ICommand OpenViewedUsersCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// The permissions service parameter is accepted here but not stored.
        /// </summary>
        protected BaseOpenPublicationViewModel(
            IProfileService profileService,
            IPublicationEditingService publicationEditingService,
            IPublicationViewService publicationViewService,
            IPermissionsService permissionsService,
            IDownloadFileService downloadFileService
            )
        {
            PublicationEditingService = publicationEditingService;
            PublicationViewService = publicationViewService;
            ProfileService = profileService;
            DownloadFileService = downloadFileService;

            // These three subscriptions are mirrored by the three removals in OnDestroy.
            NotificationHubService.OnPublicationEdited += OnPublicationEdited;
            NotificationHubService.OnPublicationViewsCountChanged += PublicationViewsCountChanged;
            NotificationHubService.OnUpdatePublicationCommentsCount += UpdatePublicationCommentsCount;

            IosEditCommand = ServerCommandWrapperService.GetParallelCommand(IosEdit);
            EditCommand = ServerCommandWrapperService.GetParallelCommand(Edit);
            // Delete is paired with DeleteConfirm, which returns false for non-authors and
            // otherwise asks the user to confirm.
            DeleteCommand = ServerCommandWrapperService.GetWithBusyCommand(Delete, DeleteConfirm);
            OpenAuthorProfileCommand = ServerCommandWrapperService.GetParallelCommand(OpenAuthorProfile);
            // DroidSelectionError is given as the error action and shows the FailedGetFile alert.
            DocumentSelectedCommand = ServerCommandWrapperService.GetWithBusyCommand<PublicationFilePOCO>(DocumentSelected, errorAction: DroidSelectionError);
            SelectedPhotoCommand = ServerCommandWrapperService.GetParallelCommand<PublicationPhotoPOCO>(PhotoSelected);
            OpenCommentsCommand = ServerCommandWrapperService.GetParallelCommand(OpenComments);
            OpenViewedUsersCommand = ServerCommandWrapperService.GetParallelCommand(OpenViewedUsers);
        }

        #endregion

        #region Overrides

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // Everything after this point reads Publication, so Prepare must run before
            // Initialize.
            var navigationParameter = parameter.Deserialize<OpenPublicationParameter>();
            Publication = navigationParameter.Publication;
        }

        public override async Task Initialize()
        {
            // Properties are filled before base initialization so they already hold the
            // publication's values when it runs.
            await InitPublication();
            await base.Initialize();
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Async void because it is an event handler; its work runs inside the command wrapper.
        /// </summary>
        protected virtual async void OnPublicationEdited(object sender, Publication publication)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                async () =>
                {
                    // Null events and events for other publications are dropped, so only the open
                    // publication is refreshed.
                    if (publication == null)
                    {
                        return;
                    }

                    if (Publication.Id != publication.Id)
                    {
                        return;
                    }


                    // Only the publication object, title, description and attachments are
                    // refreshed; type, counts, author and screen title keep their initial values.
                    Publication = publication;
                    PublicationTitle = publication.Title?.Trim();
                    Description = publication.DescriptionHtml;


                    FilesInformation = new OpenPublicationFilesInformation(publication.Attachments);
                    // Needed because FilesInformation raises no notification on its own.
                    await RaisePropertyChanged(nameof(FilesInformation));

                    return;
                }
            );
        }

        #endregion

        #region Init

        /// <summary>
        /// Заполнить вью опубликации
        /// </summary>
        protected virtual async Task InitPublication()
        {
            // The steps run in order inside one wrapped call; later steps depend on earlier ones.
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                async () =>
                {
                    PublicationsType = Publication.Type;
                    EndDate = Publication.EndDate;
                    CreationTime = DateConvertor.AppropriateStringChatList(Publication.CreationDate);
                    AuthorInformation = new AuthorInformation(Publication);
                    PublicationTitle = Publication.Title?.Trim();
                    Description = Publication.DescriptionHtml;
                    ViewsCount = Publication.ViewsCount;
                    CommentsCount = Publication.CommentsCount;
                    CommentsEnabled = Publication.CommentsEnabled;
                    // SetTitles switches on PublicationsType, so it must follow that assignment.
                    SetTitles();
                    // CheckBottomInfoLine reads FilesInformation, so it is built before that call.
                    FilesInformation = new OpenPublicationFilesInformation(Publication.Attachments);
                    // ViewPublication is async void and not awaited, so the server view call
                    // proceeds while initialization continues.
                    ViewPublication();
                    CheckBottomInfoLine();
                    return;
                }
            );
        }

        /// <summary>
        /// The info line shows when there are documents, or when there are no photos and either the
        /// plain description is non-blank or the publication is a vote. Example: no documents,
        /// description "Hi", Photos null gives true; a voting publication with photos and no
        /// documents gives false.
        /// </summary>
        protected void CheckBottomInfoLine()
        {
            // With Documents null the lifted comparison is false, so null is handled like an empty
            // list.
            if (FilesInformation.Documents?.Count() > 0)
            {
                ShowInfoLine = true;
            }
            else
            {
                // Checks the plain Description field, not the DescriptionHtml shown on screen.
                if (!string.IsNullOrWhiteSpace(Publication.Description) 
                    && FilesInformation.Photos == null)
                {
                    ShowInfoLine = true;
                }
                else
                {
                    if(PublicationsType == PublicationsType.VOTING && FilesInformation.Photos == null)
                    {
                        ShowInfoLine = true;
                    }
                    else
                    {
                        ShowInfoLine = false;
                    }
                }
            }
        }

        /// <summary>
        /// Отметить, можно ли редактировать публикацию
        /// </summary>
        protected virtual void CheckCanEdit()
        {
            // Not called in this class; a subclass calls it once AuthorInformation has been set.
            CanEditPublication = IsMinePublication;
        }

        /// <summary>
        /// Проставить заголовки в зависимости от типа публикации
        /// </summary>
        private void SetTitles()
        {
            // Unknown types fall to the default branch and leave Title unchanged.
            switch (PublicationsType)
            {
                case PublicationsType.ANNOUNCEMENT:
                    Title = GetText("AnnouncementString");
                    break;
                case PublicationsType.DISCUSSION:
                    Title = GetText("DiscussionString");
                    break;
                case PublicationsType.POLL:
                    Title = GetText("PollString");
                    break;
                case PublicationsType.VOTING:
                    Title = GetText("VotingString");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Фиксиует просмотр публикации на сервере
        /// </summary>
        private async void ViewPublication()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(
                    async () =>
                    {
                        // The server call runs on a pool thread through Task.Run inside the
                        // wrapper.
                        await Task.Run(async () => await PublicationViewService.ViewPublication(Publication.Id));
                    }
            );
        }

        /// <summary>
        /// Получение изменения количества просмотров
        /// </summary>
        private void PublicationViewsCountChanged(
            object sender, PublicationViews publicationViews)
        {
            // A null event yields null from the null-conditional, which never equals the id, so it
            // returns early.
            if (publicationViews?.PublicationId != Publication.Id)
            {
                return;
            }

            ViewsCount = publicationViews.ViewsCount;
        }

        /// <summary>
        /// Обновить количество комментариев у публикации
        /// </summary>
        private void UpdatePublicationCommentsCount(
            object sender, PublicationCommentsCount publicationCommentsCount)
        {
            // Same null and id filter as the views handler.
            if(publicationCommentsCount?.PublicationId != Publication.Id)
            {
                return;
            }

            CommentsCount = publicationCommentsCount.Count;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Показать селектор с редактированием для ios
        /// </summary>
        private void IosEdit()
        {
            // An author with edit rights gets Edit with id 0 and Delete with id 1; anyone else
            // gets only Delete with id 0, and DeleteConfirm then refuses non-authors.
            var selectorItems = new List<SelectorItem>();

            if (CanDeletePublication && CanEditPublication)
            {
                selectorItems.Add(new SelectorItem
                {
                    Text = GetText("EditString"),
                    Id = 0,
                    Command = EditCommand
                });

                selectorItems.Add(new SelectorItem
                {
                    Text = GetText("DeleteString"),
                    Id = 1,
                    Command = DeleteCommand
                });
            }
            else
            {
                selectorItems.Add(new SelectorItem
                {
                    Text = GetText("DeleteString"),
                    Id = 0,
                    Command = DeleteCommand
                });
            }

            UserInteractionService.Selector(
                selectorItems,
                selector => { MakeChoose(selector, null); },
                GetText("SelectActionString"),
                GetText("CancelString")
            );
        }

        /// <summary>
        /// Открыть внешний файл
        /// </summary>
        /// <param name="file"></param>
        private async Task<bool> DocumentSelected(PublicationFilePOCO file)
        {
            // On a failed check or download the method returns false, with no file opened.
            var downloadPath = await DownloadFileService.TryCheckFileAndDownload(file.FileLink, file.Name);

            if (!downloadPath.OperationSucceeded)
            {
                return false;
            }

            // The open-file service is resolved from the container at call time instead of being
            // injected.
            var openFileService = Mvx.IoCProvider.Resolve<IOpenFileService>();

            openFileService.OpenFile(downloadPath.Result, file.Name);

            return true;
        }

        /// <summary>
        /// Ошибка при выборе файла (Android)
        /// </summary>
        private async Task DroidSelectionError()
        {
            await AsyncAlertFromResources("FailedGetFile");
        }

        /// <summary>
        /// Открыть галлерею с фоткой
        /// </summary>
        /// <param name="photo"></param>
        private async Task PhotoSelected(PublicationPhotoPOCO photo)
        {
            // The gallery receives all photo URLs and the tapped photo's index; tapping the third
            // photo gives SelectedPage 2. If Photos is null the index falls back to 0, and IndexOf
            // gives -1 for a photo not in the list.
            await NavigationService.Navigate<ImageGalleryViewModel, ViewModelParameter>(new ViewModelParameter(new ImageGalleryParameter()
            {
                Title = PublicationTitle,
                ImageIds = FilesInformation?.Photos?.Select(x => x.OriginalImageUrl).ToList(),
                SelectedPage = FilesInformation?.Photos?.IndexOf(photo) ?? 0
            }));
        }

        /// <summary>
        /// Открыть экран редактирования
        /// </summary>
        private async Task Edit()
        {
            // Repeats the edit-rights check because the command itself runs for anyone.
            if (!CanEditPublication)
            {
                return;
            }

            await NavigationService.Navigate<CreatePublicationViewModel, ViewModelParameter>(new ViewModelParameter(new CreatePublicationOperationParameter
            {
                Publication = Publication,
                PublicationsType = PublicationsType,
                OperationType = OperationType.Edit,
            }));
        }

        /// <summary>
        /// Удалить публикацию
        /// </summary>
        private async Task Delete()
        {
            // Deletion is a status change to DELETED; on failure the returned Result is used as
            // the alert's resource key and the screen stays open.
            var removeChangeResult = await PublicationEditingService.ChangeStatus(
                Publication.Id, PublicationStatus.DELETED);

            if (!removeChangeResult.OperationSucceeded)
            {
                await AsyncAlertFromResources(removeChangeResult.Result);
                return;
            }

            // The screen closes only after the server confirms the change.
            await NavigationService.Close(this);
        }

        /// <summary>
        /// Подтверждение удаления публикации
        /// </summary>
        private async Task<bool> DeleteConfirm()
        {
            // Non-authors get false without a prompt.
            if (!CanDeletePublication)
            {
                return false;
            }

            return await UserInteractionService.ConfirmAsync(GetText("AreYouSureYouWantToDeleteThePublicationString"), "", GetText("YesString"), GetText("NoString"), true);
        }

        /// <summary>
        /// Открыть профайл автора
        /// </summary>
        private async Task OpenAuthorProfile()
        {
            // An empty or null author id makes the command do nothing.
            if (string.IsNullOrEmpty(AuthorInformation.AuthorId))
            {
                return;
            }

            UserProfileViewModelParameter userParameter;

            // Prefers the cached user; otherwise a minimal parameter is built from the id, full
            // name and photo URL held on the publication.
            var cachedUser = await Mvx.IoCProvider.Resolve<IUsersCacheService>()
                .GetUser(AuthorInformation.AuthorId);
            if (cachedUser == null)
            {
                userParameter = new UserProfileViewModelParameter
                {
                    Id = AuthorInformation.AuthorId,
                    FirstName = AuthorInformation.AuthorFullName,
                    AvatarLink = AuthorInformation.AuthorFullPhotoUrl
                };
            }
            else
            {
                userParameter = new UserProfileViewModelParameter(cachedUser);
            }

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(userParameter));
        }

        /// <summary>
        /// Открыть комментарии
        /// </summary>
        private async Task OpenComments()
        {
            await NavigationService
                .Navigate<PublicationCommentViewModel, ViewModelParameter>(new ViewModelParameter(Publication.Id));
        }

        private async Task OpenViewedUsers()
        {
            await NavigationService
                .Navigate<PublicationViewedUsersViewModel, ViewModelParameter>(new ViewModelParameter(Publication.Id));
        }

        #endregion

        #region Destroy

        /// <summary>
        /// Removes the three handlers added in the constructor.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            NotificationHubService.OnPublicationEdited -= OnPublicationEdited;
            NotificationHubService.OnPublicationViewsCountChanged -= PublicationViewsCountChanged;
            NotificationHubService.OnUpdatePublicationCommentsCount -= UpdatePublicationCommentsCount;
        }

        #endregion
    }
}
