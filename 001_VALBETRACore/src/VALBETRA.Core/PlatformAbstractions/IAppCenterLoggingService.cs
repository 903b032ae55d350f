/*
 * Gives the platform's logging service the user id to attach.
 */
namespace VALBETRA.Core.PlatformAbstractions
{
    public interface IAppCenterLoggingService
    {
        void SetUserId(string userId);
    }
}
