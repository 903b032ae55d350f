/*
 * Inner activity for the list of users who liked a publication: once the base setup has run, it
 * makes the toolbar visible, titles the action bar from the view model, flattens it and uses a
 * close icon for navigation.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.ViewModels.Publications;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications
{   
    /// <summary>
    /// Users who liked publication View Activity
    /// </summary>
    [MvxActivityPresentation]
    [Activity(
        Label = "PublicationViewedUsersActivity ",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class PublicationLikedUsersActivity : BaseInnerActivity<PublicationLikedUsersViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_publication_users_liked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Toolbar.Visibility = Android.Views.ViewStates.Visible;
            SupportActionBar.Title = ViewModel.Title;
            // Zero elevation drops the shadow line below the action bar.
            SupportActionBar.Elevation = 0;
            Toolbar.SetNavigationIcon(Resource.Drawable.ic_toolbar_close);
        }
    }
}
