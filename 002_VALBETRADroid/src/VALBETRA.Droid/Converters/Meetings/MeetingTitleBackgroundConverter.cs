/*
 * Chooses the meeting title background drawable, loaded with the application context:
 * pic_meeting_title_2 for INITIALS_LAW_3270 and pic_meeting_title_1 for every other meeting type.
 */
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using MvvmCross.Converters;
using System;
using System.Globalization;
using VALBETRA.Droid.Extensions;
using Application = Android.App.Application;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingTitleBackgroundConverter : MvxValueConverter<MeetingType, Drawable>
    {
        protected override Drawable Convert(MeetingType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MeetingType.INITIALS_LAW_3270:
                    return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_meeting_title_2);

                // The default covers every remaining type, so a new meeting type gets the first
                // background unless a case is added for it.
                default:
                    return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.pic_meeting_title_1);
            }
        }
    }
}
