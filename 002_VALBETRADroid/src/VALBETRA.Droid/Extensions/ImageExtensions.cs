/*
 * Resolves image strings for the UI. A "res:" name becomes a drawable id found by reflection on
 * Resource.Drawable, and other paths become sized image URIs via GetImagesUri. Content URIs pass
 * through unchanged.
 */
using System;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;

namespace VALBETRA.Droid.Extensions
{
    public static class ImageExtensions
    {
        public static int GetDrawableIdFromString(this string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    return 0;
                }
            
                // Example: "res:ic_logo" becomes the field name "ic_logo". A string without the
                // prefix is used as the name directly.
                var drawableName = url.StartsWith("res:") ? url["res:".Length..] : url;
                var imageIdObject = typeof(Resource.Drawable).GetField(drawableName)?.GetValue(null);
                // A missing field gives null and so 0, which callers treat as "no image".
                // Reflection exceptions are logged and then rethrown to the caller.
                return (int?)imageIdObject ?? 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        
        public static string GetThumbnailImageUri(this string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                return string.Empty;
            }
        
            if (uri.Contains("content://"))
            {
                return uri;
            }

            return uri.GetImagesUri(PhotoSize.Small);
        }

        public static string GetImageUri(this string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                return string.Empty;
            }
        
            if (uri.Contains("content://"))
            {
                return uri;
            }

            // Same rules as the thumbnail variant, but requests the Middle size instead of Small.
            return uri.GetImagesUri(PhotoSize.Middle);
        }
    }
}
