/*
 * Shows a view only for an apartment whose status is APPROVED, and removes it from layout for
 * every other status.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Droid.BottomBar;
using Java.Lang;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales apartment status and outputs corresponding visibility
    /// </summary>
    [Preserve(AllMembers = true)]
    public class UserApartmentStatusToVisibilityConverter : MvxValueConverter<ApartmentStatus, ViewStates>
    {
        protected override ViewStates Convert(ApartmentStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every other ApartmentStatus value returns Gone. A status added to the enum is
            // therefore hidden unless it gets its own check here.
            if (value == ApartmentStatus.APPROVED)
                return ViewStates.Visible;
            return ViewStates.Gone;
        }
    }
}
