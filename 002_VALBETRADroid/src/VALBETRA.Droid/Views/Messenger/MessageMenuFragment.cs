using VALBETRA.Core.ViewModels.Messenger;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Messenger
{
    /// <summary>
    /// The actions on a message, over the chat: the one chosen goes back to it.
    /// </summary>
    public class MessageMenuFragment : BaseBottomSheetFragment<MessageMenuViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_message_menu;
    }
}
