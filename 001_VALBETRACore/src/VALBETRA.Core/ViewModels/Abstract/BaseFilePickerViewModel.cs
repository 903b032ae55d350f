/*
 * Gives screens a shared way to get photos and files from the camera, the gallery, the system file
 * picker or an in-app media chooser, each exposed as a command built by the server command
 * wrapper. Each route first checks the permission or capability it needs, offering to open the app
 * settings when access is denied, and returns quietly when the user cancels. Picked paths go to
 * overridable hooks in single-item or list form, depending on AllowMultipleSelection. Subclasses
 * react only by overriding these hooks and can use SendPhotoToServer to upload a picked photo.
 */
using Xamarin.Essentials;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Common.Models.UserInteraction;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.Units.Files.Interfaces;
using Plugin.Media;
using System.IO;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using System.Linq;
using VALBETRA.Core.Units.Publications.Models.POCO;

namespace VALBETRA.Core.ViewModels.Abstract
{
    public class BaseFilePickerViewModel : BaseViewModel
    {
        /// <summary>
        /// Selects the single-item hooks or the list hooks in ChoosePhotos, ChooseFile and
        /// OpenPicker; TakePhoto always uses the single-item hooks.
        /// </summary>
        public virtual bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Passed only to the native image picker service used on non-Android platforms.
        /// </summary>
        protected virtual bool ShowCameraButton { get; set; }

        /// <summary>
        /// Upper bound passed to the Android pick screen and the native picker; ChoosePhotos and
        /// TakePhoto treat any value below 1 as an error and call MultipleItemsError instead of
        /// opening a picker.
        /// </summary>
        protected virtual int MaxPhotosCount { get; set; } = 10;

        /// <summary>
        /// Resolved from the MvvmCross container while the object is built, so these services must
        /// be registered before any subclass is created.
        /// </summary>
        protected readonly IPermissionsService PermissionsService = Mvx.IoCProvider.Resolve<IPermissionsService>();
        protected readonly IFileHelperService FileHelperService = Mvx.IoCProvider.Resolve<IFileHelperService>();
        protected readonly IPlatformService PlatformService = Mvx.IoCProvider.Resolve<IPlatformService>();
        protected readonly ICustomPermissionsService CustomPermissionsService = Mvx.IoCProvider.Resolve<ICustomPermissionsService>();

        public BaseFilePickerViewModel()
        {
            // Every command runs its method through the parallel command wrapper; the two private
            // ones exist only to be attached to the items of OpenSettingsSelector.
            TakePhotoCommand = ServerCommandWrapperService.GetParallelCommand(TakePhoto);
            ChoosePhotosCommand = ServerCommandWrapperService.GetParallelCommand(ChoosePhotos);
            ChooseFileCommand = ServerCommandWrapperService.GetParallelCommand(ChooseFile);
            OpenSettingsSelectorCommand = ServerCommandWrapperService.GetParallelCommand(OpenSettingsSelector);
            OpenSettingsCommand = ServerCommandWrapperService.GetParallelCommand(OpenSettings);
            OpenLimitedLibraryPickerCommand = ServerCommandWrapperService.GetParallelCommand(OpenLimitedLibraryPicker);
            OpenPickerCommand = ServerCommandWrapperService.GetParallelCommand(OpenPicker);
        }

        public ICommand TakePhotoCommand { get; }
        public ICommand ChoosePhotosCommand { get; }
        public ICommand ChooseFileCommand { get; }
        public ICommand OpenSettingsSelectorCommand { get; }
        public ICommand OpenPickerCommand { get; }
        private ICommand OpenSettingsCommand { get; }
        private ICommand OpenLimitedLibraryPickerCommand { get; }

