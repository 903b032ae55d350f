/*
 * Presents InfoDeskViewModel through the info_desk_view layout as a portrait-only MvvmCross
 * activity on BaseToolbarActivity, with no code of its own.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations
{
    [MvxActivityPresentation, Activity(Label = "InfoDeskActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class InfoDeskActivity : BaseToolbarActivity<InfoDeskViewModel>
    {
        protected override int LayoutId => Resource.Layout.info_desk_view;
    }
}
