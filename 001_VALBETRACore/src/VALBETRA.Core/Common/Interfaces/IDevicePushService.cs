/*
 * Push-token contract: register a device, check a token and send a test message, each returning a
 * TryResult wrapping the outcome rather than a bare value.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IDevicePushService
    {
        Task<TryResult<ResponseStatus>> RegisterDeviceForPushNotifications(string pushToken);
        Task<TryResult<bool>> IsPushTokenValid(string pushToken);
        Task<TryResult<bool>> SendTestMessage(string pushToken);
    }
}
