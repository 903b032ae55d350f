/*
 * Hosts the document-categories screen in portrait, and its SingleTask launch mode reuses an
 * existing instance instead of stacking a new one; DocumentsFragment is placed inside it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Associations.Documents;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Documents
{
    [MvxActivityPresentation, Activity(Label = "DocumentCategoriesAssociationsActivity", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = global::Android.Content.PM.LaunchMode.SingleTask, Theme = "@style/Valbetra.TransparentStatusActionBar")]
    public class DocumentsCategoriesActivity : BaseInnerActivity<DocumentCategoriesAssociationsViewModel>
    {
        #region Properties

        protected override int LayoutId => Resource.Layout.document_categories_association_list_view;

        #endregion

        #region Methods

        /// <summary>
        /// Runs the base setup first and only then changes the inherited Toolbar and ViewLayout.
        /// Gone, unlike Invisible, removes the toolbar from the layout so it takes no space, and
        /// the root gets the common screen background.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = ViewStates.Gone;
            ViewLayout.SetBackgroundResource(Resource.Drawable.screen_background);
        }

        #endregion
    }
}
