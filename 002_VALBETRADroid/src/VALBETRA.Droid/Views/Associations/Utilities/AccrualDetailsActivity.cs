/*
 * Shows accrual details in portrait. The activity itself only hides the toolbar and sets the
 * utilities background.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Associations.Utilities;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Utilities
{
    [MvxActivityPresentation, Activity(Label = "DebtorDetailsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.TransparentStatusActionBar")]
    public class AccrualDetailsActivity : BaseInnerActivity<AccrualDetailsViewModel>
    {
        #region Properties

        protected override int LayoutId => Resource.Layout.accrual_details_view;

        #endregion

        #region Methods

        /// <summary>
        /// The toolbar is set to Gone so it takes no space. The utilities background is the same
        /// one the LiqPay and payment-details screens use.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.act_utilities_background);
        }

        #endregion
    }
}
