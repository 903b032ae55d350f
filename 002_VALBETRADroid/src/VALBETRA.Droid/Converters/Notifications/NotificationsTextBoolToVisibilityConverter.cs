/*
 * Gives the localized caption for the notifications switch. A false value yields the
 * SwitchOnNotificationsString text and a true value yields the SwitchOffNotificationsString text.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Resources;

using MvvmCross.Converters;
using MvvmCross;

namespace VALBETRA.Droid.Converters.Notifications
{
    [Preserve(AllMembers = true)]
    public class NotificationsTextBoolToVisibilityConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == false)
            {
                return Translator.GetText("SwitchOnNotificationsString");
            }
            else
            {
                return Translator.GetText("SwitchOffNotificationsString");
            }
        }
    }
}
