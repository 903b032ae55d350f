/*
 * Maps TransformEnum values to shared Glide bitmap transformations created once with the
 * application context. NoTransformation and any unregistered value both give null, which callers
 * read as "apply no transform".
 */
using Android.App;
using Bumptech.Glide.Load.Resource.Bitmap;
using VALBETRA.Droid.Enums;
using System.Collections.Generic;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public static class TransformationFactory
    {
        /// <summary>
        /// Built during static initialization with Application.Context, so the first lookup must
        /// happen after the application context exists.
        /// </summary>
        static readonly Dictionary<TransformEnum, BitmapTransformation> TransformationDictionary = new Dictionary<TransformEnum, BitmapTransformation>
        {
            { TransformEnum.NoTransformation, null},
            { TransformEnum.CircleTransformation, new CircleTransformation(Application.Context)},
            { TransformEnum.BlurredTransformation, new BlurredTransformation(Application.Context)}
        };

        public static BitmapTransformation GetTransformation(TransformEnum transformEnum)
        {
            return TransformationDictionary.TryGetValue(transformEnum, out var transformation) ? transformation : null;
        }
    }
}
