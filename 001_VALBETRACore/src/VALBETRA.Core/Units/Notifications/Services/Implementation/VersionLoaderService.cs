/*
 * Fetches one version's details for the current client platform. It builds a notifications URL
 * from the GetVersion command, the platform's client type in upper case and the given version
 * string, then sends the request through the public REST service.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Notifications.API;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;

namespace VALBETRA.Core.Units.Notifications.Services.Implementation
{
  public class VersionLoaderService : IVersionLoaderService
  {
    private readonly IPublicRestApiService _publicRestApiService;
    private readonly IPlatformService _platformService;

    public VersionLoaderService(IPublicRestApiService publicRestApiService,
      IPlatformService platformService)
    {
      _publicRestApiService = publicRestApiService;
      _platformService = platformService;
    }

    /// <summary>
    /// The URL comes from CreatePrivateRestUrl, but the request is sent through
    /// IPublicRestApiService rather than the private service that NotificationsApiService uses. The
    /// client type's string form is upper-cased before it is joined into the URL.
    /// </summary>
    public Task<TryApiResult<Version>> GetVersion(string version)
    {
      var url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Notifications, NotificationsApiCommand.GetVersion,
                  _platformService.ClientType.ToString().ToUpper(), version);
      return _publicRestApiService.TryGetAsync<Version>(url, "");
    }
  }
}
