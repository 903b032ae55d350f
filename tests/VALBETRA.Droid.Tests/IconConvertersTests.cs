/*
 * Checks MvvmCross value converters that turn view model values into drawable references or check
 * states. Show calls Convert with object as the target type and the invariant culture. Res builds
 * the "res:" string each converter is expected to return, so every expected value follows a
 * drawable name in the generated Resource class. The cases cover true and false, blank and
 * non-blank text, each SelectType case plus one value outside them, and enum values compared with
 * a parameter passed as a long.
 */
using System.Globalization;
using MvvmCross.Converters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.Converters.CustomerService;
using VALBETRA.Droid.Converters.Meetings;
using Xunit;

namespace VALBETRA.Droid.Tests
{
    public class IconConvertersTests
    {
        /// <summary>
        /// The parameter defaults to null for converters that look only at the value.
        /// </summary>
        private static object Show(IMvxValueConverter converter, object value, object parameter = null)
            => converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

        // the image loaders take "res:" and the name of a drawable the app holds
        private static string Res(string drawableName) => "res:" + drawableName;

        [Fact]
        public void A_like_an_answer_and_a_message_text_show_the_icon_of_their_state()
        {
            // nameof on the Resource.Drawable field gives the drawable's name, so renaming a
            // drawable breaks the build here instead of failing at run time.
            Assert.Equal(Res(nameof(Resource.Drawable.publication_like_selected_icon)), Show(new CommentLikeImageColorConverter(), true));
            Assert.Equal(Res(nameof(Resource.Drawable.publication_like_icon)), Show(new CommentLikeImageColorConverter(), false));
            Assert.Equal(Res(nameof(Resource.Drawable.meeting_answer_yes_icon)), Show(new MeetingAnswerIconConverter(), true));
            Assert.Equal(Res(nameof(Resource.Drawable.meeting_answer_no_icon)), Show(new MeetingAnswerIconConverter(), false));
            // Text that is only whitespace counts as nothing to send, so it gets the inactive
            // icon.
            Assert.Equal(Res(nameof(Resource.Drawable.messenger_send_message_inactive_icon)), Show(new MessageTextToSendIconConverter(), "  "));
            Assert.Equal(Res(nameof(Resource.Drawable.messenger_send_message_icon)), Show(new MessageTextToSendIconConverter(), "hi"));
        }

        [Fact]
        public void A_check_box_shows_checked_partly_checked_or_empty_by_the_selection()
        {
            var selection = new SelectionToImageConverter();
            Assert.Equal(Res(nameof(Resource.Drawable.shared_rect_checkbox_inactive)), Show(selection, SelectType.Unselected));
            Assert.Equal(Res(nameof(Resource.Drawable.shared_rect_checkbox_active)), Show(selection, SelectType.Selected));
            Assert.Equal(Res(nameof(Resource.Drawable.shared_rect_partially_active)), Show(selection, SelectType.PartiallySelected));
            // A SelectType cast from 7, which matches none of the three values above, gives an
            // empty string instead of a drawable.
            Assert.Equal(string.Empty, Show(selection, (SelectType)7));

            var participant = new MeetingParticipantStatusToCheckBoxConverter();
            // The parameter carries the status to match, as a long. The box is active only when
            // the value equals it, so ACTIVE against REGISTRATION shows inactive.
            Assert.Equal(Res(nameof(Resource.Drawable.shared_custom_checkbox_active)), Show(participant, ParticipantStatus.REGISTRATION, (long)ParticipantStatus.REGISTRATION));
            Assert.Equal(Res(nameof(Resource.Drawable.shared_custom_checkbox_inactive)), Show(participant, ParticipantStatus.ACTIVE, (long)ParticipantStatus.REGISTRATION));
        }

        [Fact]
        public void An_option_is_checked_only_when_it_is_the_one_its_parameter_names()
        {
            // These converters return a boxed bool: true when the enum value equals the long
            // parameter, and false when it differs or when the value is null.
            Assert.Equal(true, Show(new ProceedStatusSelectedConverter(), CustomerTaskStatus.CANCELED, (long)CustomerTaskStatus.CANCELED));
            Assert.Equal(false, Show(new ProceedStatusSelectedConverter(), null, (long)CustomerTaskStatus.NEW));
            Assert.Equal(true, Show(new SelectedCategoryTypeToCheckBoxConverter(), CustomerTaskCategoryType.COMMON_BUILDING, (long)CustomerTaskCategoryType.COMMON_BUILDING));
            Assert.Equal(false, Show(new SelectedCategoryTypeToCheckBoxConverter(), CustomerTaskCategoryType.APARTMENT, (long)CustomerTaskCategoryType.COMMON));
            Assert.Equal(true, Show(new SortTypeSelectedConverter(), NeighborSortType.LAST_NAME, (long)NeighborSortType.LAST_NAME));
            Assert.Equal(false, Show(new SortTypeSelectedConverter(), NeighborSortType.APARTMENT, (long)NeighborSortType.FIRST_NAME));
        }
    }
}
