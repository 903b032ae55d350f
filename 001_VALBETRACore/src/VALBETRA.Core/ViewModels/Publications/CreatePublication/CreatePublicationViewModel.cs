/*
 * Gathers the fields of a new or edited publication, checks them and sends them to the creation or
 * the editing service. Prepare reads the operation parameter first. Initialize then either fills
 * the fields from the existing publication or loads the groups allowed for the type and picks the
 * first one. Variants, photos and files live in observable collections; a photo goes into its list
 * and starts uploading as soon as it is picked, and the messenger subscriptions made in the
 * constructor handle deleting and resending from the item views. Save runs Validate first and
 * closes the screen only when the server call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Publications.Comparers;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Helpers;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Publications.CreatePublication
{
    /// <summary>
    ///     Creating or editing an announcement, discussion, poll or voting
    /// </summary>
    public class CreatePublicationViewModel : BaseFilePickerViewModel
    {
        /// <summary>
        /// Cap on attached photos; CheckShowPhotos turns it into the remaining count, so with 3
        /// photos MaxPhotosCount becomes 5.
        /// </summary>
        private const int MaxPhotos = 8;
        /// <summary>
        /// Polls and votings need at least this many variants; Validate rejects a list with fewer.
        /// </summary>
        private const int MinVariantsCount = 2;

        private readonly IPublicationCreationService _publicationCreationService;
        private readonly IPublicationEditingService _publicationEditingService;
        private readonly IPublicationActionsService _publicationActionsService;
        private readonly IPublicationAllowedVotingTypeService _publicationAllowedVotingTypeService;
        private readonly IVariantsService _variantsService;
        private readonly IFilesSendService _filesSendService;
        private readonly IFileStoreService _fileStoreService;
        private readonly IImageSizeService _imageSizeService;

        private OperationType _operationType;
        private Publication _publication;
        private List<ShortGroupView> _groups;
        private PublicationsType _publicationsType;
        private string _publicationTitle;
        private string _description;
        private string _selectedGroupId;
        private string _selectedGroupName;
        /// <summary>
        /// The default end date is midnight seven days from today; Validate rejects it only once it
        /// is at or before the current time.
        /// </summary>
        private DateTime _endDate = DateTime.Today.AddDays(7);
        private List<VotingType> _votingTypes;
        private VotingType? _selectedVotingType;
        private bool _showPhotos;
        private bool _showFiles;

        public CreatePublicationViewModel(IPublicationCreationService publicationCreationService,
            IPublicationEditingService publicationEditingService, IPublicationActionsService publicationActionsService,
            IPublicationAllowedVotingTypeService publicationAllowedVotingTypeService, IVariantsService variantsService,
            IFilesSendService filesSendService, IFileStoreService fileStoreService, IImageSizeService imageSizeService)
        {
            _publicationCreationService = publicationCreationService;
            _publicationEditingService = publicationEditingService;
            _publicationActionsService = publicationActionsService;
            _publicationAllowedVotingTypeService = publicationAllowedVotingTypeService;
            _variantsService = variantsService;
            _filesSendService = filesSendService;
            _fileStoreService = fileStoreService;
            _imageSizeService = imageSizeService;

            SaveCommand = ServerCommandWrapperService.GetParallelCommand(Save);
            SelectGroupCommand = ServerCommandWrapperService.GetParallelCommand(SelectGroup);
            AddVariantCommand = ServerCommandWrapperService.GetParallelCommand(AddVariant);
            EditVariantCommand = ServerCommandWrapperService.GetParallelCommand<ShortVariantPOCO>(EditVariant);

            // Each subscription goes into the base class list, so OnDestroy disposes it when the
            // view finishes.
            Subscriptions.Add(Messenger.Subscribe<DeleteVariantMessage>(async msg =>
            {
                await DeleteVariant(msg.Variant);
            }));

            // After a removal the cell sizes are recalculated and CheckShowPhotos runs, which also
            // frees one photo slot.
            Subscriptions.Add(Messenger.Subscribe<DeletePhotoMessage>(msg =>
            {
                PhotosItemsSource.Remove(msg.Photo);
                PublicationPhotosHelper.CalculateCellSizes(PhotosItemsSource);
                CheckShowPhotos();
            }));

            Subscriptions.Add(Messenger.Subscribe<DeleteFileMessage>(msg =>
            {
                FilesItemsSource.Remove(msg.File);
                CheckShowFiles();
            }));

            // ResendPhoto ignores photos that are still uploading or did not fail, so only failed
            // uploads are retried.
            Subscriptions.Add(Messenger.Subscribe<ResendPhotoMessage>(async msg =>
            {
                await ResendPhoto(msg.Photo);
            }));
        }

        #region Properties

        /// <summary>
        /// While editing, every type shows the same title; otherwise the type picks the text, and
        /// any type other than the three named gets the voting title.
        /// </summary>
        public override string Title => IsEditing
            ? GetText("EditPublicationString")
            : _publicationsType switch
            {
                PublicationsType.ANNOUNCEMENT => GetText("AnnouncementString"),
                PublicationsType.DISCUSSION => GetText("DiscussionString"),
                PublicationsType.POLL => GetText("PollString"),
                _ => GetText("VotingString")
            };

        public override bool AllowMultipleSelection => true;

        public bool IsEditing => _operationType == OperationType.Edit;

        /// <summary>
        /// Both ShowVariants and ShowEndDate are computed from the type, so setting it raises their
        /// change notifications too.
        /// </summary>
        public PublicationsType PublicationsType
        {
            get => _publicationsType;
            private set
            {
                SetProperty(ref _publicationsType, value);
                RaisePropertyChanged(nameof(ShowVariants));
                RaisePropertyChanged(nameof(ShowEndDate));
            }
        }

        public string PublicationTitle
        {
            get => _publicationTitle;
            // Titles over 100 characters are cut before storing, so a pasted 150-character title
            // keeps its first 100.
            set => SetProperty(ref _publicationTitle, value?.Length > 100 ? value.Substring(0, 100) : value);
        }

        public string Description
        {
            get => _description;
            // Same rule as the title with a 2048-character limit; null stays null.
            set => SetProperty(ref _description, value?.Length > 2048 ? value.Substring(0, 2048) : value);
        }

        public string SelectedGroupId
        {
            get => _selectedGroupId;
            private set => SetProperty(ref _selectedGroupId, value);
        }

        public string SelectedGroupName
        {
            get => _selectedGroupName;
            private set => SetProperty(ref _selectedGroupName, value);
        }

        /// <summary>
        ///     Polls and votings end at this date; set when the publication is created
        /// </summary>
        public DateTime EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        /// <summary>
        /// The end date is only offered when creating a poll or voting; in edit mode it is neither
        /// shown nor sent by Save.
        /// </summary>
        public bool ShowEndDate => !IsEditing && (_publicationsType == PublicationsType.POLL || _publicationsType == PublicationsType.VOTING);

        public bool ShowVariants => _publicationsType == PublicationsType.POLL || _publicationsType == PublicationsType.VOTING;

        public List<VotingType> VotingTypes
        {
            get => _votingTypes;
            private set
            {
                SetProperty(ref _votingTypes, value);
                RaisePropertyChanged(nameof(ShowVotingTypes));
            }
        }

        /// <summary>
        /// The voting type choice appears only when creating a voting whose group allows more than
        /// one type; with a single allowed type, SetGroup picks it without asking.
        /// </summary>
        public bool ShowVotingTypes => !IsEditing && _publicationsType == PublicationsType.VOTING && VotingTypes?.Count > 1;

        public VotingType? SelectedVotingType
        {
            get => _selectedVotingType;
            set => SetProperty(ref _selectedVotingType, value);
        }

        public MvxObservableCollection<ShortVariantPOCO> VariantsItemsSource { get; } = new MvxObservableCollection<ShortVariantPOCO>();

        public MvxObservableCollection<PublicationPhotoPOCO> PhotosItemsSource { get; } = new MvxObservableCollection<PublicationPhotoPOCO>();

        public MvxObservableCollection<PublicationFilePOCO> FilesItemsSource { get; } = new MvxObservableCollection<PublicationFilePOCO>();

        public bool ShowPhotos
        {
            get => _showPhotos;
            set => SetProperty(ref _showPhotos, value);
        }

        public bool ShowFiles
        {
            get => _showFiles;
            set => SetProperty(ref _showFiles, value);
        }

        public ICommand SaveCommand { get; }
        public ICommand SelectGroupCommand { get; }
        public ICommand AddVariantCommand { get; }
        public ICommand EditVariantCommand { get; }

        #endregion

        #region Lifecycle

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            // The publication type comes from the existing publication when one is passed,
            // otherwise from the parameter's own type field.
            var operation = parameter.Deserialize<CreatePublicationOperationParameter>();
            _operationType = operation.OperationType;
            _publication = operation.Publication;
            PublicationsType = operation.Publication?.Type ?? operation.PublicationsType;
        }

        public override async Task Initialize()
        {
            // In edit mode the fields are copied from the publication and _groups is never loaded,
            // so SelectGroup returns at once and the group cannot change.
            if (IsEditing && _publication != null)
            {
                PublicationTitle = _publication.Title;
                Description = _publication.Description;
                SelectedGroupId = _publication.GroupId;
                SelectedGroupName = _publication.GroupName;
                SelectedVotingType = _publication.VotingType;

                if (_publication.Variants != null)
                    VariantsItemsSource.AddRange(_publication.Variants.Select(x => new ShortVariantPOCO(x)));

                if (_publication.Attachments != null)
                {
                    // Attachments are split by document type: images go to the photo list,
                    // everything else to the file list.
                    PhotosItemsSource.AddRange(_publication.Attachments.Where(x => x.DocumentType == DocumentType.IMG).Select(x => new PublicationPhotoPOCO(x)));
                    FilesItemsSource.AddRange(_publication.Attachments.Where(x => x.DocumentType != DocumentType.IMG).Select(x => new PublicationFilePOCO(x)));
                }
            }
            else
            {
                // When creating, the first allowed group is preselected; a null or empty list
                // leaves no group, which Validate then reports.
                _groups = await _publicationActionsService.GetGroupsForCreatePublication(_publicationsType);
                var group = _groups?.FirstOrDefault();
                if (group != null)
                    SetGroup(group.Id, group.Name);
            }

            // Runs for both branches so the photo layout, the visibility flags and the remaining
            // photo count match the loaded lists.
            PublicationPhotosHelper.CalculateCellSizes(PhotosItemsSource);
            CheckShowPhotos();
            CheckShowFiles();
        }

        #endregion

        #region Groups

        private async Task SelectGroup()
        {
            // There is nothing to choose in edit mode or with fewer than two groups.
            if (IsEditing || _groups == null || _groups.Count < 2)
                return;

            var result = await NavigationService.Navigate<SelectGroupViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new SelectGroupViewModelParameter
                {
                    Groups = _groups,
                    SelectedGroupId = SelectedGroupId
                }));

            // The selector returns a group id; a closed selector with no result, or an id not in
            // _groups, keeps the current group.
            var groupId = result?.Deserialize<string>();
            var group = _groups.FirstOrDefault(x => x.Id == groupId);
            if (group != null)
                SetGroup(group.Id, group.Name);
        }

        private void SetGroup(string groupId, string groupName)
        {
            SelectedGroupId = groupId;
            SelectedGroupName = groupName;

            // Only votings depend on the group, through its allowed voting types.
            if (_publicationsType != PublicationsType.VOTING)
                return;

            VotingTypes = _publicationAllowedVotingTypeService.GetAllowedVotingTypes(groupId);
            // The current voting type is kept when the new group still allows it; otherwise the
            // group's first type is taken, or null when the list is null or empty.
            if (VotingTypes == null || !SelectedVotingType.HasValue || !VotingTypes.Contains(SelectedVotingType.Value))
                SelectedVotingType = VotingTypes?.FirstOrDefault();
        }

        #endregion

        #region Variants

        private async Task AddVariant()
        {
            // The operation type tells the variant page whether the publication already exists;
            // the id is null when creating.
            var variant = await NavigateToVariant(new CreatePublicationVariantOperationParameter
            {
                OperationType = IsEditing ? VariantOperationType.CreateExists : VariantOperationType.CreateNew,
                PublicationId = _publication?.Id
            });

            if (variant != null)
                VariantsItemsSource.Add(new ShortVariantPOCO(variant));
        }

        private async Task EditVariant(ShortVariantPOCO item)
        {
            if (item == null)
                return;

            var variant = await NavigateToVariant(new CreatePublicationVariantOperationParameter
            {
                OperationType = IsEditing ? VariantOperationType.EditExists : VariantOperationType.EditNew,
                PublicationId = _publication?.Id,
                VariantId = item.Id,
                Variant = item.Variant
            });

            // The existing item is updated in place, so it keeps its position in the list.
            if (variant != null)
                item.Update(variant);
        }

        private async Task<Variant> NavigateToVariant(CreatePublicationVariantOperationParameter parameter)
        {
            var result = await NavigationService.Navigate<AddVariantViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(parameter));

            // Null when the variant page closed without a result, and then the callers change
            // nothing.
            return result?.Deserialize<Variant>();
        }

        private async Task DeleteVariant(ShortVariantPOCO item)
        {
            // Items that are not in this list are ignored.
            if (item == null || !VariantsItemsSource.Contains(item))
                return;

            // When editing, the variant is deleted on the server first; on failure result.Result
            // is shown as a text key and the item stays in the list.
            if (IsEditing)
            {
                var result = await _variantsService.DeleteVariant(item.Id);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }
            }

            VariantsItemsSource.Remove(item);
        }

        #endregion

        #region Photos and files

        protected override async Task MultipleItemsError()
        {
            await AsyncAlertFromResources("Publication.ImagesMaxCount");
        }

        protected override void PhotoTaken(string url)
        {
            SendFileToServer(url);
        }

        protected override async Task PhotosTakenAsync(List<string> urls)
        {
            foreach (var url in urls)
            {
                SendFileToServer(url);

                // SendFileToServer is async void and is not awaited, so the loop only pauses
                // briefly before starting the next photo.
                await Task.Delay(5);
            }
        }

        /// <summary>
        /// Files above AppSettings.MaxFileSize are dropped without a message; other photos enter
        /// the list with their measured size, or 0 by 0 when it is unknown, before their upload
        /// starts.
        /// </summary>
        private async void SendFileToServer(string pathToPhoto)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (_fileStoreService.GetFileSize(pathToPhoto) > AppSettings.MaxFileSize)
                    return;

                var size = _imageSizeService.GetImageSize(pathToPhoto);
                var photoPoco = new PublicationPhotoPOCO(pathToPhoto, size?.Width ?? 0, size?.Height ?? 0);
                PhotosItemsSource.Add(photoPoco);
                PublicationPhotosHelper.CalculateCellSizes(PhotosItemsSource);
                CheckShowPhotos();

                await SendPhotoToServer(_filesSendService, photoPoco);
            });
        }

        private async Task ResendPhoto(PublicationPhotoPOCO photo)
        {
            // A photo is sent again only when its last upload failed and no upload is running, so
            // a second tap cannot start two uploads.
            if (photo.IsUploading || !photo.IsError)
                return;

            await SendPhotoToServer(_filesSendService, photo);
        }

        protected override async Task FileTakenAsync(FileResult fileData)
        {
            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                // Unlike photos, other files enter the list only after the server has accepted
                // them, so the file list never holds a failed upload.
                TryResult<Units.Files.Models.File> result = await _filesSendService.AttemptSendFileToServer(fileData);

                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources("FailedUpdateFileString");
                    return;
                }

                FilesItemsSource.Add(new PublicationFilePOCO(result.Result, fileData.FileName));
                CheckShowFiles();
            });
        }

        private void CheckShowFiles()
        {
            ShowFiles = FilesItemsSource.Count > 0;
        }

        private void CheckShowPhotos()
        {
            ShowPhotos = PhotosItemsSource.Count > 0;
            // Remaining photo slots for the picker: 8 minus the photos in the list, whether
            // uploaded, uploading or failed.
            MaxPhotosCount = MaxPhotos - PhotosItemsSource.Count;
        }

        #endregion

        #region Save

        /// <summary>
        ///     Checks the entered data; returns the text key of the first error, or null when the publication can be sent
        /// </summary>
        public string Validate()
        {
            // The order of the checks decides which single error the user sees; photos still
            // uploading block saving before anything else is checked.
            if (PhotosItemsSource.Any(x => x.IsUploading))
                return "PhotoUploadingInProgressTryLater";

            if (string.IsNullOrWhiteSpace(PublicationTitle))
                return "PublicationTitleCanNotBeEmptyString";

            if (string.IsNullOrEmpty(SelectedGroupId))
                return "Publications.Create.Common.GroupsError";

            if (ShowVariants && VariantsItemsSource.Count < MinVariantsCount)
                return "PublicationVariantsCountError";

            // Compares with the current time, so an end date earlier today also fails.
            if (ShowEndDate && EndDate <= DateTime.Now)
                return "PublicationEndDateError";

            return null;
        }

        private async Task Save()
        {
            var error = Validate();
            if (error != null)
            {
                await AsyncAlertFromResources(error);
                return;
            }

            var attachments = new List<PublicationFile>();
            // Photos whose upload failed are left out without a warning; every file is included
            // because files only enter the list after a successful upload.
            attachments.AddRange(PhotosItemsSource.Where(x => !x.IsError).Select(x => x.ToPublicationFile()));
            attachments.AddRange(FilesItemsSource.Select(x => x.ToPublicationFile()));

            // Variants are sent only for polls and votings and the voting type only for votings;
            // the end date becomes Unix milliseconds using the local offset of EndDate, or null
            // when ShowEndDate is false.
            var data = new AddPublicationData
            {
                Title = PublicationTitle.Trim(),
                Description = Description?.Trim(),
                GroupId = SelectedGroupId,
                Type = _publicationsType,
                Status = PublicationStatus.PUBLISHED,
                Attachments = attachments,
                Variants = ShowVariants
                    ? VariantsItemsSource.Select(x => x.Variant.ToAddEditPublicationVariantData()).ToList()
                    : null,
                VotingType = _publicationsType == PublicationsType.VOTING ? SelectedVotingType : null,
                EndDate = ShowEndDate ? new DateTimeOffset(EndDate).ToUnixTimeMilliseconds() : (long?)null
            };

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                // Editing turns the data into edit data with the publication's id and passes the
                // attachment list as well; creating sends the data as it is.
                var result = IsEditing
                    ? await _publicationEditingService.EditPublication(data.ToEditPublicationData(_publication.Id), attachments)
                    : await _publicationCreationService.AddPublication(data);

                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }

                // The screen closes only after the server call succeeds; on failure it stays open
                // with the fields kept, so the user can try again.
                await NavigationService.Close(this);
            });
        }

        #endregion
    }
}
