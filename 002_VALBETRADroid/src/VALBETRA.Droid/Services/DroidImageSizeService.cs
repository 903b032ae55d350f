/*
 * Reads a photo's pixel dimensions from its EXIF header and returns them as the image appears
 * after rotation. Any failure is logged as a warning and yields null.
 */
using System;
using Microsoft.Extensions.Logging;
using MvvmCross;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using Android.Media;
using Android.Runtime;
using Java.Lang;

namespace VALBETRA.Droid.Services
{
    public class DroidImageSizeService : Java.Lang.Object, IImageSizeService
    {
        public ImageSize GetImageSize(string pathToPhoto)
        {
            try
            {
                var imageParams = new ExifInterface(pathToPhoto);
                // Missing tags read as 0, so a photo without size tags gives 0 x 0 rather than an
                // exception.
                var width = imageParams.GetAttributeInt(ExifInterface.TagImageWidth, 0);
                var length = imageParams.GetAttributeInt(ExifInterface.TagImageLength, 0);
                var orientation = imageParams.GetAttributeInt(ExifInterface.TagOrientation, 0);
                // Quarter turns swap the axes: a 4000 x 3000 photo tagged Rotate90 comes back as
                // 3000 wide and 4000 long.
                if (orientation == (int)Android.Media.Orientation.Rotate90 ||
                    orientation == (int)Android.Media.Orientation.Rotate270)
                {
                    return new ImageSize(length, width);
                }

                return new ImageSize(width, length);
            }
            catch (System.Exception ex)
            {
                // The logger is resolved only when reading the photo fails.
                var logger = Mvx.IoCProvider.Resolve<ILogger<DroidImageSizeService>>();
                logger?.Log(LogLevel.Warning, ex, nameof(GetImageSize));
                return null;
            }
        }
    }
}
