using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.ViewModels.Media;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IImageFetchService
    {
        /// <summary>
        /// The photos of the device's gallery.
        /// </summary>
        Task<List<Photo>> FetchImages();
    }
}
