/*
 * Lists analytics event kinds as named enum values.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum AnalyticsEvent
    {
        AddDemo,
        AddProperty,
        AddApplication,
        SkipAddingProperty,
        ViewOpened,
    }
}
