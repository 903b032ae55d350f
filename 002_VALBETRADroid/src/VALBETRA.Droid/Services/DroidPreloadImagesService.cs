/*
 * Asks Glide to preload images into its cache, posting each request to the current activity's UI
 * thread and ignoring all failures.
 */
using Bumptech.Glide;
using VALBETRA.Core.PlatformAbstractions;
using System;
using System.Collections.Generic;
using Android.App;
using Java.Lang;
using Plugin.CurrentActivity;

namespace VALBETRA.Droid.Services
{
    public class DroidPreloadImagesService : IPreloadImageService
    {
        public void PreloadImage(string imageCode)
        {
            // Null or empty codes are skipped without posting anything.
            if (string.IsNullOrEmpty(imageCode))
                return;
            try
            {
                // Errors raised here, such as having no current activity, are swallowed. Errors
                // inside the posted lambda happen later and are not caught by this try.
                CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
                {
                    Glide.With(Application.Context)
                        .Load(imageCode)
                        .Preload();
                });
            }
            catch (System.Exception)
            {
            }
        }

        public void PreloadImages(IEnumerable<string> imageCodes)
        {
            try
            {
                // A null sequence throws at foreach and is swallowed, so nothing is preloaded.
                foreach (var imageCode in imageCodes)
                {
                    PreloadImage(imageCode);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
