/*
 * Shows NotificationMenuViewModel as a bottom sheet; this type only supplies the layout resource
 * to BaseBottomSheetFragment.
 */
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Notifications
{
    public class NotificationMenuFragment : BaseBottomSheetFragment<NotificationMenuViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_notification_menu;
    }
}
