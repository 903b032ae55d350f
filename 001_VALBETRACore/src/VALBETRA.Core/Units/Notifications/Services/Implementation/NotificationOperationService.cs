/*
 * Coordinates notification operations across the REST API, the persisted storage, the in-app hub
 * and the loading state. Reads fetch from the API and write the list into storage, whose setter
 * also flags newer arrivals. Writes call the API first and touch the hub and storage only on
 * success. ReadNotification is the exception: it marks the item READ in the hub before the call
 * and reverts it to UNREAD if the call fails. API failures come back to the caller as false or an
 * unsucceeded TryResult.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Notifications.API.Interfaces;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using Extend;

namespace VALBETRA.Core.Units.Notifications.Services.Implementation
{
  public class NotificationOperationService : INotificationOperationService
  {
    private readonly INotificationsApiService _notificationsApiService;
    private readonly INotificationStorageService _notificationStorageService;
    private readonly IInternalNotificationHubService _internalNotificationHubService;
    private readonly ILoadingStateService _loadingStateService;

    public NotificationOperationService(INotificationsApiService notificationsApiService,
      INotificationStorageService notificationStorageService,
      IInternalNotificationHubService internalNotificationHubService, ILoadingStateService loadingStateService)
    {
      _notificationsApiService = notificationsApiService;
      _notificationStorageService = notificationStorageService;
      _internalNotificationHubService = internalNotificationHubService;
      _loadingStateService = loadingStateService;
    }

    /// <summary>
    /// Opens a partial sync for the notifications view and closes it on both paths, passing false
    /// or true, so the loading state ends on failure too. Only the default first page (0, 20) is
    /// fetched.
    /// </summary>
    public async Task<bool> SyncNotifications()
    {
      _loadingStateService.StartPartialSync(LoadingViewType.Notifications);
      var getNotificationsResult = await _notificationsApiService.GetNotifications();
      if (!getNotificationsResult.OperationSucceeded)
      {
        _loadingStateService.EndPartialSync(LoadingViewType.Notifications, false);
        return false;
      }

      var notifications = getNotificationsResult.Result.Content;
      // Storage is written before the hub is told, so code reacting to NotificationsSynced already
      // finds the new list in storage.
      _notificationStorageService.Notifications = notifications;
      _internalNotificationHubService.NotificationsSynced(notifications);
      _loadingStateService.EndPartialSync(LoadingViewType.Notifications, true);
      return true;
    }

    /// <summary>
    /// Fetches and stores like SyncNotifications and ends the notifications partial sync as
    /// succeeded, but does not notify the hub.
    /// </summary>
    public async Task<TryResult<List<Notification>>> GetNotifications()
    {
      var getNotificationsResult = await _notificationsApiService.GetNotifications();
      if (!getNotificationsResult.OperationSucceeded)
      {
        return TryResult.Unsucceed<List<Notification>>();
      }

      var notifications = getNotificationsResult.Result.Content;
      _notificationStorageService.Notifications = notifications;
      _loadingStateService.EndPartialSync(LoadingViewType.Notifications, true);
      return TryResult.Create(true, notifications);
    }

    /// <summary>
    /// Returns the requested page without touching storage, the hub or the loading state, so a
    /// later page never replaces the stored list.
    /// </summary>
    public async Task<TryResult<List<Notification>>> GetNotificationsWithPage(int page, int count)
    {
      var getNotificationsResult = await _notificationsApiService.GetNotifications(page, count);
      if (!getNotificationsResult.OperationSucceeded)
      {
        return TryResult.Unsucceed<List<Notification>>();
      }

      var notifications = getNotificationsResult.Result.Content;
      return TryResult.Create(true, notifications);
    }

    /// <summary>
    /// Deletes on the server first; the hub and the stored copy change only if that succeeds.
    /// </summary>
    public async Task<bool> DeleteNotification(string notificationId)
    {
      var getNotificationsResult = await _notificationsApiService.DeleteNotification(notificationId);
      if (!getNotificationsResult.OperationSucceeded)
      {
        return false;
      }

      _internalNotificationHubService.DeleteNotification(notificationId);
      var notifications = _notificationStorageService.Notifications;
      var notification = notifications.FirstOrDefault(x => x.Id == notificationId);
      if (notification != null)
      {
        notifications.Remove(notification);
        // The stored list is edited in place and assigned back so that it is persisted. Because
        // the value and the current list are the same instance, the new-notification check sees
        // equal maxima and raises no flag.
        _notificationStorageService.Notifications = notifications;
      }

      return true;
    }

    public async Task<bool> ReadNotification(string notificationId)
    {
      // The item is marked READ before the server call so the view changes at once; it is reverted
      // below if the call fails.
      _internalNotificationHubService.UpdateNotificationStatus(new UpdateNotificationStatus
      {
        NotificationId = notificationId,
        Status = Enums.NotificationStatus.READ
      });
      var getNotificationsResult = await _notificationsApiService.ReadNotification(notificationId);
      if (!getNotificationsResult.OperationSucceeded)
      {
        _internalNotificationHubService.UpdateNotificationStatus(new UpdateNotificationStatus
        {
          NotificationId = notificationId,
          Status = Enums.NotificationStatus.UNREAD
        });
      }

      return getNotificationsResult.OperationSucceeded;
    }

    /// <summary>
    /// Returns without a request when IsEmpty reports the id empty. A failed fetch is ignored
    /// silently, and on success only the hub is updated, not storage.
    /// </summary>
    public async Task UpdateNotification(string notificationId)
    {
      if (notificationId.IsEmpty())
      {
        return;
      }

      var getNotificationResult = await _notificationsApiService.GetNotification(notificationId);
      if (!getNotificationResult.OperationSucceeded)
      {
        return;
      }

      _internalNotificationHubService.UpdateNotification(getNotificationResult.Result);
    }

    /// <summary>
    /// Marks items read locally only after the server accepts the request. The hub is not told
    /// here, and the method returns true at that point.
    /// </summary>
    public async Task<bool> ReadAllNotifications()
    {
      var getNotificationsResult = await _notificationsApiService.ReadAllNotifications();
      if (!getNotificationsResult.OperationSucceeded)
      {
        return false;
      }

      var notifications = _notificationStorageService.Notifications;
      // A null stored list is skipped; otherwise every item is set to READ in place and then
      // assigned back so the change is persisted.
      if (notifications != null)
      {
        notifications.ForEach(x => x.Status = Enums.NotificationStatus.READ);
        _notificationStorageService.Notifications = notifications;
      }

      return getNotificationsResult.OperationSucceeded;
    }
  }
}
