/*
 * Inner activity for a publication's comments: after the base setup it titles the action bar from
 * the view model, flattens it and uses a close icon for navigation. Orientation and screen-size
 * changes are declared as handled, so they do not recreate the activity.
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
    /// Publication Comments View
    /// </summary>
    [MvxActivityPresentation]
    [Activity(
        Label = "OpenFiltersActivity ",
        Theme = "@style/Valbetra.MainTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class PublicationCommentsActivity : BaseInnerActivity<PublicationCommentViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_publication_comments;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SupportActionBar.Title = ViewModel.Title;
            // Zero elevation removes the shadow under the action bar.
            SupportActionBar.Elevation = 0;
            Toolbar.SetNavigationIcon(Resource.Drawable.ic_toolbar_close);
        }
    }
}