        private async Task ChoosePhotos()
        {
            // Any status other than Granted ends the flow; the user is only asked whether to open
            // the settings, and the pick is not retried afterwards.
            var result = await CustomPermissionsService.PhotosPermission.RequestAsync();
            if (result != PermissionStatus.Granted)
            {
                if (await UserInteractionService.ConfirmAsync(GetText("PhotosPermissionDeniedString"), "", GetText("YesString"), GetText("NoString")))
                {
                    PermissionsService.OpenSettings();
                }
                return;
            }

            if (MaxPhotosCount < 1)
            {
                await MultipleItemsError();
                return;
            }

            if (AllowMultipleSelection)
            {
                // Android picks through the in-app PickImagesViewModel screen, which returns its
                // selection serialized in the navigation result; other platforms use the native
                // image picker service.
                if (PlatformService.Platform == Common.Enums.DevicePlatform.Android)
                {
                    var result1 = await NavigationService.Navigate<PickImagesViewModel, ViewModelParameter, ViewModelResult>(
                        new ViewModelParameter(new PickImagesViewModelParameter
                        {
                            AllowMultipleSelection = true,
                            MaxPhotosCount = MaxPhotosCount
                        }));

                    // Only a missing result stops here; an empty list is still passed on to the
                    // hooks.
                    var externalImages = result1?.Deserialize<List<string>>();
                    if (externalImages == null)
                    {
                        return;
                    }

                    // Paths without a file format are first copied to a png temp file, see
                    // NormalizeFile.
                    var photos = externalImages
                        .Select(NormalizeFile)
                        .ToList();

                    PhotosTaken(photos);
                    await PhotosTakenAsync(photos);
                }
                else
                {
                    List<string> externalImages;

                    externalImages = await Mvx.IoCProvider.Resolve<IImagePickerService>().PickImages(MaxPhotosCount, ShowCameraButton);

                    // The native picker reports cancel as null or an empty list.
                    if (externalImages is null || externalImages.Count == 0)
                    {
                        return;
                    }

                    var photos = externalImages
                        .Select(NormalizeFile)
                        .ToList();

                    PhotosTaken(photos);
                    await PhotosTakenAsync(photos);
                }
            }
            else
            {
                if (PlatformService.Platform == Common.Enums.DevicePlatform.Android)
                {
                    var result1 = await NavigationService.Navigate<PickImagesViewModel, ViewModelParameter, ViewModelResult>(
                        new ViewModelParameter(new PickImagesViewModelParameter
                        {
                            AllowMultipleSelection = false,
                        }));

                    // A single pick comes back as one serialized path; null means the screen
                    // closed without a choice.
                    var image = result1?.Deserialize<string>();
                    if (image == null)
                    {
                        return;
                    }

                    var photo = NormalizeFile(image);

                    PhotoTaken(photo);
                    await PhotoTakenAsync(photo);
                }
                else
                {
                    string externalImages;
                    externalImages = await Mvx.IoCProvider.Resolve<IImagePickerService>().PickImage();

                    if (string.IsNullOrEmpty(externalImages))
                    {
                        return;
                    }

                    var photo1 = NormalizeFile(externalImages);

                    PhotoTaken(photo1);
                    await PhotoTakenAsync(photo1);
                }
            }
        }

        private async Task TakePhoto()
        {
            // Devices that cannot capture get an alert and nothing else.
            if (!MediaPicker.IsCaptureSupported)
            {
                await AsyncAlertFromResources("Common.CameraNotSupported", "");
                return;
            }
            var hasCameraPermission = await PermissionsService.CheckPermissionsAccessGrantedAsync<Xamarin.Essentials.Permissions.Camera>();
            if (!hasCameraPermission)
            {
                if (await UserInteractionService.ConfirmAsync(GetText("CameraPermissionDeniedString"), "", GetText("YesString"), GetText("NoString")))
                {
                    PermissionsService.OpenSettings();
                }
                return;
            }

            if (MaxPhotosCount < 1)
            {
                await MultipleItemsError();
                return;
            }

            var media = CrossMedia.Current;
            // The photo is stored at medium size with its metadata kept.
            var photo = await media.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                SaveMetaData = true
            });

