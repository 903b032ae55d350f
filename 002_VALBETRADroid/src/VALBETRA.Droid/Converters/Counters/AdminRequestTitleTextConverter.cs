/*
 * Looks up the localized title of the admin request panel through Translator, with a key named
 * after the state for each of the two request kinds.
 */
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Counters;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.Counters
{
    public class AdminRequestTitleTextConverter : MvxValueConverter<AdminRequestState, string>
    {
        protected override string Convert(AdminRequestState value, Type targetType, object parameter, CultureInfo culture)
        {
            // None and any unlisted state return an empty string, so the title stays blank for
            // them.
            return value switch
            {
                AdminRequestState.RequestUserOwner => Translator.GetText("Counter.AdminRequest.RequestUserOwner"),
                AdminRequestState.RequestOrganisationOwner => Translator.GetText("Counter.AdminRequest.RequestOrganisationOwner"),
                _ => string.Empty,
            };
        }
    }
}
