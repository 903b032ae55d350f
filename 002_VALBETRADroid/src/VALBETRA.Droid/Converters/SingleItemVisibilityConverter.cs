/*
 * Shows a view only when the bound value is a list holding two or more items.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Collections;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class SingleItemVisibilityConverter : MvxValueConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null and values that are not an IList fail the as cast and give Gone. Lists of zero or
        // one item also give Gone.
        var array = value as IList;
        if (array == null) return ViewStates.Gone;   
        return array != null && array.Count > 1 ? ViewStates.Visible : ViewStates.Gone;
    }
}
