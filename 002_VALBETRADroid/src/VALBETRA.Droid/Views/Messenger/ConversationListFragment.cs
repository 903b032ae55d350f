using AndroidX.AppCompat.App;
using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Views.Abstract;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// The main screen's messenger tab: the user's conversations, searched by name, and a new chat.
    /// </summary>
    public class ConversationListFragment : BaseFragment<ConversationListViewModel>, IFragmentWithSupportActionBar
    {
        protected override int LayoutId => Resource.Layout.fragment_conversation_list;

        public void TryRefreshSupportActionBar()
        {
            if (Activity is AppCompatActivity activity && View?.FindViewById<Toolbar>(Resource.Id.toolbar) is Toolbar toolbar)
                activity.SetSupportActionBar(toolbar);
        }
    }
}
