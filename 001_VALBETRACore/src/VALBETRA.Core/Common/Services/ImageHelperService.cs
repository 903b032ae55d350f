/*
 * Downloads an image from its address and hands the stream to the storage operation service, which
 * writes it into the temporary folder and returns the string it yields. An empty or null address,
 * an HTTP failure or an invalid request returns null instead of throwing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Interfaces;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Loads a shown image into the temporary folder so that it can be shared as a file
    /// </summary>
    public class ImageHelperService : IImageHelperService
    {
        /// <summary>
        /// Static, so one client is shared by every instance and every call.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        private readonly IStorageOperationService _storageOperationService;

        public ImageHelperService(IStorageOperationService storageOperationService)
        {
            _storageOperationService = storageOperationService;
        }

        public async Task<string> GetImageDataFromCache(string imageUrl)
        {
            if (string.IsNullOrEmpty(imageUrl))
            {
                return null;
            }

            try
            {
                using var stream = await HttpClient.GetStreamAsync(imageUrl);
                // The using declaration disposes the stream only after the storage call returns,
                // so that call must finish reading the stream before it returns.
                return _storageOperationService.GetImageFromStreamAndSaveToTempFolder(stream, imageUrl);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is InvalidOperationException)
            {
                // Only these two exception types turn into null; HttpClient throws
                // InvalidOperationException for a relative address, and any other exception still
                // reaches the caller.
                return null;
            }
        }
    }
}
