/*
 * Marks a participant's checkbox active only when its status equals the status passed as the
 * converter parameter, and inactive otherwise.
 */
using System;
using System.Globalization;

using VALBETRA.Core.Units.Associations.Enums.Meeting;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Meetings
{
    public class MeetingParticipantStatusToCheckBoxConverter : MvxValueConverter<ParticipantStatus?, string>
    {
        protected override string Convert(ParticipantStatus? value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed long; any other boxed type, or null, throws on this
            // unboxing.
            int targetParticipantStatus = (int)((long)parameter);

            // A null status never equals the target, so, for example, null compared against
            // parameter 2 gives the inactive icon.
            if (value != (ParticipantStatus)targetParticipantStatus)
            {
                return "res:shared_custom_checkbox_inactive";
            }

            return "res:shared_custom_checkbox_active";
        }
    }
}
