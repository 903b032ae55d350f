/*
 * Checks the ViewStates each Droid visibility converter gives for a value, called as a binding to
 * a view's visibility would through Show with the invariant culture. The tests are grouped by the
 * kind of value read: a single flag, a flag paired with a parameter flag, a text, a count or list,
 * and an enum state. Each assert pins one value and parameter pair, so pairs not listed are left
 * open. The asserts also fix which converters hide with Gone, freeing the view's space, and which
 * with Invisible, keeping it.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.Converters.AssociationsCardsConverters;
using VALBETRA.Droid.Converters.CustomerService;
using VALBETRA.Droid.Converters.Meetings;
using VALBETRA.Droid.Converters.Notifications;
using VALBETRA.Droid.Converters.Profile;
using Xunit;

namespace VALBETRA.Droid.Tests
{
    public class VisibilityConvertersTests
    {
        /// <summary>
        /// The parameter defaults to null for converters that read only the value.
        /// </summary>
        private static object Show(IMvxValueConverter converter, object value, object parameter = null)
            => converter.Convert(value, typeof(ViewStates), parameter, CultureInfo.InvariantCulture);

        [Fact]
        public void A_flag_shows_its_view_or_hides_it_gone_or_invisible_as_each_converter_says()
        {
            // The plain and Inversion pairs hide with Gone. The Invisible pairs hide with
            // Invisible.
            Assert.Equal(ViewStates.Visible, Show(new BoolToVisibilityConverter(), true));
            Assert.Equal(ViewStates.Gone, Show(new BoolToVisibilityConverter(), false));
            Assert.Equal(ViewStates.Gone, Show(new BoolToVisibilityInversionConverter(), true));
            Assert.Equal(ViewStates.Visible, Show(new BoolToVisibilityInversionConverter(), false));
            Assert.Equal(ViewStates.Visible, Show(new BoolToInvisibleConverter(), true));
            Assert.Equal(ViewStates.Invisible, Show(new BoolToInvisibleConverter(), false));
            Assert.Equal(ViewStates.Invisible, Show(new BoolToInvisibleInversionConverter(), true));
            Assert.Equal(ViewStates.Visible, Show(new BoolToInvisibleInversionConverter(), false));
        }

        [Fact]
        public void An_association_card_shows_its_info_demo_and_approval_parts_by_its_flag_and_the_flag_of_its_parameter()
        {
            // Of the three pairs tried, only value true with parameter false hides the info part.
            Assert.Equal(ViewStates.Visible, Show(new AssociationInfoVisibilityConverter(), false, true));
            Assert.Equal(ViewStates.Gone, Show(new AssociationInfoVisibilityConverter(), true, false));
            Assert.Equal(ViewStates.Visible, Show(new AssociationInfoVisibilityConverter(), true, true));

            // The demo button is Visible only for value true with parameter false; a true
            // parameter hides it even when the value is true.
            Assert.Equal(ViewStates.Gone, Show(new DemoButtonVisibilityConverter(), false, false));
            Assert.Equal(ViewStates.Visible, Show(new DemoButtonVisibilityConverter(), true, false));
            Assert.Equal(ViewStates.Gone, Show(new DemoButtonVisibilityConverter(), true, true));

            // Demo info needs both flags true; otherwise it is Invisible, not Gone.
            Assert.Equal(ViewStates.Invisible, Show(new DemoInfoConverter(), false, true));
            Assert.Equal(ViewStates.Invisible, Show(new DemoInfoConverter(), true, false));
            Assert.Equal(ViewStates.Visible, Show(new DemoInfoConverter(), true, true));

            // The waiting-for-approval part shows only when both flags are false; either one true
            // makes it Invisible.
            Assert.Equal(ViewStates.Invisible, Show(new WaitingForApprovalVisibilityConverter(), true, false));
            Assert.Equal(ViewStates.Visible, Show(new WaitingForApprovalVisibilityConverter(), false, false));
            Assert.Equal(ViewStates.Invisible, Show(new WaitingForApprovalVisibilityConverter(), false, true));
        }

        [Fact]
        public void A_flag_with_a_second_flag_hides_its_view_unless_both_allow_it()
        {
            // Visible only when both flags are false; a true value or a true parameter alone gives
            // Gone.
            Assert.Equal(ViewStates.Gone, Show(new BoolToViewGoneSpecialConverter(), false, true));
            Assert.Equal(ViewStates.Visible, Show(new BoolToViewGoneSpecialConverter(), false, false));
            Assert.Equal(ViewStates.Gone, Show(new BoolToViewGoneSpecialConverter(), true, false));

            // With the value true, the parameter alone decides: true shows the item, false gives
            // Gone.
            Assert.Equal(ViewStates.Visible, Show(new NotificationItemVisibilityConverter(), true, true));
            Assert.Equal(ViewStates.Gone, Show(new NotificationItemVisibilityConverter(), true, false));
        }

        [Fact]
        public void A_text_shows_or_hides_its_view_by_whether_it_is_blank_or_equal_to_the_parameter()
        {
            // A text of only a space counts as blank and gives Gone, just as an empty one would be
            // expected to.
            Assert.Equal(ViewStates.Gone, Show(new StringToVisibilityConverter(), " "));
            Assert.Equal(ViewStates.Visible, Show(new StringToVisibilityConverter(), "text"));
            // The two inversions differ in how they hide: text gives Invisible for the first and
            // Gone for the second.
            Assert.Equal(ViewStates.Visible, Show(new StringToVisibilityInversionConverter(), null));
            Assert.Equal(ViewStates.Invisible, Show(new StringToVisibilityInversionConverter(), "text"));
            Assert.Equal(ViewStates.Visible, Show(new StringToVisibilityGoneInversionConverter(), ""));
            Assert.Equal(ViewStates.Gone, Show(new StringToVisibilityGoneInversionConverter(), "text"));

            // A true parameter hides the view even when the text is filled; with false, blank text
            // still hides it, so only filled text with false shows it.
            Assert.Equal(ViewStates.Gone, Show(new StringNullOrEmptyOrAvailableToVisibilityConverter(), "text", true));
            Assert.Equal(ViewStates.Gone, Show(new StringNullOrEmptyOrAvailableToVisibilityConverter(), " ", false));
            Assert.Equal(ViewStates.Visible, Show(new StringNullOrEmptyOrAvailableToVisibilityConverter(), "text", false));

            // Equal texts give Gone and different ones give Visible, so the view hides when the
            // value matches the parameter.
            Assert.Equal(ViewStates.Visible, Show(new StringEqualsToVisibilityConverter(), "ACTIVE", "FINISHED"));
            Assert.Equal(ViewStates.Gone, Show(new StringEqualsToVisibilityConverter(), "FINISHED", "FINISHED"));
        }

        [Fact]
        public void A_count_or_a_list_shows_its_view_only_when_there_is_something_or_more_than_one()
        {
            // SingleLIstItem hides at a count of 1 and shows at 2, so it needs more than one and
            // not just one.
            Assert.Equal(ViewStates.Gone, Show(new IntToVisibilityConverter(), 0));
            Assert.Equal(ViewStates.Visible, Show(new IntToVisibilityConverter(), 3));
            Assert.Equal(ViewStates.Gone, Show(new SingleLIstItemVisibilityConverter(), 1));
            Assert.Equal(ViewStates.Visible, Show(new SingleLIstItemVisibilityConverter(), 2));

            // A value that is not a list is treated like an empty list and gives Gone.
            Assert.Equal(ViewStates.Gone, Show(new EmptyListToVisibilityConverter(), "not a list"));
            Assert.Equal(ViewStates.Gone, Show(new EmptyListToVisibilityConverter(), new List<string>()));
            Assert.Equal(ViewStates.Visible, Show(new EmptyListToVisibilityConverter(), new List<string> { "a" }));

            // A null value and a one-element array both give Gone; two elements give Visible.
            Assert.Equal(ViewStates.Gone, Show(new SingleItemVisibilityConverter(), null));
            Assert.Equal(ViewStates.Gone, Show(new SingleItemVisibilityConverter(), new[] { "a" }));
            Assert.Equal(ViewStates.Visible, Show(new SingleItemVisibilityConverter(), new[] { "a", "b" }));
        }

        [Fact]
        public void A_state_shows_the_views_that_belong_to_it()
        {
            // The view shows for the None state and gives Gone while Loading.
            Assert.Equal(ViewStates.Visible, Show(new EmptyViewStateToVisibilityConverter(), EmptyViewState.None));
            Assert.Equal(ViewStates.Gone, Show(new EmptyViewStateToVisibilityConverter(), EmptyViewState.Loading));

            // PartiallySelected shows the view just as Selected does; only Unselected gives Gone.
            Assert.Equal(ViewStates.Visible, Show(new SelectionVisibilityConverter(), SelectType.Selected));
            Assert.Equal(ViewStates.Visible, Show(new SelectionVisibilityConverter(), SelectType.PartiallySelected));
            Assert.Equal(ViewStates.Gone, Show(new SelectionVisibilityConverter(), SelectType.Unselected));

            // a binding hands a number parameter in as a long
            Assert.Equal(ViewStates.Visible, Show(new ProceedStatusVisibilityConverter(), CustomerTaskStatus.NEW, (long)CustomerTaskStatus.DONE));
            // ProceedStatus hides when the status equals the parameter and shows when it differs.
            Assert.Equal(ViewStates.Gone, Show(new ProceedStatusVisibilityConverter(), CustomerTaskStatus.DONE, (long)CustomerTaskStatus.DONE));

            // ProfileSelector runs the other way from ProceedStatus: it shows when the type equals
            // the parameter and gives Gone when it differs.
            Assert.Equal(ViewStates.Visible, Show(new ProfileSelectorVisibilityConverter(), ProfileSelectorViewType.TRANSPORT, (long)ProfileSelectorViewType.TRANSPORT));
            Assert.Equal(ViewStates.Gone, Show(new ProfileSelectorVisibilityConverter(), ProfileSelectorViewType.CONTACTS, (long)ProfileSelectorViewType.TRANSPORT));
        }
    }
}
