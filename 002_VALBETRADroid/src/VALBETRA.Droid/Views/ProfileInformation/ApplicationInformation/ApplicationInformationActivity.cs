/*
 * Hosts ApplicationInformationViewModel as a portrait BaseInnerActivity screen with the
 * activity_application_information layout and a transparent toolbar background.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using VALBETRA.Core.ViewModels.ProfileInformation.ApplicationInformation;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.ProfileInformation.ApplicationInformation
{
    [MvxActivityPresentation]
    [Activity(Label = nameof(ApplicationInformationActivity), Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ApplicationInformationActivity : BaseInnerActivity<ApplicationInformationViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_application_information;
        protected override Android.Graphics.Color ToolbarBackgroundColor => Android.Graphics.Color.Transparent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Setting elevation to 0 removes the action bar's shadow. SupportActionBar is read
            // only after base.OnCreate has run.
            SupportActionBar.Elevation = 0;
        }
    }
}
