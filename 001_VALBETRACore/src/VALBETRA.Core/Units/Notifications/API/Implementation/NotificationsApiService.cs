/*
 * Wraps the notification REST endpoints behind INotificationsApiService. Each method builds a URL
 * with ServerUrlFactory.CreatePrivateRestUrl from an API type, a command and the call's arguments.
 * It then hands that URL to the injected private REST service and returns the resulting task
 * without awaiting it, so callers inspect the TryApiResult themselves. Reads deserialize into the
 * requested model, while the PUT and DELETE calls send an empty object body and return only a
 * response status.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Notifications.API.Interfaces;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Notifications.Models.ViewModelParameters;

namespace VALBETRA.Core.Units.Notifications.API.Implementation
{
  internal class NotificationsApiService : INotificationsApiService
  {
    private readonly IPrivateRestApiService _privateRestApiService;

    /// <summary>
    /// Keeps the private REST service that every request in this class is sent through.
    /// </summary>
    public NotificationsApiService(IPrivateRestApiService privateRestAttemptService)
    {
      _privateRestApiService = privateRestAttemptService;
    }

    /// <summary>
    /// The page and count values are passed to the URL factory in that order, so GetNotifications()
    /// with no arguments sends 0 and 20.
    /// </summary>
    public Task<TryApiResult<PageableResponse<Notification>>> GetNotifications(int page = 0, int count = 20)
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationsApiCommand.GetNotifications, page, count);
      return _privateRestApiService.TryGetAsync<PageableResponse<Notification>>(url, "");
    }

    /// <summary>
    /// Builds the same Notification URL from the id as DeleteNotification and GetNotification; the
    /// HTTP verb alone (PUT here) decides what the server does.
    /// </summary>
    public Task<TryApiResult<Network.Enums.ResponseStatus>> ReadNotification(string id)
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationsApiCommand.Notification, id);
      // The body is an empty object; the notification is identified only by the id in the URL.
      return _privateRestApiService.TryPutAsync(new object(), url, "");
    }

    public Task<TryApiResult<Network.Enums.ResponseStatus>> DeleteNotification(string id)
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationsApiCommand.Notification, id);
      return _privateRestApiService.TryDeleteAsync(new object(), url, "");
    }

    public Task<TryApiResult<Notification>> GetNotification(string id)
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationsApiCommand.Notification, id);
      return _privateRestApiService.TryGetAsync<Notification>(url, "");
    }

    /// <summary>
    /// The command comes from NotificationsApiCommand but the API type is Organization, so this
    /// request goes to the organization API rather than the notifications one.
    /// </summary>
    public Task<TryApiResult<UserApartmentAprovalDetails>> GetUserApartmentsApprovalDetails(string userApartmentId)
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization,
                  NotificationsApiCommand.GetUserApartmentsApprovalDetails, userApartmentId);
      return _privateRestApiService.TryGetAsync<UserApartmentAprovalDetails>(url, "");
    }

    /// <summary>
    /// Takes no id and sends one PUT for the whole ReadAllNotifications command.
    /// </summary>
    public Task<TryApiResult<ResponseStatus>> ReadAllNotifications()
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationsApiCommand.ReadAllNotifications);
      return _privateRestApiService.TryPutAsync(new object(), url, "");
    }

    /// <summary>
    /// Version resolves to the notifications Models.Version type, because System is not imported
    /// here and the Models namespace is.
    /// </summary>
    public Task<TryApiResult<List<Version>>> GetVersionHistory()
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications,
                  NotificationsApiCommand.GetVersionHistory);
      return _privateRestApiService.TryGetAsync<List<Version>>(url, "");
    }
  }
}
