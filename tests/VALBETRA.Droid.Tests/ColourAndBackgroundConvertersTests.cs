/*
 * Runs the Android value converters directly and compares their output with the app's resources:
 * colours against the colours the resources define, drawables by their resource id. Colour
 * converters are asked for a Color and drawable converters for a Drawable, both under the
 * invariant culture; the voting type converters also take the type to match as a long parameter.
 */
using System.Globalization;
using Android.Content.Res;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Droid.Converters;
using VALBETRA.Droid.Converters.Authorization;
using VALBETRA.Droid.Converters.Counters;
using VALBETRA.Droid.Converters.Profile;
using Xunit;
using Color = Android.Graphics.Color;

namespace VALBETRA.Droid.Tests
{
    public class ColourAndBackgroundConvertersTests
    {
        /// <summary>
        /// Converts to Color under the invariant culture and casts, so a converter that returns
        /// anything else fails the test with a cast error.
        /// </summary>
        private static Color ColourOf(IMvxValueConverter converter, object value, object parameter = null)
            => (Color)converter.Convert(value, typeof(Color), parameter, CultureInfo.InvariantCulture);

        private static Drawable DrawableOf(IMvxValueConverter converter, object value, object parameter = null)
            => (Drawable)converter.Convert(value, typeof(Drawable), parameter, CultureInfo.InvariantCulture);

        /// <summary>
        /// Reads the colour the resources define, so a palette change does not break the expected
        /// values.
        /// </summary>
        private static Color Defined(int colourId) => Resources.App.GetColor(colourId);

        [Fact]
        public void A_text_takes_the_colour_of_its_state_as_the_resources_define_it()
        {
            // Zero takes the lime colour and -0.5 the red one, so zero is not treated as negative.
            Assert.Equal(Defined(Resource.Color.btnLime), ColourOf(new DoubleNegativeToColorConverter(), 0.0));
            Assert.Equal(Defined(Resource.Color.colorShadowRed), ColourOf(new DoubleNegativeToColorConverter(), -0.5));

            // The ItemSelected and SelectedItem converters map the same flag to different pairs:
            // gray or dark gray, and white or the main text colour.
            Assert.Equal(Defined(Resource.Color.colorGray), ColourOf(new ItemSelectedToTextColorConverter(), true));
            Assert.Equal(Defined(Resource.Color.colorDarkGray), ColourOf(new ItemSelectedToTextColorConverter(), false));
            Assert.Equal(Defined(Resource.Color.white_color), ColourOf(new SelectedItemToTextColorConverter(), true));
            Assert.Equal(Defined(Resource.Color.main_text_color), ColourOf(new SelectedItemToTextColorConverter(), false));
            Assert.Equal(Defined(Resource.Color.main_text_color), ColourOf(new SelectedFilterItemToColorConverter(), false));
            Assert.Equal(Defined(Resource.Color.white_color), ColourOf(new VotingActiveConverter(), true));
            Assert.Equal(Defined(Resource.Color.verification_background_color), ColourOf(new VotingActiveConverter(), false));

            // The parameter is the voting type to match, as a long: a match gives the primary
            // colour, and BY_COUNT against BY_SQUARE gives dark gray.
            Assert.Equal(Defined(Resource.Color.colorPrimary), ColourOf(new SwitchTextColorConverter(), VotingType.BY_SQUARE, (long)VotingType.BY_SQUARE));
            Assert.Equal(Defined(Resource.Color.colorDarkGray), ColourOf(new SwitchTextColorConverter(), VotingType.BY_COUNT, (long)VotingType.BY_SQUARE));
        }

