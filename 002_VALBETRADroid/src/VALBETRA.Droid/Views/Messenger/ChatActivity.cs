using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Adapters;
using VALBETRA.Droid.TemplateSelectors;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// A conversation: its messages, newest at the bottom, and the message being written, edited or replied to.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Theme = "@style/Valbetra.MainTheme", ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class ChatActivity : BaseInnerActivity<ChatViewModel>
    {
        private View _editReply;
        private EditReplyState _editReplyState;

        protected override int LayoutId => Resource.Layout.activity_chat;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var messages = FindViewById<MvxRecyclerView>(Resource.Id.messages);
            ((LinearLayoutManager)messages.GetLayoutManager()).ReverseLayout = true;
            messages.Adapter = new ChatRecyclerAdapter((IMvxAndroidBindingContext)BindingContext);
            messages.ItemTemplateSelector = new ChatTemplateSelector();

            _editReply = FindViewById(Resource.Id.edit_reply);
            var set = this.CreateBindingSet<ChatActivity, ChatViewModel>();
            set.Bind(this).For(v => v.EditReplyState).To(vm => vm.EditReplyState);
            set.Bind(this).For(v => v.ToolbarTitle).To(vm => vm.Title);
            set.Apply();
        }

        /// <summary>
        /// The other member's name in a personal chat, known once the chat's members are loaded.
        /// </summary>
        public string ToolbarTitle
        {
            get => Toolbar.Title;
            set => SetToolbarTitle(value);
        }

        /// <summary>
        /// The message being edited or replied to shows above the message's field while there is one.
        /// </summary>
        public EditReplyState EditReplyState
        {
            get => _editReplyState;
            set
            {
                _editReplyState = value;
                _editReply.Visibility = value == EditReplyState.None ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
