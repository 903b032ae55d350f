/*
 * Wraps the Xamarin.Essentials file picker, limited to images, for the core's image picking.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;
using Xamarin.Essentials;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// Picks images through the system's file picker, one at a time; a user who cancels picks none.
    /// </summary>
    public class DroidImagePickerService : IImagePickerService
    {
        /// <summary>
        /// The answer holds at most one path: the picked image, or none when the picker returns no
        /// file.
        /// </summary>
        public async Task<List<string>> PickImages(int maxCount, bool showCameraButton)
        {
            var image = await PickImage();
            return string.IsNullOrEmpty(image) ? new List<string>() : new List<string> { image };
        }

        public async Task<string> PickImage()
        {
            var file = await FilePicker.PickAsync(new PickOptions
            {
                FileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
                {
                    { DevicePlatform.Android, new[] { MimeTypeExtensions.ImageType } }
                })
            });
            // Null when the picker is cancelled, because PickAsync then gives no file.
            return file?.FullPath;
        }
    }
}
