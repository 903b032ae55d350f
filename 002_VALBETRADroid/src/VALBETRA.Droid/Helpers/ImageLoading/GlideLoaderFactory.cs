/*
 * Picks an image loader for a view and URL by running each registered check predicate and
 * returning the loader of the first match. With no match the result is null, which ImageHelper
 * treats as nothing to show.
 */
using System;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public static class GlideLoaderFactory
    {
        /// <summary>
        /// Keys are static method groups, each converted to a delegate, and one loader instance per
        /// source type serves all views. Entries are tried in the dictionary's enumeration order
        /// and the first true check wins, so overlapping checks depend on that order.
        /// </summary>
        static readonly Dictionary<Func<ImageView, string, bool>, GlideImageLoader> _loaderDictionary =
            new Dictionary<Func<ImageView, string, bool>, GlideImageLoader>
        {
            { GlideAnimationFromResourceLoader.Check, new GlideAnimationFromResourceLoader() },
            { FromResourceLoader.Check, new FromResourceLoader() },
            { GlideFromResourceLoader.Check, new GlideFromResourceLoader() },
            { GlideFromMediaUrlLoader.Check, new GlideFromMediaUrlLoader() },
            { GlideFromStorageUrlLoader.Check, new GlideFromStorageUrlLoader() },
            { GlideFromUrlLoader.Check, new GlideFromUrlLoader() },
            { GlideFromApiUrlLoader.Check, new GlideFromApiUrlLoader() }
        };
            
        public static GlideImageLoader GetLoader(this ImageView imageView, string url)
        {
            return _loaderDictionary.FirstOrDefault(x => x.Key(imageView, url)).Value;
        }
    }
}
