/*
 * Tags App Center reports from this device with the given user's id.
 */
using Microsoft.AppCenter;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Droid.Services
{
    public class DroidAppCenterLoggingService : IAppCenterLoggingService
    {
        public void SetUserId(string userId)
        {
            AppCenter.SetUserId(userId);
        }
    }
}
