/*
 * Push token calls: register the device's token, check whether a token is valid, and send a test
 * push to it.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.DTO.PushNotifications;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Authorization.API.Interfaces
{
    public interface IDevicePushApiService
    {
        Task<TryApiResult<ResponseStatus>> RegisterDeviceForPushNotification(string pushToken);
        Task<TryApiResult<object>> CheckPushTokenValidation(string pushToken);
        Task<TryApiResult<SendTestPushResponse>> SendTestPushNotification(string pushToken);
    }
}
