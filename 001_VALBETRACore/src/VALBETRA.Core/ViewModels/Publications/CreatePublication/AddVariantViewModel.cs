/*
 * Backs the screen that creates or edits a publication variant: a title, a description, and photo
 * and file attachments. Prepare stores the operation type, variant and ids from the navigation
 * parameter. Initialize then fills the text fields and splits existing attachments into the photo
 * and file collections. Picked photos appear in the grid at once and upload in the background,
 * while picked files are listed only after they upload. Messenger subscriptions remove or retry
 * attachments. Save collects the attachments and either hands the variant back to the caller or
 * sends it to the server, depending on the operation type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Helpers;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Models.Messages;
using VALBETRA.Core.Units.Publications.Models.POCO;
using VALBETRA.Core.Units.Publications.Models.ViewModelParameters;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using static System.Net.Mime.MediaTypeNames;

namespace VALBETRA.Core.ViewModels.Publications.CreatePublication
{
    public class AddVariantViewModel : BaseFilePickerViewModel
    {
        private readonly IVariantsService _variantsService;
        private readonly IFilesSendService _filesSendService;
        private readonly IFileStoreService _fileStoreStoreService;
        private readonly IImageSizeService _imageSizeService;

        /// <summary>
        /// Decides in Save whether the variant is returned locally (CreateNew, EditNew) or added or
        /// edited on the server (CreateExists, EditExists).
        /// </summary>
        private VariantOperationType _operationType;
        private Variant _variant;
        /// <summary>
        /// Used only as the Id of the edited variant sent for EditExists; _variant supplies the
        /// pre-filled values and the Id for locally returned variants.
        /// </summary>
        private string _variantId;
        /// <summary>
        /// Passed to the variants service for both server-side add and edit.
        /// </summary>
        private string _publicationId;
        private string _variantName;
        private string _variantDescription;
        private bool _showPhotos;
        private bool _showFiles;

        public override string Title => GetText("AddOptionString");
        public override bool AllowMultipleSelection => true;

        MvxObservableCollection<PublicationFilePOCO> _filesItemsSource = new MvxObservableCollection<PublicationFilePOCO>();
        MvxObservableCollection<PublicationPhotoPOCO> _photosItemsSource = new MvxObservableCollection<PublicationPhotoPOCO>();
        public AddVariantViewModel(IVariantsService variantsService, IFilesSendService filesSendService, IFileStoreService fileStoreStoreService, IImageSizeService imageSizeService)
        {
            _variantsService = variantsService;
            _filesSendService = filesSendService;
            _fileStoreStoreService = fileStoreStoreService;
            _imageSizeService = imageSizeService;
            // Save runs through the wrapper service's parallel command rather than being called
            // directly.
            SaveCommand = ServerCommandWrapperService.GetParallelCommand(Save);

            // Removing a photo re-lays out the grid and calls CheckShowPhotos, which also frees a
            // slot in MaxPhotosCount.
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

            // Retries go through ResendPhoto, which ignores photos that are still uploading or
            // have not failed.
            Subscriptions.Add(Messenger.Subscribe<ResendPhotoMessage>(async (msg) =>
            {
                await ResendPhoto(msg.Photo);
            }));
        }

        public string VariantName
        {
            get => _variantName;
            set
            {
                // Names longer than 100 characters keep only their first 100; a 120-character
                // value stores characters 0–99. The stored value differs from what the view sent,
                // so the change is raised explicitly to push the cut text back. A null value
                // passes to SetProperty, because null?.Length > 100 is false.
                if (value?.Length > 100)
                {
                    _variantName = value.Substring(0, 100);
                    RaisePropertyChanged(nameof(VariantName));
                }
                else
                {
                    SetProperty(ref _variantName, value);
                }
            }
        }

        public string VariantDescription
        {
            get => _variantDescription;
            set
            {
                // Same truncation rule as VariantName, with a limit of 2048 characters.
                if (value?.Length > 2048)
                {
                    _variantDescription = value.Substring(0, 2048);
                    RaisePropertyChanged(nameof(VariantDescription));
                }
                else
                {
                    SetProperty(ref _variantDescription, value);
                }
            }
        }

        public MvxObservableCollection<PublicationFilePOCO> FilesItemsSource
        {
            get => _filesItemsSource;
            set => SetProperty(ref _filesItemsSource, value);
        }

        public MvxObservableCollection<PublicationPhotoPOCO> PhotosItemsSource
        {
            get => _photosItemsSource;
            set => SetProperty(ref _photosItemsSource, value);
        }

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

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // Initialize and Save read the fields set here, so Prepare must run first.
            var par = parameter.Deserialize<CreatePublicationVariantOperationParameter>();
            _operationType = par.OperationType;
            _variant = par.Variant;
            _variantId = par.VariantId;
            _publicationId = par.PublicationId;
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Create operations start with empty fields. The return leaves only this lambda,
                // so FillPhotoCollection still runs and sets the visibility flags.
                if (_operationType == VariantOperationType.CreateExists || _operationType == VariantOperationType.CreateNew)
                    return;

                if (_operationType == VariantOperationType.EditNew || _operationType == VariantOperationType.EditExists)
                {
                    // Assigning through the properties applies the length limits to stored values.
                    VariantName = _variant?.Title;
                    VariantDescription = _variant?.Description;
                }
            });

            FillPhotoCollection();
        }

        protected override async Task MultipleItemsError()
        {
            await AsyncAlertFromResources("Publication.ImagesMaxCount");
        }



        /// <summary>
        /// A single photo takes the same upload path as a multiple selection.
        /// </summary>
        protected override void PhotoTaken(string url)
        {
            SendFileToServer(url);
        }

        protected override async Task PhotosTakenAsync(List<string> urls)
        {
            foreach (var url in urls)
            {
                SendFileToServer(url);

                // SendFileToServer is async void, so the loop only starts each upload and does not
                // wait for it; the short delay spaces out the starts.
                await Task.Delay(5);
            }
        }

        /// <summary>
        /// Files larger than AppSettings.MaxFileSize are dropped without an alert. The photo is
        /// added with its local path before uploading, so the grid shows it immediately, and Save's
        /// IsUploading check covers the gap.
        /// </summary>
        private async void SendFileToServer(string pathToPhoto)
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (_fileStoreStoreService.GetFileSize(pathToPhoto) > AppSettings.MaxFileSize)
                    return;

                var size = _imageSizeService.GetImageSize(pathToPhoto);
                var photoPoco = new PublicationPhotoPOCO(pathToPhoto, size.Width, size.Height);
                PhotosItemsSource.Add(photoPoco);
                PublicationPhotosHelper.CalculateCellSizes(PhotosItemsSource);
                CheckShowPhotos();

                await SendPhotoToServer(photoPoco);
            });
        }

        private async Task SendPhotoToServer(PublicationPhotoPOCO photo)
        {
            // IsUploading and IsError are the state read by Save and ResendPhoto, and they drive
            // how the cell looks.
            await Task.Run(async () =>
            {
                await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
                {
                    // The error flag is cleared first so that a retried photo shows as uploading
                    // instead of failed.
                    photo.IsError = false;
                    photo.IsUploading = true;

                    TryResult<Units.Files.Models.File> result = await _filesSendService.AttemptSendFileToServer(photo.ImageUrl);

                    photo.IsUploading = false;

                    if (!result.OperationSucceeded)
                    {
                        photo.IsError = true;
                        return;
                    }

                    // On success the photo keeps the server File for ToPublicationFile. It shows
                    // the middle-size server image and keeps the full link as the original.
                    photo.File = result.Result;
                    photo.ImageUrl = result.Result.Link.GetImagesUri(PhotoSize.Middle);
                    photo.OriginalImageUrl = result.Result.Link;
                });
            });
        }

        private async Task ResendPhoto(PublicationPhotoPOCO photo)
        {
            // A photo that is mid-upload or never failed is left alone, so repeated retry messages
            // cannot start duplicate uploads.
            if (photo.IsUploading || !photo.IsError)
                return;

            await SendPhotoToServer(photo);
        }

        /// <summary>
        /// Unlike photos, a file is added to the list only after it uploads successfully; a failure
        /// shows an alert and adds nothing.
        /// </summary>
        protected override async Task FileTakenAsync(FileResult fileData)
        {
            await Task.Run(async () =>
            {
                await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
                {
                    TryResult<Units.Files.Models.File> result = await _filesSendService.AttemptSendFileToServer(fileData);

                    if (!result.OperationSucceeded)
                    {
                        await AsyncAlertFromResources("FailedUpdateFileString");
                        return;
                    }

                    var publicationFile = new PublicationFilePOCO(result.Result, fileData.FileName);
                    FilesItemsSource.Add(publicationFile);
                    CheckShowFiles();
                });
            });
        }

        private void FillPhotoCollection()
        {
            if(_variant?.Attachments != null && _variant.Attachments.Any())
            {
                // Attachments of type IMG go to the photo grid and every other document type goes
                // to the file list.
                PhotosItemsSource.AddRange(_variant.Attachments.Where(x => x.DocumentType == DocumentType.IMG).Select(x => new PublicationPhotoPOCO(x)));
                FilesItemsSource.AddRange(_variant.Attachments.Where(x => x.DocumentType != DocumentType.IMG).Select(x => new PublicationFilePOCO(x)));
            }
            // Runs even when there are no attachments, so ShowPhotos, ShowFiles and MaxPhotosCount
            // always get initial values.
            PublicationPhotosHelper.CalculateCellSizes(PhotosItemsSource);      
            CheckShowPhotos();
            CheckShowFiles();
        }

        private async Task Save()
        {
            // Saving is refused while any photo is uploading, because that photo has no server
            // file yet.
            if (PhotosItemsSource.Any(x => x.IsUploading))
            {
                await AsyncAlertFromResources(GetText("PhotoUploadingInProgressTryLater"));                
                return;
            }

            if (string.IsNullOrWhiteSpace(VariantName))
            {
                await AsyncAlertFromResources(GetText("VariantNameCanNotBeEmptyString"));
                return;
            }

            var attachments = new List<PublicationFile>();
            // Failed photos are left out. Files are all included, since only successfully uploaded
            // files ever enter FilesItemsSource.
            if(PhotosItemsSource != null)
                attachments.AddRange(PhotosItemsSource.Where(x => !x.IsError).Select(x => x.ToPublicationFile()));
            if(FilesItemsSource != null)
                attachments.AddRange(FilesItemsSource.Select(x => x.ToPublicationFile()));

            // No server call is made for these two types; the built variant is passed back as the
            // close result. Editing keeps the existing Id, while a new variant gets a fresh GUID
            // string.
            if (_operationType == VariantOperationType.CreateNew || _operationType == VariantOperationType.EditNew)
            {
                await NavigationService.Close(this, new ViewModelResult(new Variant
                {
                    Id = _variant?.Id ?? Guid.NewGuid().ToString(),
                    Title = VariantName,
                    Description = VariantDescription,
                    Attachments = attachments,
                }));

                return;
            }

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                // The server assigns the new id, which comes back in result.Result. On failure,
                // result.Result is instead passed to the alert, and the screen stays open.
                if (_operationType == VariantOperationType.CreateExists)
                {
                    var newVariant = new Variant
                    {
                        Description = VariantDescription,
                        Title = VariantName,
                        Attachments = attachments,
                    };

                    TryResult<string> result = await _variantsService.AddVariant(_publicationId, newVariant);

                    if (!result.OperationSucceeded)
                    {
                        await AsyncAlertFromResources(result.Result);
                        return;
                    }

                    newVariant.Id = result.Result;
                    await NavigationService.Close(this, new ViewModelResult(newVariant));

                    return;
                }

                if (_operationType == VariantOperationType.EditExists)
                {
                    // The id here comes from the navigation parameter's VariantId, not from
                    // _variant.Id.
                    var editedVariant = new Variant
                    {
                        Id = _variantId,
                        Description = VariantDescription,
                        Title = VariantName,
                        Attachments = attachments,
                    };

                    TryResult<string> result = await _variantsService.EditVariant(_publicationId, editedVariant);

                    if (!result.OperationSucceeded)
                    {
                        await AsyncAlertFromResources(result.Result);
                        return;
                    }

                    await NavigationService.Close(this, new ViewModelResult(editedVariant));
                }
            });
        }

        private void CheckShowFiles()
        {
            ShowFiles = FilesItemsSource != null && FilesItemsSource.Count > 0;
        }

        private void CheckShowPhotos()
        {
            ShowPhotos = PhotosItemsSource != null && PhotosItemsSource.Count > 0;
            // The remaining photo slots are 8 minus the current count; with 3 photos,
            // MaxPhotosCount becomes 5. A null collection makes the subtraction null, and
            // GetValueOrDefault turns that into 0.
            MaxPhotosCount = (8 - PhotosItemsSource?.Count).GetValueOrDefault();
        }
    }
}
