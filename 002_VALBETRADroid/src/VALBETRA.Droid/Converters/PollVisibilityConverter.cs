/*
 * Shows the view only for POLL publications and collapses it to Gone otherwise. Its set of types
 * is disjoint from LikeAndDislikeVisibilityConverter's, so the two views are never visible
 * together.
 */
using Android.Views;
using VALBETRA.Core.Units.Publications.Enums;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class PollVisibilityConverter : MvxValueConverter<PublicationsType, Android.Views.ViewStates>
{
    protected override ViewStates Convert(PublicationsType value, Type targetType, object parameter, CultureInfo culture)
    {
        return (value == PublicationsType.POLL ? ViewStates.Visible : ViewStates.Gone);
    }
}
