/*
 * Gives the variant form its screen: the activity only names its layout, keeps portrait and
 * resizes for the keyboard, leaving the fields to the view model.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications.CreatePublication;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// A poll's or voting's variant: its name, description, photos and files.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class AddVariantActivity : BaseInnerActivity<AddVariantViewModel>
    {
        /// <summary>
        /// The variant form's layout; no view is wired here.
        /// </summary>
        protected override int LayoutId => Resource.Layout.activity_add_variant;
    }
}
