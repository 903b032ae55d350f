/*
 * Switches an item between the default and selected tag background drawables on a bool flag. It
 * works like SelectedFilterItemToBackgroundConverter but uses the tag drawables.
 */
using Android.App;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class SelectedItemBackgroundConverter : MvxValueConverter<bool, Android.Graphics.Drawables.Drawable>
{
    protected override Android.Graphics.Drawables.Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
    {
        if (!value)
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.neighbor_tags_default_background);
        else
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.neighbor_tags_selected_background);
    }
}
