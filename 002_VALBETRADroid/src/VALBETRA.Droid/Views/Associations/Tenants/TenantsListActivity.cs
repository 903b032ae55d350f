/*
 * Shows the tenant list in portrait as a SingleTask activity. A launch while an instance already
 * exists reuses that instance rather than adding another.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Associations.Tenants;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Tenants
{
    [MvxActivityPresentation, Activity(Label = "TenantsListActivity", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = global::Android.Content.PM.LaunchMode.SingleTask, Theme = "@style/Valbetra.TransparentStatusActionBar")]
    public class TenantsListActivity : BaseInnerActivity<TenantsListViewModel>
    {
        #region Properties

        protected override int LayoutId => Resource.Layout.tenant_list_view;

        #endregion

        #region Methods

        /// <summary>
        /// After the base setup, hides the inherited toolbar without keeping its space. The root
        /// gets the gradient background, unlike the plain screen background of the document
        /// categories screen.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.screen_gradient_bg);
        }

        #endregion
    }
}
