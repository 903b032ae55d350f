using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications.CreatePublication;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// The groups a publication may go to, searched by name: the one chosen goes back to it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class SelectGroupActivity : BaseInnerActivity<SelectGroupViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_select_group;
    }
}
