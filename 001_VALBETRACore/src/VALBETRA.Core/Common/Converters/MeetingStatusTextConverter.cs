/*
 * Shows a meeting status as localized text, where the voting-list-signing stage reads as ongoing
 * or finished depending on an expiration date passed as the binding parameter.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using MvvmCross;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Meeting status to title converter.
    /// </summary>
    public class MeetingStatusTextConverter : MvxValueConverter<MeetingStatus, string>
    {
        #region -- Overrides --

        /// <summary>
        /// Preserve marks the member to be kept when the linker trims the assembly.
        /// </summary>
        [Preserve(AllMembers = true)]
        protected override string Convert(MeetingStatus value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // The parameter must be a boxed DateTime; null or any other type makes this unboxing
            // throw, even for statuses that never use the date.
            var expirationDate = (DateTime)parameter;

            switch (value)
            {
                case MeetingStatus.INVITATION_SIGNING:
                    return Translator.GetText(LocalizableStrings.Meeting_Status_InvitationSigning);
                case MeetingStatus.IN_PROGRESS:
                    return Translator.GetText(LocalizableStrings.Meeting_Status_InProgress);
                case MeetingStatus.VOTING_LIST_SIGNING:
                    // The expiration is compared with local DateTime.Now, and a date equal to now
                    // already counts as finished.
                    if(expirationDate > DateTime.Now)
                    {
                        return Translator.GetText(LocalizableStrings.Meeting_Status_VotingListSigning);
                    }
                    else
                    {
                        return Translator.GetText(LocalizableStrings.Meeting_Status_VotingListSigningFinished);
                    }
                case MeetingStatus.FINISHED_NO_VOTING:
                    return Translator.GetText(LocalizableStrings.Meeting_Status_FinishedNoVoting);
                case MeetingStatus.FINISHED:
                    return Translator.GetText(LocalizableStrings.Meeting_Status_Finished);
                default:
                    // Statuses not listed show their raw enum name rather than an empty string.
                    return value.ToString();
            }
        }

        #endregion
    }
}
