/*
 * Shows the view only for APPROVED apartments. It is the exact inverse of
 * UserApartmentRequestToVisibilityConverter, so for any status exactly one of the two bound views
 * is Visible.
 */
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class UserApartmentApprovedStatusToVisibilityConverter : MvxValueConverter<ApartmentStatus, ViewStates>
{
    protected override ViewStates Convert(ApartmentStatus value, Type targetType, object parameter, CultureInfo culture)
    {
        return value == ApartmentStatus.APPROVED ? ViewStates.Visible : ViewStates.Gone; 
    }
}
