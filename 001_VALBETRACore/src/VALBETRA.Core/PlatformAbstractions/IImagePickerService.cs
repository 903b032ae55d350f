/*
 * Image picking: several up to maxCount, optionally with a camera button, or one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IImagePickerService
    {
        Task<List<string>> PickImages(int maxCount, bool showCameraButton);

        Task<string> PickImage();
    }
}
