using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// Who has seen a message: the members who viewed it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MessageDetailsActivity : BaseInnerActivity<MessageDetailsViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_message_details;
    }
}
