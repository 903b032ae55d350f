/*
 * Represents one photo in a publication, either already on the server or picked locally, with
 * flags for upload error and upload progress that the view observes. Construction derives a
 * height-to-width ratio and an orientation from the image size, which the layout can use to size
 * the preview. Resend and delete actions publish messenger messages carrying this object, and
 * ToPublicationFile converts it back using the original URL and the stored size.
 */
using System;
using System.Windows.Input;
using VALBETRA.Core.Common;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Publications.Models.POCO
{
    public class PublicationPhotoPOCO : MvxNotifyPropertyChanged
    {
        private bool _isError;
        private bool _isUploading;
        private ImageSize _relativeImageSize;

        /// <summary>
        /// Fallback ratio, kept when the size is missing or too small to use.
        /// </summary>
        public float HeightCoefficient { get; set; } = 0.65f;

        public PublicationPhotoPOCO(PublicationFile publicationFile)
        {
            OriginalImageUrl = publicationFile.Link;
            // Both URLs start equal; ImageUrl can be set on its own later, while OriginalImageUrl
            // is what gets sent back.
            ImageUrl = publicationFile.Link;
            SetHeightCoefficient(publicationFile.Width, publicationFile.Height);
        }

        public PublicationPhotoPOCO(string pathToPhoto, double width, double height)
        {
            OriginalImageUrl = pathToPhoto;
            ImageUrl = pathToPhoto;
            SetHeightCoefficient(width, height);
        }

        public string OriginalImageUrl { get; set; }
        public File File { get; set; }
        public string ImageUrl { get; set; }
        public bool Main { get; set; }
        public PhotoOrientation Orientation { get; set; }
        public bool Last { get; set; }
        /// <summary>
        /// Stored only for ToPublicationFile; they stay 0 when the size was rejected.
        /// </summary>
        private double Width { get; set; }
        private double Height { get; set; }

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

        public ImageSize RelativeImageSize
        {
            get => _relativeImageSize;
            set => SetProperty(ref _relativeImageSize, value);
        }

        private MvxCommand _resendPhotoCommand;
        public ICommand ResendPhotoCommand =>
            _resendPhotoCommand ??= (_resendPhotoCommand = new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ResendPhotoMessage(this, this));
            }));

        private MvxCommand _deletePhotoCommand;
        public ICommand DeletePhotoCommand =>
            _deletePhotoCommand ??= (_deletePhotoCommand = new MvxCommand(() =>
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new DeletePhotoMessage(this, this));
            }));

        private void SetHeightCoefficient(double? width, double? height)
        {
            // Null sizes or sides under 0.1 are rejected, which also avoids dividing by zero.
            if (width == null || height == null || width < 0.1 || height < 0.1)
                return;

            Width = width.Value;
            Height = height.Value;

            // Example: width 1200 and height 800 give 0.667, rounded to 0.67; width 400 and height
            // 1000 give 2.5, clamped to 1.5.
            var coefficient = (float) height.Value / width;
            var round = System.Math.Round(
                coefficient > 1.5f ? 1.5f : coefficient < 0.5f ? 0.5f : (double) coefficient,
                2);

            HeightCoefficient = (float) round;

            // Orientation uses the unclamped ratio; an exact square leaves it at its default
            // value.
            if (coefficient == 1)
                return;

            if (coefficient > 1)
            {
                Orientation = PhotoOrientation.Vertical;
            }

            if (coefficient < 1)
            {
                Orientation = PhotoOrientation.Horizontal;
            }
        }

        public PublicationFile ToPublicationFile()
        {
            // Uses OriginalImageUrl rather than ImageUrl, an empty name and the IMG type, together
            // with the stored height and width.
            return new PublicationFile(OriginalImageUrl, string.Empty, Main, DocumentType.IMG, 0L, Height, Width);
        }
    }
}
