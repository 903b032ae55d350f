using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.PlatformAbstractions
{
    /// <summary>
    /// Reports what the user does to the analytics service of the platform.
    /// </summary>
    public interface IAnalyticsService
    {
        void AddEvent(AnalyticsEvent analyticsEvent);

        void AddOpenViewEvent(string viewName);
    }
}
