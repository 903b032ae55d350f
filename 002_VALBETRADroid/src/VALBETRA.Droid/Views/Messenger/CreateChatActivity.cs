using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// A new group chat: its name and the members chosen for it.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class CreateChatActivity : BaseInnerActivity<CreateChatViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_create_chat;
    }
}
