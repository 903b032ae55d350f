/*
 * Validates the push token, and checks push notifications returning a TryResult of string.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IPushNotificationTokenValidationService
    {
        Task ValidatePushNotificationToken();
        Task<TryResult<string>> CheckPushNotifications();
    }
}
