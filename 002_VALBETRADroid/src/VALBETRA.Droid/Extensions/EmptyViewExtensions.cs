/*
 * Supplies the look of the empty-state screen for each InternetEmptyViewType: an image name, a
 * title color, a button background and a full-screen gradient resource. Each method is an
 * independent switch over the type with a default branch, so a type without a case still gets a
 * value, which for the image is an empty string. Title colors come from color resources parsed at
 * call time through the application context. Button gradients are built from literal hex pairs.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Droid.Helpers;

namespace VALBETRA.Droid.Extensions {
    public static class EmptyViewExtensions {
        /// <summary>
        /// Returns a resource reference in res:name form rather than an ID, and leaves resolving it
        /// to the caller.
        /// </summary>
        public static string MainEmptyImage(this InternetEmptyViewType emptyViewType) {
            switch (emptyViewType) {
                case InternetEmptyViewType.GoverningBody:
                    return "res:empty_governing_body";
                case InternetEmptyViewType.Documents:
                    return "res:empty_documents";
                case InternetEmptyViewType.Neighbors:
                    return "res:empty_neighbors";
                case InternetEmptyViewType.InfoDesk:
                    return "res:empty_info_desk";
                case InternetEmptyViewType.Tariff:
                    return "res:empty_tariff";
                case InternetEmptyViewType.Utilities:
                    return "res:empty_utilities";
                case InternetEmptyViewType.Finances:
                    return "res:empty_finances";
                case InternetEmptyViewType.Tenants:
                    return "res:empty_tenants";
                // DetailedFinancialReport and Debtors fall through to share the generic
                // empty_common image.
                case InternetEmptyViewType.DetailedFinancialReport:
                case InternetEmptyViewType.Debtors:
                    return "res:empty_common";
                case InternetEmptyViewType.Messenger:
                    return "res:empty_messenger";
                case InternetEmptyViewType.Publications:
                    return "res:empty_publications";
                case InternetEmptyViewType.Notifications:
                    return "res:empty_notifications";
                case InternetEmptyViewType.CustomerService:
                    return "res:empty_customer_service";
                case InternetEmptyViewType.Meetings:
                    return "res:empty_meetings";
                case InternetEmptyViewType.Counters:
                    return "res:empty_counters";
                default:
                    // Any type without a case gets an empty string rather than null.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Each case reads a color resource as a string through the application context and parses
        /// it, so a malformed resource value makes ParseColor throw.
        /// </summary>
        public static Color MainTitleColor(this InternetEmptyViewType emptyViewType) {
            switch (emptyViewType) {
                case InternetEmptyViewType.GoverningBody:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_orange_tiger));
                case InternetEmptyViewType.Documents:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_orange_oranger));
                case InternetEmptyViewType.Neighbors:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_violet_light));
                case InternetEmptyViewType.InfoDesk:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_green_fish_default));
                case InternetEmptyViewType.Tariff:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_yellow_star));
                case InternetEmptyViewType.Utilities:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_green_lynk));
                case InternetEmptyViewType.Finances:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_green_hunt));
                case InternetEmptyViewType.CustomerService:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_red_cherry));
                case InternetEmptyViewType.Counters:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_green_grass));
                // Types without a case here, among them Meetings, Tenants and Messenger, get the
                // neutral mtrl_green_neutral_90 title color.
                default:
                    return Color.ParseColor(Android.App.Application.Context.Resources.GetString(Resource.Color.mtrl_green_neutral_90));
            }
        }

        /// <summary>
        /// Builds a new rounded horizontal gradient on every call from the pair chosen for the
        /// type. Callers therefore own the returned drawable and can change it without affecting
        /// other callers.
        /// </summary>
        public static Drawable GetButtonGradient(this InternetEmptyViewType emptyViewType) {
            string startGradColor;
            string endGradColor;
            // Each case sets both ends, because C# definite assignment requires every path,
            // default included, to assign both strings before they are used below.
            switch (emptyViewType) {
                case InternetEmptyViewType.GoverningBody:
                    startGradColor = "#E6A069";
                    endGradColor = "#FF600D";
                    break;
                case InternetEmptyViewType.Documents:
                    startGradColor = "#D4B53D";
                    endGradColor = "#DC9218";
                    break;
                case InternetEmptyViewType.Neighbors:
                    startGradColor = "#75B3E6";
                    endGradColor = "#5E4FC4";
                    break;
                case InternetEmptyViewType.InfoDesk:
                    startGradColor = "#38D98E";
                    endGradColor = "#2A9A66";
                    break;
                case InternetEmptyViewType.Tariff:
                    startGradColor = "#E6964F";
                    endGradColor = "#9E2B00";
                    break;
                case InternetEmptyViewType.Utilities:
                    startGradColor = "#46BABA";
                    endGradColor = "#17779C";
                    break;
                case InternetEmptyViewType.Finances:
                    startGradColor = "#A46CBF";
                    endGradColor = "#C23D4D";
                    break;
                // CustomerService shares its end color with Finances and differs only at the
                // start.
                case InternetEmptyViewType.CustomerService:
                    startGradColor = "#E8607A";
                    endGradColor = "#C23D4D";
                    break;
                case InternetEmptyViewType.Meetings:
                    startGradColor = "#59E6E8";
                    endGradColor = "#8E2DBF";
                    break;
                case InternetEmptyViewType.Counters:
                    startGradColor = "#9CB879";
                    endGradColor = "#3C9432";
                    break;
                // Types without a case, such as Tenants or Messenger, use this default pair.
                default:
                    startGradColor = "#21BE9E";
                    endGradColor = "#1C9C82";
                    break;
            }

            // Colors run first to last from left to right. ParseColor gives an ARGB Color, which
            // is cast to the packed int that the GradientDrawable constructor takes.
            GradientDrawable drawable = new GradientDrawable(GradientDrawable.Orientation.LeftRight, new[] { (int)Color.ParseColor(startGradColor), (int)Color.ParseColor(endGradColor) });
            // The corner radius is set in pixels, so 8 dp is first converted through
            // PixelsConverter.DpToPx to keep the rounding the same across screen densities.
            drawable.SetCornerRadius((float)PixelsConverter.DpToPx(8));
            return drawable;
        }

        /// <summary>
        /// Unlike GetButtonGradient, this returns a drawable resource ID rather than a drawable,
        /// and the caller has to resolve it, for example with SetBackgroundResource.
        /// </summary>
        public static int GetMainGradient(this InternetEmptyViewType emptyViewType) {
            switch (emptyViewType) {
                case InternetEmptyViewType.GoverningBody:
                    return Resource.Drawable.orange_gradient_bg;
                case InternetEmptyViewType.Documents:
                    return Resource.Drawable.spinl_gradient_bg;
                case InternetEmptyViewType.Neighbors:
                    return Resource.Drawable.violet_gradient_bg;
                case InternetEmptyViewType.InfoDesk:
                    return Resource.Drawable.green_gradient_bg;
                case InternetEmptyViewType.Tariff:
                    return Resource.Drawable.krasnoflot_gradient_bg;
                case InternetEmptyViewType.Utilities:
                    return Resource.Drawable.blue_gradient_bg;
                case InternetEmptyViewType.Finances:
                    return Resource.Drawable.purple_gradient_bg;
                case InternetEmptyViewType.CustomerService:
                    return Resource.Drawable.pink_gradient_bg;
                case InternetEmptyViewType.Meetings:
                    return Resource.Drawable.turquoise_gradient_bg;
                case InternetEmptyViewType.Counters:
                    return Resource.Drawable.mintgreen_gradient_bg;
                default:
                    // Any type without a case, such as Tenants, falls back to cyan_gradient_bg.
                    return Resource.Drawable.cyan_gradient_bg;
            }
        }
    }
}