            // A cancelled capture yields no photo or no path, which ends the flow.
            var photoFile = photo?.Path;

            if (string.IsNullOrEmpty(photoFile))
            {
                return;
            }
            // Camera captures always go to the single-item hooks, whatever AllowMultipleSelection
            // says.
            PhotoTaken(photoFile);
            await PhotoTakenAsync(photoFile);
        }

        private async Task ChooseFile()
        {
            var platformService = Mvx.IoCProvider.Resolve<IPlatformService>();
            var extensions = FileHelperService.SupportedFileTypes;
            // The file type filter is keyed by the current platform, with every non-Android
            // platform mapped to iOS, and allows the extensions listed by the file helper service.
            var dictionary = new Dictionary<Xamarin.Essentials.DevicePlatform, IEnumerable<string>>
            {
                {
                    platformService.Platform == Common.Enums.DevicePlatform.Android ? Xamarin.Essentials.DevicePlatform.Android : Xamarin.Essentials.DevicePlatform.iOS, 
                    extensions
                }
            };

            var fileData = await FilePicker.PickAsync(new PickOptions
            {
                FileTypes = new FilePickerFileType(dictionary)
            });

            // Null means the user cancelled the picker.
            if (fileData == null) { return; }

            // Images are copied from the picked stream into the temp folder and skip the size
            // check; other files are size-checked and passed on as the FileResult itself.
            if (fileData.FullPath.IsImage())
            {
                var storageOperationService = Mvx.IoCProvider.Resolve<IStorageOperationService>();
                var localFile = storageOperationService.GetFileFromStreamAndSaveToTempFolder(await fileData.OpenReadAsync(), fileData.FullPath);

                if (AllowMultipleSelection)
                {
                    // A single picked image is wrapped in a one-item list when the screen works
                    // with lists.
                    PhotosTaken(new List<string> {localFile});
                    await PhotosTakenAsync(new List<string> {localFile});
                }
                else
                {
                    PhotoTaken(localFile);
                    await PhotoTakenAsync(localFile);
                }
            }
            else
            {
                await Task.Delay(100);
                var fileSize = new FileInfo(fileData.FullPath).Length;
                // FileInfo.Length is in bytes, so AppSettings.MaxFileSize is compared as a byte
                // count; a file exactly at the limit is accepted.
                if (fileSize > AppSettings.MaxFileSize)
                {
                    await AsyncAlertFromResources("Common.MaxFileSizeError", "");
                    return;
                }

                FileTaken(fileData);
                await FileTakenAsync(fileData);
            }
        }

        private async Task OpenPicker()
        {
            // Same permission gate as ChoosePhotos.
            var result = await CustomPermissionsService.PhotosPermission.RequestAsync();
            if (result != PermissionStatus.Granted)
            {
                if (await UserInteractionService.ConfirmAsync(GetText("PhotosPermissionDeniedString"), "", GetText("YesString"), GetText("NoString")))
                {
                    PermissionsService.OpenSettings();
                }
                return;
            }
            
            // The chooser screen is opened for media only and told whether to allow several items;
            // its result is deserialized into a ChooseMediaViewModelResult.
            var result1 = await NavigationService.Navigate<ChooseMediaViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new ChooseMediaViewModelParameter
                {
                    AllowFilePicking = false,
                    AllowMultipleSelection = AllowMultipleSelection,
                }));
            var chooseMediaResult = result1?.Deserialize<ChooseMediaViewModelResult>();
            if (chooseMediaResult?.Urls == null)
            {
                return;
            }

            if (AllowMultipleSelection)
            {
                // In list mode an empty selection is treated like a cancel.
                var urls = chooseMediaResult.Urls.ToList();
                if (urls.Count == 0)
                {
                    return;
                }

                PhotosTaken(urls);
                await PhotosTakenAsync(urls);
                return;
            }

            // In single mode only the first returned URL is used.
            var firstUrl = chooseMediaResult.Urls.FirstOrDefault();
            if (firstUrl is null)
            {
                return;
            }
            
            PhotoTaken(firstUrl);
            await PhotoTakenAsync(firstUrl);
        }

        /// <summary>
        /// Returns the path unchanged when GetFileFormat finds a format; otherwise it reads the
        /// file's bytes, saves them through TrySaveTmpFile under the same file name with png as the
        /// format, blocks until that save finishes and returns what it gives back.
        /// </summary>
        protected string NormalizeFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath.GetFileFormat()))
            {
                return filePath;
            }

            var f = filePath.GetFileName();
            return Mvx.IoCProvider.Resolve<IStorageOperationService>().TrySaveTmpFile(File.ReadAllBytes(filePath), f, "png").Result;
        }

        private void OpenSettingsSelector()
        {
            // Item 0 opens the limited library picker so more photos can be shared, item 1 opens
            // the app settings; each item carries the private command for its action, and the
            // chosen item is passed to MakeChoose.
            var options = new List<SelectorItem>
            {
                new SelectorItem
                {
                    Text = GetText("Common.ChoosePhotos.ChooseMorePhotos"),
                    Id = 0,
                    Command = OpenLimitedLibraryPickerCommand,
                },
                new SelectorItem
                {
                    Text = GetText("Common.OpenSettings"),
                    Id = 1,
                    Command = OpenSettingsCommand,
                },
            };
            
            UserInteractionService.Selector(
                options, 
                selector =>
                {
                    MakeChoose(selector);
                }, 
                null, 
                GetText("CancelString"));
        }

        private void OpenSettings()
        {
            PermissionsService.OpenSettings();
        }
        
        private void OpenLimitedLibraryPicker()
        {
            PlatformService.OpenLimitedLibraryPicker();
        }
        
        /// <summary>
        /// Hooks for subclasses, and the defaults do nothing. In every pick path the synchronous
        /// hook runs first, then the asynchronous one is awaited with the same value.
        /// </summary>
        protected virtual Task PhotoTakenAsync(string url)
        {
            return Task.FromResult(true);
        }

        protected virtual void PhotoTaken(string url)
        {

        }

        protected virtual Task PhotosTakenAsync(List<string> urls)
        {
            return Task.FromResult(true);
        }

        protected virtual void PhotosTaken(List<string> urls)
        {

        }

        protected virtual Task FileTakenAsync(FileResult file)
        {
            return Task.FromResult(true);
        }

        protected virtual void FileTaken(FileResult file)
        {

        }

        /// <summary>
        /// Called instead of opening a picker when MaxPhotosCount is below 1; the default does
        /// nothing.
        /// </summary>
        protected virtual Task MultipleItemsError()
        {
            return Task.FromResult(true);
        }
    

        /// <summary>
        /// Uploads a picked photo and points it at the server's copy, or marks it failed so that it can be sent again.
        /// </summary>
        protected static async Task SendPhotoToServer(IFilesSendService filesSendService, PublicationPhotoPOCO photo)
        {
            // Flags are reset before the upload so a retried photo no longer shows as failed while
            // it is sent.
            photo.IsError = false;
            photo.IsUploading = true;

            var result = await filesSendService.AttemptSendFileToServer(photo.ImageUrl);

            // Uploading is cleared on both outcomes before the result is checked.
            photo.IsUploading = false;

            if (!result.OperationSucceeded)
            {
                // On failure ImageUrl keeps the local path, which a later retry sends again.
                photo.IsError = true;
                return;
            }

            photo.File = result.Result;
            // On success the photo points at the middle-size image derived from the server link,
            // and the link itself is kept as the original URL.
            photo.ImageUrl = result.Result.Link.GetImagesUri(PhotoSize.Middle);
            photo.OriginalImageUrl = result.Result.Link;
        }
    }
}
