/*
 * Shows the view for every apartment status other than APPROVED and collapses it to Gone once the
 * status is APPROVED.
 */
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using MvvmCross.Converters;
using System;
using System.Globalization;
using Math = System.Math;
using View = Android.Views.View;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class UserApartmentRequestToVisibilityConverter : MvxValueConverter<ApartmentStatus, ViewStates>
{
    protected override ViewStates Convert(ApartmentStatus value, Type targetType, object parameter, CultureInfo culture)
    {
        return value != ApartmentStatus.APPROVED ? ViewStates.Visible : ViewStates.Gone;
    }
}