        [Fact]
        public void A_flag_picks_the_active_or_the_plain_background_of_its_view()
        {
            // Checks a two-state background converter by the resource ids it yields for true and
            // for false.
            void Picks(IMvxValueConverter converter, int whenTrue, int whenFalse)
            {
                Assert.Equal(whenTrue, DrawableOf(converter, true).ResourceId);
                Assert.Equal(whenFalse, DrawableOf(converter, false).ResourceId);
            }

            Picks(new AuthorizationButtonBackgroundConverter(), Resource.Drawable.background_authorization_button, Resource.Drawable.background_authorization_button_disabled);
            Picks(new CommentLikeBackgroundConverter(), Resource.Drawable.liked_transparent_button_background, Resource.Drawable.transparent_button_background);
            Picks(new TaskSubscribedToBgConverter(), Resource.Drawable.liked_transparent_button_background, Resource.Drawable.transparent_button_background);
            // For these two counter converters true gives the plain border and false the red one.
            Picks(new AddIndicationItemBackgroundConverter(), Resource.Drawable.pic_cardview_counter_indications_border, Resource.Drawable.pic_cardview_counter_indications_red_border);
            Picks(new ResourceTypeBackgroundConverter(), Resource.Drawable.pic_cardview_counter_resource_border, Resource.Drawable.pic_cardview_counter_resource_red_border);
            Picks(new PublicationGroupBorderBackgroundConverter(), Resource.Drawable.background_publication_groups_item_selected, Resource.Drawable.background_publication_groups_item);
            Picks(new SelectedFilterItemToBackgroundConverter(), Resource.Drawable.neighbor_filter_selected_background, Resource.Drawable.neighbor_filter_background);
            Picks(new SelectedItemBackgroundConverter(), Resource.Drawable.neighbor_tags_selected_background, Resource.Drawable.neighbor_tags_default_background);
            // This converter gives no drawable for false.
            Assert.Null(DrawableOf(new VersionUpdateBackgroundConverter(), false));
        }

        [Fact]
        public void A_balance_a_voting_type_and_a_selection_pick_their_backgrounds()
        {
            // A zero balance is green and a negative one red.
            Assert.Equal(Resource.Drawable.rent_status_payment_background_green, DrawableOf(new RentBalanceToBackgroundConverter(), 0.0).ResourceId);
            Assert.Equal(Resource.Drawable.rent_status_payment_background_red, DrawableOf(new RentBalanceToBackgroundConverter(), -10.0).ResourceId);

            // A matching type gives the vote background; BY_COUNT against BY_WEIGHT gives none.
            Assert.Equal(Resource.Drawable.publication_vote_button_background, DrawableOf(new SwitchItemBackgroundConverter(), VotingType.BY_WEIGHT, (long)VotingType.BY_WEIGHT).ResourceId);
            Assert.Null(DrawableOf(new SwitchItemBackgroundConverter(), VotingType.BY_COUNT, (long)VotingType.BY_WEIGHT));

            var payment = new UtilitiesPayMultipleItemBackgroundConverter();
            // Selected and partially selected share the active background, and Unselected takes
            // the inactive one.
            Assert.Equal(Resource.Drawable.utilities_pay_multiple_item_background, DrawableOf(payment, SelectType.Selected).ResourceId);
            Assert.Equal(Resource.Drawable.utilities_pay_multiple_item_background, DrawableOf(payment, SelectType.PartiallySelected).ResourceId);
            Assert.Equal(Resource.Drawable.utilities_pay_multiple_inactive_item_background, DrawableOf(payment, SelectType.Unselected).ResourceId);
        }

        [Fact]
        public void A_colour_text_becomes_a_rounded_patch_of_that_colour_three_dp_round()
        {
            // The colour arrives as hex text and comes back as a GradientDrawable.
            var patch = (GradientDrawable)DrawableOf(new RoundedColorConverter(), "#FF9800");

            // The patch holds exactly one colour, the one parsed from the text.
            Assert.Equal(new[] { Color.ParseColor("#FF9800").ToArgb() }, patch.Colors);
            // the stand-in device's density is 2.625: 3 dp are 8 pixels
            Assert.Equal(8f, patch.CornerRadius);
        }
    }
}
