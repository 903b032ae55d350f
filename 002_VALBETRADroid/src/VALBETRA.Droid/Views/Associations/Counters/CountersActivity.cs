/*
 * Presents CountersViewModel through the counters_view layout as a portrait-only MvvmCross
 * activity built on BaseToolbarActivity, with no code of its own.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.Counters;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.Counters
{
    [MvxActivityPresentation, Activity(Label = "CountersActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class CountersActivity : BaseToolbarActivity<CountersViewModel>
    {
        protected override int LayoutId => Resource.Layout.counters_view;
    }
}
