/*
 * Gives a publication group item its background drawable, using a selected variant when the bound
 * bool is true.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts boolean value into image resource
    /// </summary>
    public class PublicationGroupBorderBackgroundConverter : MvxValueConverter<bool, Android.Graphics.Drawables.Drawable>
    {
        protected override Android.Graphics.Drawables.Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // True loads the selected background and false loads the plain item background. This
            // class loads both from the application context on each conversion and does not cache
            // them.
            if (value == true)
            {
                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_publication_groups_item_selected);
            }
            else
            {
                return ContextCompat.GetDrawable(Android.App.Application.Context, Resource.Drawable.background_publication_groups_item);
            }
        }
    }
}
