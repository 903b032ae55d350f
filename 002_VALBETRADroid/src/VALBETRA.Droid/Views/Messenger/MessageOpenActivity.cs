using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// A message opened from a reply: its sender, text and photo, and what can be done with it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MessageOpenActivity : BaseInnerActivity<MessageOpenViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_message_open;
    }
}
