/*
 * Picks a pay-multiple item background from a selection state. Selected and PartiallySelected
 * share the active drawable, and Unselected or any other value gets the inactive one. Each
 * drawable is fetched through ContextCompat with the application context.
 */
using Android.App;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Enums;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Runtime.CompilerServices;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

public class UtilitiesPayMultipleItemBackgroundConverter : MvxValueConverter<SelectType, Android.Graphics.Drawables.Drawable>
{
    protected override Android.Graphics.Drawables.Drawable Convert(SelectType value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Uses the same grouping as SelectionVisibilityConverter, where PartiallySelected also
        // counts as selected.
        if (value == SelectType.Selected || value == SelectType.PartiallySelected)
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utilities_pay_multiple_item_background);
        else
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.utilities_pay_multiple_inactive_item_background);

    }
}
