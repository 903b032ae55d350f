/*
 * Shows the admin request panel for either request kind, organisation owner or user owner, and
 * collapses it with Gone for None.
 */
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Counters
{
    public class AdminRequestVisibilityConverter : MvxValueConverter<AdminRequestState, ViewStates>
    {
        protected override ViewStates Convert(AdminRequestState value, Type targetType, object parameter, CultureInfo culture)
        {
            // The default arm also returns Gone, so any state added to the enum stays hidden until
            // it gets its own arm here.
            return value switch
            {
                AdminRequestState.None => ViewStates.Gone,
                AdminRequestState.RequestOrganisationOwner or AdminRequestState.RequestUserOwner => ViewStates.Visible,
                _ => ViewStates.Gone
            };
        }
    }
}
