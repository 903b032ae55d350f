/*
 * Full-screen activity for DebtorDetailsViewModel that reuses the inner-activity base but hides
 * the base toolbar and paints the whole layout blue, so the layout it names draws its own header.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using VALBETRA.Core.ViewModels.Associations.Finance;
using VALBETRA.Droid.Extensions;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Finance
{
    [MvxActivityPresentation]
    [Activity(Label = "DebtorDetailsActivity", Theme = "@style/Valbetra.TransparentStatusActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DebtorDetailsActivity : BaseInnerActivity<DebtorDetailsViewModel>
    {
        #region Properties

        protected override int LayoutId => Resource.Layout.associations_finance_debtor_details_activity;

        #endregion

        #region Methods
        
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // This runs after base.OnCreate because Toolbar and ViewLayout come from the base
            // class; hiding the toolbar here leaves only the content of LayoutId on screen.
            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Color.md_blue_600);
        }
        
        #endregion
    }
}
