using AndroidX.AppCompat.App;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Droid.Interfaces;
using VALBETRA.Droid.Views.Abstract;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VALBETRA.Droid.Views.Notifications
{
    /// <summary>
    /// The main screen's notifications tab: the user's notifications; once the tab is seen they are no longer new.
    /// </summary>
    public class NotificationsListFragment : BaseFragment<NotificationsListViewModel>, IFragmentWithSupportActionBar
    {
        protected override int LayoutId => Resource.Layout.fragment_notifications_list;

        public void TryRefreshSupportActionBar()
        {
            if (Activity is AppCompatActivity activity && View?.FindViewById<Toolbar>(Resource.Id.toolbar) is Toolbar toolbar)
                activity.SetSupportActionBar(toolbar);
        }

        /// <summary>
        /// The tab came into sight: its notifications have been seen.
        /// </summary>
        public void ViewAppeared()
        {
            ViewModel?.ReadNotifications();
        }
    }
}
