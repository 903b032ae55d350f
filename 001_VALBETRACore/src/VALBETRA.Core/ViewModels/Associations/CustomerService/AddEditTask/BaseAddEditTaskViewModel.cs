/*
 * Builds the shared part of the screen that adds or edits a service request. Prepare reads an
 * AddTaskViewModelParameter, takes the operation type and the edited request, and looks up the
 * association by the request's id when none is passed. InitTask then copies the request into the
 * bindable fields. Picked photos are added to PhotosItemsSource and uploaded, and messenger
 * messages remove or resend a single photo. Saving runs SavePreCheck first and then the subclass's
 * Save inside a busy wrapper, while subclasses also decide what a chosen category shows through
 * SetCategoryInfo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters;
using VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Helpers;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask
{
    /// <summary>
    ///     Adding or editing a service request: the category, the text, the priority and the photos;
    ///     the user's and the administrator's screens add the place and save
    /// </summary>
    public abstract class BaseAddEditTaskViewModel : BaseFilePickerViewModel
    {
        /// <summary>
        /// Caps the number of photos; CheckShowPhotos subtracts the current count from it to get
        /// MaxPhotosCount, so 3 photos leave room for 5 more.
        /// </summary>
        private const int MaxPhotos = 8;

        private readonly IFilesSendService _filesSendService;
        private readonly IFileStoreService _fileStoreService;
        private readonly IImageSizeService _imageSizeService;
        private readonly IUserAddressService _userAddressService;

        private TaskCategory _selectedCategory;
        private string _content;
        private bool _isHighPriority;
        private bool _showPhotos;

        protected BaseAddEditTaskViewModel(IFilesSendService filesSendService, IFileStoreService fileStoreService,
            IImageSizeService imageSizeService, IUserAddressService userAddressService)
        {
            _filesSendService = filesSendService;
            _fileStoreService = fileStoreService;
            _imageSizeService = imageSizeService;
            _userAddressService = userAddressService;

            SelectCategoryCommand = ServerCommandWrapperService.GetParallelCommand(SelectCategory);
            SaveCommand = ServerCommandWrapperService.GetParallelCommand(SaveTask);

            // A deleted photo is taken out of the list, and the cell sizes, visibility and free
            // slots are then computed again.
            Subscriptions.Add(Messenger.Subscribe<DeletePhotoMessage>(msg =>
            {
                PhotosItemsSource.Remove(msg.Photo);
                CheckShowPhotos();
            }));

            // A resend is done only for a photo that has failed and is not uploading now, so
            // tapping a photo that is in flight or already sent does nothing.
            Subscriptions.Add(Messenger.Subscribe<ResendPhotoMessage>(async msg =>
            {
                if (!msg.Photo.IsUploading && msg.Photo.IsError)
                    await SendPhotoToServer(_filesSendService, msg.Photo);
            }));
        }

        #region Properties

        public override string Title => GetText(OperationType == OperationType.Edit
            ? "CustomerService.EditTask.Title"
            : "CustomerService.AddTask.Title");

        public override bool AllowMultipleSelection => true;

        /// <summary>
        ///     The edited request; null while a new one is added
        /// </summary>
        protected FullTask Task { get; private set; }

        protected OperationType OperationType { get; private set; }

        public Association Association { get; private set; }

        public TaskCategory SelectedCategory
        {
            get => _selectedCategory;
            set => SetProperty(ref _selectedCategory, value);
        }

        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public bool IsHighPriority
        {
            get => _isHighPriority;
            set => SetProperty(ref _isHighPriority, value);
        }

        public MvxObservableCollection<PublicationPhotoPOCO> PhotosItemsSource { get; } = new MvxObservableCollection<PublicationPhotoPOCO>();

        public bool ShowPhotos
        {
            get => _showPhotos;
            set => SetProperty(ref _showPhotos, value);
        }

        public ICommand SelectCategoryCommand { get; }
        public ICommand SaveCommand { get; }

        #endregion

        #region Lifecycle

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var taskParameter = parameter.Deserialize<AddTaskViewModelParameter>();
            OperationType = taskParameter.OperationType;
            Task = taskParameter.Task;
            // The association passed in wins; otherwise it is looked up by the edited request's
            // AssociationId, and when adding with no request the id passed is null.
            Association = taskParameter.Association ?? _userAddressService.GetAssociation(Task?.AssociationId);

            // InitTask runs before CheckShowPhotos so that photos taken from the edited request
            // count toward cell sizes and free slots.
            InitTask();
            CheckShowPhotos();
        }

        /// <summary>
        ///     Fills the fields from the edited request
        /// </summary>
        protected virtual void InitTask()
        {
            // When adding there is nothing to copy, so every field keeps its empty value.
            if (Task == null)
                return;

            Content = Task.Content;
            IsHighPriority = Task.Priority == CustomerTaskPriority.HIGH;
            // The category is rebuilt from the request's own fields rather than returned by the
            // category screen, and SetCategoryInfo is not called for it here.
            SelectedCategory = new TaskCategory
            {
                Id = Task.CategoryId,
                Name = Task.CategoryName,
                Type = Task.Type,
                Accessibility = Task.CategoryTypes
            };

            // Only attachments of type IMG become photos; attachments of other document types
            // never appear in the photo list.
            if (Task.Attachments != null)
                PhotosItemsSource.AddRange(Task.Attachments.Where(x => x.DocumentType == DocumentType.IMG).Select(x => new PublicationPhotoPOCO(x)));
        }

        #endregion

        #region Category

        private async System.Threading.Tasks.Task SelectCategory()
        {
            // Opens the category chooser for the current association, marked as active, and waits
            // for the category it hands back.
            var result = await NavigationService.Navigate<ChooseCategoryViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new AssociationParameter
                {
                    Association = Association,
                    IsActiveAssociation = true
                }));

            // A closed chooser or an empty result gives null and keeps the current category; only
            // a real pick replaces it and calls SetCategoryInfo.
            var category = result?.Deserialize<TaskCategory>();
            if (category == null)
                return;

            SelectedCategory = category;
            SetCategoryInfo();
        }

        /// <summary>
        ///     Shows the places that the selected category allows
        /// </summary>
        protected abstract void SetCategoryInfo();

        #endregion

        #region Photos

        protected override async System.Threading.Tasks.Task MultipleItemsError()
        {
            await AsyncAlertFromResources("Publication.ImagesMaxCount");
        }

        protected override void PhotoTaken(string url)
        {
            SendFileToServer(url);
        }

        /// <summary>
        /// Each upload is started without waiting for it to finish, because SendFileToServer is
        /// async void; the 5 ms delay only spaces out the starts of the uploads.
        /// </summary>
        protected override async System.Threading.Tasks.Task PhotosTakenAsync(List<string> urls)
        {
            foreach (var url in urls)
            {
                SendFileToServer(url);

                await System.Threading.Tasks.Task.Delay(5);
            }
        }

        /// <summary>
        /// Callers cannot await this method or catch its errors, so the work runs inside the
        /// parallel server wrapper. A file bigger than AppSettings.MaxFileSize is skipped without
        /// adding a photo or showing a message. A missing image size gives a 0 by 0 photo. The
        /// photo is added to the list before its upload so it can show while uploading.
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
                CheckShowPhotos();

                await SendPhotoToServer(_filesSendService, photoPoco);
            });
        }

        /// <summary>
        /// Runs after every add or remove. It sizes the cells, shows the photo block only when the
        /// list is not empty, and sets how many photos may still be picked.
        /// </summary>
        private void CheckShowPhotos()
        {
            PublicationPhotosHelper.CalculateCellSizes(PhotosItemsSource);
            ShowPhotos = PhotosItemsSource.Count > 0;
            MaxPhotosCount = MaxPhotos - PhotosItemsSource.Count;
        }

        #endregion

        #region Save

        private async System.Threading.Tasks.Task SaveTask()
        {
            if (!await SavePreCheck())
                return;

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(Save);
        }

        /// <summary>
        ///     Checks the entered data and tells the user what is missing
        /// </summary>
        protected virtual async Task<bool> SavePreCheck()
        {
            // The checks run in this order: uploads still running, then the category, then the
            // text. The first one that fails shows its alert and stops the save.
            if (PhotosItemsSource.Any(x => x.IsUploading))
            {
                await AsyncAlertFromResources("PhotoUploadingInProgressTryLater");
                return false;
            }

            if (SelectedCategory == null)
            {
                await AsyncAlertFromResources("CustomerService.Create.EmptyCategoryError");
                return false;
            }

            // Text made only of whitespace counts as empty.
            if (string.IsNullOrWhiteSpace(Content))
            {
                await AsyncAlertFromResources("CustomerService.Create.EmptyContentError");
                return false;
            }

            return true;
        }

        protected abstract System.Threading.Tasks.Task Save();

        #endregion
    }
}
