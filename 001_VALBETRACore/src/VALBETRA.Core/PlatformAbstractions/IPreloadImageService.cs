/*
 * Loads images ahead of display by image code, one or many.
 */
using System.Collections.Generic;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IPreloadImageService
    {
        void PreloadImage(string imageCode);

        void PreloadImages(IEnumerable<string> imageCodes);
    }
}
