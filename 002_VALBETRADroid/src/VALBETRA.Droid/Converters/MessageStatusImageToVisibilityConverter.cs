/*
 * Returns a res: image path for a message status rather than a visibility. SENT, DELIVERED and
 * VIEWED each have their own status icon.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class MessageStatusImageToVisibilityConverter : MvxValueConverter<VALBETRA.Core.Units.Messenger.Enums.MessageStatus, string>
{
    protected override string Convert(VALBETRA.Core.Units.Messenger.Enums.MessageStatus value, Type targetType, object parameter, CultureInfo culture)
    {
        // Every other status, such as FORMED or FAILED, gets an empty path instead of an
        // exception.
        return value switch
        {
            MessageStatus.SENT => "res:messenger_status_sent_icon",
            MessageStatus.DELIVERED => "res:messenger_status_delivered_icon",
            MessageStatus.VIEWED => "res:messenger_status_viewed_icon",
            _ => string.Empty
        };
    }
}
