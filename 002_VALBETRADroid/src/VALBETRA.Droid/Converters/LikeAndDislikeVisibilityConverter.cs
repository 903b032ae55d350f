/*
 * Shows the view only for DISCUSSION and ANNOUNCEMENT publications and collapses it to Gone for
 * every other type, POLL included. It therefore never shows at the same time as the view bound
 * through PollVisibilityConverter.
 */
using Android.Views;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class LikeAndDislikeVisibilityConverter : MvxValueConverter<PublicationsType, Android.Views.ViewStates>
{
    protected override ViewStates Convert(PublicationsType value, Type targetType, object parameter, CultureInfo culture)
    {
        return (value == PublicationsType.DISCUSSION || value == PublicationsType.ANNOUNCEMENT) ? ViewStates.Visible : ViewStates.Gone;
    }
}
