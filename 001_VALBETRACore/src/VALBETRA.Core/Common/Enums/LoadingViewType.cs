/*
 * Names the three views passed to ILoadingStateService for per-view loading state.
 */
namespace VALBETRA.Core.Common.Enums
{
    public enum LoadingViewType
    {
        Messenger,
        Publications,
        Notifications
    }
}
