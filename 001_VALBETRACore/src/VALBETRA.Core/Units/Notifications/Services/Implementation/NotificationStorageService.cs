/*
 * Keeps the notification list and a has-new flag in memory and mirrors them to settings under the
 * keys "HasNewNotifications" and "Notifications". The constructor loads both, defaulting to false
 * and an empty list. Assigning a list first checks whether it holds anything newer than the stored
 * one, then replaces it and persists it. Every assignment to the flag is persisted and announced
 * to the hub.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;

namespace VALBETRA.Core.Units.Notifications.Services.Implementation
{
  public class NotificationStorageService : INotificationStorageService
  {
    private readonly ISettingsBaseService _settingsBaseService;
    private readonly IInternalNotificationHubService _internalNotificationHubService;
    private bool _hasNewNotifications;
    private List<Notification> _notifications;

    public NotificationStorageService(ISettingsBaseService settingsBaseService,
      IInternalNotificationHubService internalNotificationHubService)
    {
      _settingsBaseService = settingsBaseService;
      _internalNotificationHubService = internalNotificationHubService;
      _hasNewNotifications = _settingsBaseService.Get(false, "HasNewNotifications");
      _notifications =
        _settingsBaseService.Get(new List<Notification>(), "Notifications");
    }

    /// <summary>
    /// Each set persists the value and notifies the hub, even when the value is unchanged.
    /// </summary>
    public bool HasNewNotifications
    {
      get
      {
        return _hasNewNotifications;
      }

      set
      {
        _hasNewNotifications = value;
        _settingsBaseService.Set(value, "HasNewNotifications");
        _internalNotificationHubService.UnreadNotificationsChanged(value);
      }
    }

    public List<Notification> Notifications
    {
      get
      {
        return _notifications;
      }
      set
      {
        // Must run before _notifications is replaced, because the check reads the current list
        // through the getter.
        CheckNewNotifications(value);
        _notifications = value;
        _settingsBaseService.Set(value, "Notifications");
      }
    }

    /// <summary>
    /// This method only ever sets the flag to true. A null or empty incoming list changes nothing,
    /// and an empty stored list with a non-empty incoming one sets the flag. Example: stored max
    /// UnixTime 100 and incoming max 150 sets it, while an incoming max of 100 leaves it as it was.
    /// </summary>
    private void CheckNewNotifications(List<Notification> notifications)
    {
      if (notifications == null ||
          notifications.Count == 0)
      {
        return;
      }

      if (Notifications.Count == 0)
      {
        HasNewNotifications = true;
        return;
      }

      var currentNotificationsLastDate = Notifications.Max(x => x.UnixTime);
      var newNotificationsLastDate = notifications.Max(x => x.UnixTime);
      if (newNotificationsLastDate <= currentNotificationsLastDate)
      {
        return;
      }

      HasNewNotifications = true;
    }

    /// <summary>
    /// Clears the flag first; the following empty list cannot raise it again, because the check
    /// returns early on empty input.
    /// </summary>
    public void ClearNotifications()
    {
      HasNewNotifications = false;
      Notifications = new List<Notification>();
    }
  }
}
