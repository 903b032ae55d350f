using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Publications.OpenPublication
{
    /// <summary>
    /// A poll's variant: its description, photos and files, who chose it, and choosing it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OpenPublicationVariantActivity : BaseInnerActivity<OpenPublicationVariantViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_open_publication_variant;
    }
}
