/*
 * Tracks one LoadingState per LoadingViewType in a dictionary guarded by a lock. A full sync moves
 * every view type to Loading, or to WaitingForNetwork when offline; a partial sync moves one type
 * to Loading and then to Loaded or Error. Ending the full sync settles whatever is still pending.
 * Each real change is reported to the notification hub as a LoadingStateData, and setting the same
 * state twice reports nothing.
 */
using System;
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;

namespace VALBETRA.Core.Common.Services
{
    /// <summary>
    /// Keeps the loading state of each synced list (messenger, publications, notifications) and reports each change.
    /// </summary>
    public class LoadingStateService : ILoadingStateService
    {
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        /// <summary>
        /// A view type with no entry yet reads as Loaded.
        /// </summary>
        private readonly Dictionary<LoadingViewType, LoadingState> _states = new Dictionary<LoadingViewType, LoadingState>();
        private readonly object _locker = new object();

        public LoadingStateService(IInternalNotificationHubService internalNotificationHubService)
        {
            _internalNotificationHubService = internalNotificationHubService;
        }

        public LoadingState GetLoadingState(LoadingViewType viewType)
        {
            lock (_locker)
            {
                // For example, before any sync has run, every view type reads as Loaded.
                return _states.TryGetValue(viewType, out var state) ? state : LoadingState.Loaded;
            }
        }

        /// <summary>
        /// Every list starts loading; on a slow connection it waits for the network first.
        /// </summary>
        public void StartFullSync(bool isInternetFast)
        {
            foreach (LoadingViewType viewType in Enum.GetValues(typeof(LoadingViewType)))
            {
                // Every value of the enum is set, including values no partial sync ever touches.
                SetState(viewType, isInternetFast ? LoadingState.Loading : LoadingState.WaitingForNetwork);
            }
        }

        public void StartPartialSync(LoadingViewType viewType)
        {
            SetState(viewType, LoadingState.Loading);
        }

        public void EndPartialSync(LoadingViewType viewType, bool success)
        {
            SetState(viewType, success ? LoadingState.Loaded : LoadingState.Error);
        }

        /// <summary>
        /// A list that no partial sync has ended is loaded when the full sync ends.
        /// </summary>
        public void EndFullSync()
        {
            foreach (LoadingViewType viewType in Enum.GetValues(typeof(LoadingViewType)))
            {
                var state = GetLoadingState(viewType);
                // Error and Loaded are left alone. If a partial sync of the messenger ended with
                // Error during the full sync, the messenger stays in Error, while a view still in
                // Loading becomes Loaded.
                if (state == LoadingState.Loading || state == LoadingState.WaitingForNetwork)
                {
                    SetState(viewType, LoadingState.Loaded);
                }
            }
        }

        private void SetState(LoadingViewType viewType, LoadingState state)
        {
            lock (_locker)
            {
                // Setting the state a view already has returns early, so it raises no event.
                if (_states.TryGetValue(viewType, out var oldState) && oldState == state)
                {
                    return;
                }

                _states[viewType] = state;
            }

            // Raised after the lock is released, so subscribers run on the caller's thread without
            // holding _locker.
            _internalNotificationHubService.LoadingStateChanged(new LoadingStateData
            {
                ViewType = viewType,
                State = state
            });
        }
    }
}
