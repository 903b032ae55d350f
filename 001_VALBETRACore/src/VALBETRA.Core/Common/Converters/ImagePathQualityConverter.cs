/*
 * Picks which variant of an image address to bind, choosing a preload, small, middle or original
 * version from the parameter.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Converter to get preview image and full finage uri
    /// </summary>
    public class ImagePathQualityConverter : MvxValueConverter<string, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(string value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // Middle is used when the parameter is null or of another type; a boxed int is not a
            // long, so passing 2 as an int also falls back to Middle.
            var quality = PhotoSize.Middle;

            if (parameter is PhotoSize)
            {
                var photoSize = (PhotoSize)parameter;
                quality = photoSize;
            }
            else if (parameter is long)
            {
                var photoSize = (long)parameter;
                // Any long is cast without a range check, so a number matching no PhotoSize
                // reaches the default branch and yields an empty string.
                quality = (PhotoSize)photoSize;
            }

            switch (quality)
            {
                case PhotoSize.Preload:
                    // For Preload, a value that IsImage accepts gets no preload address; only
                    // other values go to GetPreloadImageUri.
                    if (value.IsImage())
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return value.GetPreloadImageUri();
                    }
                case PhotoSize.Small:
                    return value.GetImagesUri(PhotoSize.Small, false);
                case PhotoSize.Middle:
                    return value.GetMiddleImageUri();
                case PhotoSize.Original:
                    // Original returns the input address untouched.
                    return value;
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
