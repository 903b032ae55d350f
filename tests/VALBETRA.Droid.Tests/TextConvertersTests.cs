/*
 * Checks the text each Droid converter gives for a value, calling it as a binding to a string
 * would through Show with the invariant culture. The expected texts are looked up with
 * Translator.GetText rather than written out, so the asserts follow whatever the resources hold
 * for each key and not fixed words.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Text;
using MvvmCross.Converters;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Models.Utilities;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.Converters.Counters;
using VALBETRA.Droid.Converters.Meetings;
using VALBETRA.Droid.Converters.Notifications;
using Xunit;

namespace VALBETRA.Droid.Tests
{
    public class TextConvertersTests
    {
        /// <summary>
        /// The parameter defaults to null for converters that read only the value.
        /// </summary>
        private static object Show(IMvxValueConverter converter, object value, object parameter = null)
            => converter.Convert(value, typeof(string), parameter, CultureInfo.InvariantCulture);

        [Fact]
        public void A_flag_or_a_count_reads_as_the_text_of_its_state()
        {
            // Only a count of 0 and a count of 4 are tried; counts between them are left open by
            // this test.
            Assert.Equal(Translator.GetText("RateServiceString"), Show(new TextVotedToVisibilityConverter(), 0));
            Assert.Equal(Translator.GetText("ReaMoreString"), Show(new TextVotedToVisibilityConverter(), 4));
            Assert.Equal(Translator.GetText("Meeting.VotingList.YourAnswersSubtitle"), Show(new VotingListSubtitleConverter(), true));
            Assert.Equal(Translator.GetText("Meeting.VotingList.SetAnswersSubtitle"), Show(new VotingListSubtitleConverter(), false));
            Assert.Equal(Translator.GetText("Association.Meeting.Ownership.ForValue"), Show(new MeetingAnswerTextConverter(), true));
            Assert.Equal(Translator.GetText("Association.Meeting.Ownership.AgainstValue"), Show(new MeetingAnswerTextConverter(), false));
            Assert.Equal(Translator.GetText("SwitchOnNotificationsString"), Show(new NotificationsTextBoolToVisibilityConverter(), false));
            Assert.Equal(Translator.GetText("SwitchOffNotificationsString"), Show(new NotificationsTextBoolToVisibilityConverter(), true));
        }

        [Fact]
        public void A_payment_is_named_after_its_only_detail_and_keeps_its_own_name_otherwise()
        {
            var converter = new UtilitiesPaymentDetailsNameConverter();
            var water = new BillFlowItemDetail { Name = "Water" };

            // With no detail or with two details the converter hands back the value it was given;
            // with exactly one it gives that detail's Name instead, here Water.
            Assert.Equal("Utilities", Show(converter, "Utilities", new List<BillFlowItemDetail>()));
            Assert.Equal("Water", Show(converter, "Utilities", new List<BillFlowItemDetail> { water }));
            Assert.Equal("Utilities", Show(converter, "Utilities", new List<BillFlowItemDetail> { water, new BillFlowItemDetail { Name = "Heat" } }));
        }

        [Fact]
        public void An_indication_field_takes_signed_decimal_numbers_only_while_it_may_be_edited()
        {
            var converter = new IndicationsEditTextEnabledConverter();

            // While editable, the input type is the number class OR'd with the decimal and signed
            // flags; once not, it is InputTypes.Null.
            Assert.Equal(InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned, Show(converter, true));
            Assert.Equal(InputTypes.Null, Show(converter, false));
        }
    }
}
