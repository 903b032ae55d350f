/*
 * Shows the bound view for both Selected and PartiallySelected, so a partial selection counts as
 * selected. Unselected and any other value collapse it to Gone, using the same grouping as
 * UtilitiesPayMultipleItemBackgroundConverter.
 */
using Android.Views;
using VALBETRA.Core.Common.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace VALBETRA.Droid.Converters;

[Android.Runtime.Preserve(AllMembers = true)]
public class SelectionVisibilityConverter : MvxValueConverter<SelectType, ViewStates>
{
    protected override ViewStates Convert(SelectType value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
        switch (value)
        {
            case SelectType.Selected:
            case SelectType.PartiallySelected:
                return ViewStates.Visible;
            default:
                return ViewStates.Gone;
        }
    }
}
