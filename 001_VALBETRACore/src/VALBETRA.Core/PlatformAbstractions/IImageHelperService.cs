using System.Threading.Tasks;

namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IImageHelperService
    {
        /// <summary>
        /// The path of the cached copy of the image at <paramref name="imageUrl"/>, or null.
        /// </summary>
        Task<string> GetImageDataFromCache(string imageUrl);
    }
}
