using System;
using System.Globalization;
using Android.Runtime;
using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales message text and outputs corresponding send icon
    /// </summary>
    public class MessageTextToSendIconConverter : MvxValueConverter<string, string>
    {
        /// <summary>
        /// Null, empty and whitespace-only text all select the inactive send icon. Any other
        /// character switches to the active one.
        /// </summary>
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
                return "res:messenger_send_message_inactive_icon";

            return "res:messenger_send_message_icon";
        }
    }
}
