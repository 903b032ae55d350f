/*
 * Shows the tariff screen in portrait. Its only own work is hiding the inherited toolbar and
 * setting the tariff background, the same as DetailedServiceInfoActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Associations.Tariff;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Tariff
{
    [MvxActivityPresentation, Activity(Label = "RateActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.TransparentStatusActionBar")]
    public class TariffActivity : BaseInnerActivity<TariffViewModel>
    {
        #region Properties

        protected override int LayoutId => Resource.Layout.tariff_view;

        #endregion

        #region Methods

        /// <summary>
        /// These changes follow the base call, because Toolbar and ViewLayout are members inherited
        /// from the base activity. Gone rather than Invisible lets the layout reclaim the toolbar's
        /// height.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.act_tariff_background);
        }

        #endregion
    }
}
