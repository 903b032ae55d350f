/*
 * Toolbar activity for inner screens: primary title color, secondary subtitle color and a 4dp
 * action bar elevation. The toolbar exists once base.OnCreate has returned.
 */
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Droid.Extensions;
using Android.OS;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;

namespace VALBETRA.Droid.Views.Abstract
{
    public abstract class BaseInnerActivity<TViewModel> : BaseToolbarActivity<TViewModel>
        where TViewModel : BaseViewModel
    {
        protected override Android.Graphics.Color ToolbarTitleTextColor => Resource.Color.primary.GetColorFromResources();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Toolbar.SetSubtitleTextColor(Resource.Color.secondary.GetColorFromResources());
            // Some subclasses set this back to 0 after calling base.OnCreate.
            SupportActionBar.Elevation = 4;
        }
    }
}
