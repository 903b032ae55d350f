/*
 * Bindable photo-attachment state for one counter reading, exposing commands to pick, delete,
 * resend and cancel an upload. Picking checks the photos permission, opens the media chooser for a
 * single image, then uploads it through IFilesSendService. While the upload runs ImageUrl holds
 * the local path; on success it is replaced by the server link, on failure it is kept with IsError
 * set so a resend can reuse it, and on cancel it is cleared. IsUploading, IsError, CanAddPhoto and
 * CanDeletePhoto drive the view, and IndicationPOCO reads IsError and ImageUrl when it builds the
 * submitted value.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using File = VALBETRA.Core.Units.Files.Models.File;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class IndicationPhotoPOCO : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Replaced at the start of each upload, so CancelSendPhoto and the cancellation check
        /// after the send both act on the latest attempt.
        /// </summary>
        private CancellationTokenSource _sendPhotoCancellationTokenSource;
        private bool _isPhotoRequired;
        private bool _isError;
        private bool _isUploading;
        /// <summary>
        /// Both flags start true; IndicationPOCO overwrites them in its object initializer from
        /// canSetIndication and the existing photo.
        /// </summary>
        private bool _canAddPhoto = true;
        private bool _canDeletePhoto = true;
        private string _imageUrl;

        /// <summary>
        /// Async commands wrap the upload paths so they can be awaited; delete and cancel are
        /// synchronous.
        /// </summary>
        public IndicationPhotoPOCO()
        {
            PickPhotoCommand = new MvxAsyncCommand(PickPhoto);
            DeletePhotoCommand = new MvxCommand(DeletePhoto);
            ResendPhotoCommand = new MvxAsyncCommand(ResendPhoto);
            CancelSendPhotoCommand = new MvxCommand(CancelSendPhoto);
        }

        public ICommand PickPhotoCommand { get; }
        public ICommand DeletePhotoCommand { get; }
        public ICommand ResendPhotoCommand { get; }
        public ICommand CancelSendPhotoCommand { get; }

        public bool IsPhotoRequired
        {
            get => _isPhotoRequired;
            set => SetProperty(ref _isPhotoRequired, value);
        }

        public bool IsError
        {
            get => _isError;
            set => SetProperty(ref _isError, value);
        }

        public bool IsUploading
        {
            get => _isUploading;
            set => SetProperty(ref _isUploading, value);
        }

        public bool CanAddPhoto
        {
            get => _canAddPhoto;
            set => SetProperty(ref _canAddPhoto, value);
        }

        public bool CanDeletePhoto
        {
            get => _canDeletePhoto;
            set => SetProperty(ref _canDeletePhoto, value);
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }

        private async Task PickPhoto()
        {
            // The command has no can-execute check, so the guard here blocks a pick while a photo
            // is set or uploading.
            if (!CanAddPhoto)
                return;

            // Without the photos permission the chooser is never opened.
            var permissionStatus = await Mvx.IoCProvider.Resolve<ICustomPermissionsService>().PhotosPermission.RequestAsync();

            if (permissionStatus != Xamarin.Essentials.PermissionStatus.Granted)
            {
                var userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>();
                // On denial the user is offered the system settings; either answer ends the pick
                // without choosing a photo.
                var goToSettings = await userInteractionService.ConfirmAsync(Translator.GetText("PhotosPermissionDeniedString"),
                    "",
                    Translator.GetText("YesString"),
                    Translator.GetText("NoString"));

                if (goToSettings)
                    Mvx.IoCProvider.Resolve<IPermissionsService>().OpenSettings();

                return;
            }

            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

            var viewModelParameter = new ViewModelParameter(new ChooseMediaViewModelParameter
            {
                AllowFilePicking = false,
                AllowMultipleSelection = false
            });

            // The chooser is limited to one image with no file picking, and its result comes back
            // as a serialized ViewModelResult.
            var chooseResult = await navigationService.Navigate<ChooseMediaViewModel, ViewModelParameter, ViewModelResult>(viewModelParameter);

            var images = chooseResult?.Deserialize<ChooseMediaViewModelResult>();

            // A null result, missing Urls or empty list all skip the upload; only the first URL is
            // used.
            if (images?.Urls?.FirstOrDefault() is var imageUrl && imageUrl != null)
            {
                await SendPhotoToServer(imageUrl);
            }
        }

        private async Task ResendPhoto()
        {
            // Resending is only allowed after a failed upload that is not still running.
            if (IsUploading || !IsError)
                return;

            // After a failed upload ImageUrl still holds the local path set in SendPhotoToServer,
            // so that same file is sent again.
            await SendPhotoToServer(ImageUrl);
        }

        private void CancelSendPhoto()
        {
            // The null check covers a cancel before any upload has started; cancelling makes the
            // send report failure, which the cancel branch below turns into a cleared photo.
            _sendPhotoCancellationTokenSource?.Cancel();
        }

        private void DeletePhoto()
        {
            if (!CanDeletePhoto)
                return;

            // Clearing the URL and re-enabling add lets the user pick a new photo; CanDeletePhoto
            // is left as it was.
            ImageUrl = null;
            CanAddPhoto = true;
        }

        private async Task SendPhotoToServer(string imagePath)
        {
            try
            {
                // State is set before the await so the view shows the local image as uploading and
                // a second pick is refused during the send.
                IsError = false;
                IsUploading = true;
                ImageUrl = imagePath;
                CanAddPhoto = false;

                // A fresh token source per attempt keeps an earlier cancellation from aborting
                // this upload.
                _sendPhotoCancellationTokenSource = new CancellationTokenSource();

                var fileResult = await Mvx.IoCProvider.Resolve<IFilesSendService>().AttemptSendFileToServer(imagePath, _sendPhotoCancellationTokenSource.Token);

                // Uploading ends before the result is inspected, so every outcome below starts
                // from a non-uploading state.
                IsUploading = false;

                if (!fileResult.OperationSucceeded)
                {
                    // A requested cancellation resets to the empty, pickable state instead of
                    // showing an error.
                    if (_sendPhotoCancellationTokenSource.IsCancellationRequested)
                    {
                        ImageUrl = null;
                        CanAddPhoto = true;
                    }
                    else
                    {
                        // Any other failure keeps the local path and marks the error, which
                        // enables ResendPhoto.
                        IsError = true;
                    }

                    return;
                }

                // On success the server link replaces the local path and the photo becomes
                // deletable.
                CanDeletePhoto = true;
                ImageUrl = fileResult.Result.Link;
            }
            catch (Exception ex)
            {
                // Exceptions from the send are logged through the resolved ILogger rather than
                // rethrown, so the command does not fault.
                Mvx.IoCProvider.Resolve<Microsoft.Extensions.Logging.ILogger>().Log(Microsoft.Extensions.Logging.LogLevel.Error, ex, "SendPhotoToServer");
            }
        }
    }
}
