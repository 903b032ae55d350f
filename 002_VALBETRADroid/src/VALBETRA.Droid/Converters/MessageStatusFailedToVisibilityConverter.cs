/*
 * Shows the bound view unless the message status is one of four progress states.
 */
using Android.Views;
using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Math = System.Math;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class MessageStatusFailedToVisibilityConverter : MvxValueConverter<MessageStatus, ViewStates>
{
    protected override ViewStates Convert(MessageStatus value, Type targetType, object parameter, CultureInfo culture)
    {
        // FORMED, SENT, DELIVERED and VIEWED collapse the view to Gone. Any other status, FAILED
        // included, leaves it Visible.
        if (value == MessageStatus.FORMED || value == MessageStatus.SENT || value == MessageStatus.DELIVERED || value == MessageStatus.VIEWED)
            return ViewStates.Gone;

        return ViewStates.Visible;
    }
}
