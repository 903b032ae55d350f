/*
 * Turns a stored image or file reference into a URL. Empty references, references for which
 * IsImage() holds and, for images, the Original size are passed through unchanged. Absolute http
 * links get a size suffix, and anything else is treated as a storage code and resolved against
 * SettingUriService.PrivateRestUri.
 */
using System;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Settings;

namespace VALBETRA.Core.Common.Extensions
{
    public static class ImageUriExtensions
    {
        /// <summary>
        /// Shortcuts that fix the size and leave compress off.
        /// </summary>
        public static string GetPreloadImageUri(this string imageLink)
        {
            return GetImagesUri(imageLink, PhotoSize.Preload, false);
        }
        
        public static string GetMiddleImageUri(this string imageLink)
        {
            return GetImagesUri(imageLink, PhotoSize.Middle, false);
        }
        
        /// <summary>
        /// Получает ссылку на картинку или отдает ту же ссылку, если не удается определить тип медиа
        /// </summary>
        /// <param name="imageLink">Ссылка на фото</param>
        /// <param name="compress">Флаг оптимизации (обычное фото или картинка для обложки)</param>
        /// <returns>Получает ссылку на картинку</returns>
        public static string GetImagesUri(this string imageLink, PhotoSize ratio = PhotoSize.Middle, bool compress = false)
        {
            if (string.IsNullOrEmpty(imageLink))
            {
                return imageLink;
            }

            if (imageLink.IsImage())
            {
                return imageLink;
            }
            
            if (ratio == PhotoSize.Original)
            {
                return imageLink;
            }

            // The prefix check is ordinal and case-sensitive, so "https" links match as well, but
            // "HTTP" links fall through to the storage branch.
            if (imageLink.StartsWith("http", StringComparison.Ordinal))
            {
                // The suffix carries the numeric value of the PhotoSize member, and compress adds
                // "-v2" after it.
                return compress 
                    ? $"{imageLink}-s{(int) ratio}-v2"
                    : $"{imageLink}-s{(int) ratio}";
            }

            // A storage code gets the size as a query parameter, and this URL asks for compression
            // whatever the compress flag says.
            return $"{SettingUriService.PrivateRestUri}/storage/get/{imageLink}" + $"?img_size={(int) ratio}&img_compress=true&img_type=SOURCE";
        }
        
        /// <summary>
        /// Same pass-through rules as GetImagesUri, but with no size handling: http links are
        /// returned as they are, and codes get the bare storage path.
        /// </summary>
        public static string GetFileUri(this string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return code;
            }

            if (code.IsImage())
            {
                return code;
            }

            if (code.StartsWith("http", StringComparison.Ordinal))
            {
                return code;
            }

            return $"{SettingUriService.PrivateRestUri}/storage/get/{code}";
        }
    }
}
