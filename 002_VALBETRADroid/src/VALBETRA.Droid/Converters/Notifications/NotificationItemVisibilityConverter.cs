/*
 * Shows a notification item only when both the bound bool and a bool passed as the parameter are
 * true; otherwise the item is collapsed with Gone.
 */
using System;
using System.Globalization;

using Android.Views;

using MvvmCross.Converters;
using MvvmCross;

namespace VALBETRA.Droid.Converters.Notifications
{
    [Preserve(AllMembers = true)]
    public class NotificationItemVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // The && short-circuits, so the parameter is only unboxed when the value is true, and
            // only then does a non-bool parameter throw.
            if (value && ((bool)parameter))
            {
                return ViewStates.Visible;
            }
            else
            {
                return ViewStates.Gone;
            }
        }
    }
}
