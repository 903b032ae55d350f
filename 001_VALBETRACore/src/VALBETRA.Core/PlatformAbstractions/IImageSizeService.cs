/*
 * Reads the size of the image stored at a path.
 */
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IImageSizeService
    {
        ImageSize GetImageSize(string pathToPhoto);
    }
}
