/*
 * Picks the background drawable for a version icon from the version's priority, with one drawable
 * for each of the four priority levels.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Graphics.Drawables;

using AndroidX.Core.Content;

using VALBETRA.Core.Units.ProfileInformation.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Profile
{
    public class VersionIconBackgroundConverter : MvxValueConverter<VersionPriority, Drawable>
    {
        protected override Drawable Convert(VersionPriority value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // These four drawable ids are the same ones NotificationTypeToBackgroundConverter
                // uses for version notifications, so a change to either mapping needs the same
                // change in the other to keep them in step.
                case VersionPriority.CRITICAL:
                    return ContextCompat.GetDrawable(Application.Context, 2131166155);
                case VersionPriority.MAJOR:
                    return ContextCompat.GetDrawable(Application.Context, 2131166154);
                case VersionPriority.MINOR:
                    return ContextCompat.GetDrawable(Application.Context, 2131166153);
                case VersionPriority.TRIVIAL:
                    return ContextCompat.GetDrawable(Application.Context, 2131166152);
                default:
                    // An unlisted priority returns null instead of a drawable.
                    return null;
            }
        }
    }
}
