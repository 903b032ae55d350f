/*
 * Shows NotificationActionViewModel as a bottom sheet; this type only supplies the layout resource
 * to BaseBottomSheetFragment.
 */
using Android.OS;
using Android.Views;
using VALBETRA.Core.ViewModels.Notifications;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Notifications
{
    public class NotificationActionFragment : BaseBottomSheetFragment<NotificationActionViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_notification_action;
    }
}
