/*
 * Contract for loading state per LoadingViewType, with start and end calls for full and per-view
 * partial syncs; EndPartialSync takes a success flag.
 */
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface ILoadingStateService
    {
        LoadingState GetLoadingState(LoadingViewType viewType);
        void StartFullSync(bool isInternetFast);
        void StartPartialSync(LoadingViewType viewType);
        void EndPartialSync(LoadingViewType viewType, bool success);
        void EndFullSync();
    }
}
