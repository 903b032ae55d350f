/*
 * Shows a single owner notification, either passed in ready-made through the navigation parameter
 * or fetched by id. `Prepare` stores one or the other. `Initialize` fetches only when an id was
 * stored, then marks that notification read on the server. `ReloadView` switches to another id and
 * fetches again.
 */
namespace VALBETRA.Core.ViewModels.Notifications
{
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Common.Models;
    using Extend;
    using Units.Notifications.API.Interfaces;
    using Units.Notifications.Models;
    using Units.Notifications.Models.ViewModelParameters;
    using Units.Notifications.Services.Interfaces;
    using ViewModels.Abstract;

    public class OwnerNotificationViewModel : BaseViewModel
    {
        private readonly INotificationsApiService _notificationsApiService;
        private readonly INotificationOperationService _notificationOperationService;

        private OwnerNotification _notification;
        private long _unixTime;
        private bool _isLoading;

        public OwnerNotificationViewModel(INotificationsApiService notificationsApiService, INotificationOperationService notificationOperationService)
        {
            _notificationsApiService = notificationsApiService;
            _notificationOperationService = notificationOperationService;

            ReloadCommand = ServerCommandWrapperService.GetParallelCommand(ReloadData);
        }

        public override string Title
        {
            get => GetText("NotificationsListScreenTitle");
        }

        /// <summary>
        /// Stays unset when the parameter already carried the notification, and that is what makes
        /// `Initialize` skip its fetch.
        /// </summary>
        private string NotificationId { get; set; }

        public OwnerNotification Notification
        {
            get => _notification;
            set => SetProperty(ref _notification, value);
        }

        public long UnixTime
        {
            get => _unixTime;
            set => SetProperty(ref _unixTime, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public ICommand ReloadCommand { get; set; }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var parsedParameter = parameter.Deserialize<OwnerNotificationViewModelParameter>();
            // A notification supplied with the parameter is shown as-is, with no server call and
            // no read marking.
            if (parsedParameter.Notification != null)
            {
                Notification = parsedParameter.Notification.OwnerNotification;
                UnixTime = parsedParameter.Notification.UnixTime;
            }
            else
            {
                NotificationId = parsedParameter.NotificationId;
            }
        }

        public override async Task Initialize()
        {
            // Returns without fetching when no id was stored, so a reload also does nothing for a
            // notification that came with the parameter.
            if (NotificationId.IsNullOrEmpty())
            {
                return;
            }

            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                TryApiResult<Notification> result = await _notificationsApiService.GetNotification(NotificationId);
                if (!result.OperationSucceeded)
                {
                    // On failure the error key is shown as an alert, and the current notification
                    // stays displayed.
                    await AsyncAlertFromResources(result.ErrorKey);
                    return;
                }

                Notification = result.Result.OwnerNotification;
                UnixTime = result.Result.UnixTime;
                // Marks the notification read only after it has loaded successfully.
                await _notificationOperationService.ReadNotification(NotificationId);
            });
        }

        private async Task ReloadData()
        {
            // `IsLoading` brackets the refetch so the view can show its reload indicator.
            IsLoading = true;
            await Initialize();
            IsLoading = false;
        }

        public async void ReloadView(string notificationId)
        {
            // Replaces the id before refetching, so the next `Initialize` loads the new
            // notification.
            NotificationId = notificationId;
            await Initialize();
        }
    }
}
