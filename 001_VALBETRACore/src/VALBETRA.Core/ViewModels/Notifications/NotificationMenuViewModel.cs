/*
 * Drives a small action menu for one notification with two choices, mark as read or delete.
 * Prepare deserializes the notification and works out whether reading is still allowed. Each
 * command starts its server work through a helper without awaiting it, then closes the menu at
 * once. The server call can therefore still be running, or show its failure alert, after the menu
 * has closed.
 */
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.Commands;

namespace VALBETRA.Core.ViewModels.Notifications
{
    public class NotificationMenuViewModel : BaseViewModel
    {
        #region Services

        private readonly INotificationOperationService _notificationOperationService;

        #endregion


        #region Properties

        private NotificationPOCO _notification;

        public IMvxAsyncCommand ReadCommand { get; }
        public IMvxAsyncCommand DeleteCommand { get; }

        public bool CanRead { get; set; }

        #endregion

        public NotificationMenuViewModel(INotificationOperationService notificationOperationService)
        {
            _notificationOperationService = notificationOperationService;

            ReadCommand = ServerCommandWrapperService.GetParallelCommand(ReadNotification);
            DeleteCommand = ServerCommandWrapperService.GetParallelCommand(DeleteNotification);
        }

        #region Methods

        public override void Prepare(Abstract.ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            _notification = parameter.Deserialize<NotificationPOCO>();
            // Any status other than READ allows marking as read, so an already-read notification
            // makes ReadCommand a no-op.
            CanRead = _notification.Status != NotificationStatus.READ;
        }

        private async Task DeleteNotification()
        {
            InternalDeleteNotification();

            await NavigationService.Close(this);
        }

        private async Task ReadNotification()
        {
            if (!CanRead)
                return;

            InternalReadNotification();

            await NavigationService.Close(this);
        }

        /// <summary>
        /// This is async void, so the caller cannot await it. Any work after its first incomplete
        /// await continues after the caller has moved on to closing the view.
        /// </summary>
        private async void InternalReadNotification()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                await _notificationOperationService.ReadNotification(_notification.Id);
            });
        }

        /// <summary>
        /// A false result from the service raises the "CouldntDeleteNotification" alert, which may
        /// appear after the menu is gone.
        /// </summary>
        private async void InternalDeleteNotification()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                if (!await _notificationOperationService.DeleteNotification(_notification.Id))
                    await AsyncAlertFromResources("CouldntDeleteNotification");
            });
        }

        #endregion
    }
}
