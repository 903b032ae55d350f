/*
 * Stores a per-counter expanded flag for admin requests and persists the map through the settings
 * service. The map is loaded once in the constructor. Every change goes through the
 * CounterAdminRequestsDictionary setter, which writes the map back, and expansion changes are also
 * broadcast on the internal notification hub. A counter with no stored entry counts as expanded.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Interfaces.Counters;

namespace VALBETRA.Core.Units.Associations.Implementations.Counters
{
    public class CounterAdminRequestService : ICounterAdminRequestService
    {
        private readonly ISettingsBaseService _settingsBaseService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        private Dictionary<string, bool> _counterAdminRequestsDictionary;
        
        public CounterAdminRequestService(
            ISettingsBaseService settingsBaseService, 
            IInternalNotificationHubService internalNotificationHubService)
        {
            _settingsBaseService = settingsBaseService;
            _internalNotificationHubService = internalNotificationHubService;

            // Loads the stored map under the property's name, passing an empty dictionary as the
            // default value.
            _counterAdminRequestsDictionary = 
                _settingsBaseService.Get(new Dictionary<string, bool>(), nameof(CounterAdminRequestsDictionary));
        }

        
        public Dictionary<string, bool> CounterAdminRequestsDictionary
        {
            get => _counterAdminRequestsDictionary;
            // Every assignment persists the whole map, so callers that edit the dictionary in
            // place must reassign it for the change to be saved.
            set
            {
                _counterAdminRequestsDictionary = value;
                _settingsBaseService.Set(value, nameof(CounterAdminRequestsDictionary));
            }
        }

        public void SetCounterAdminRequestExpanded(string counterId, bool expanded)
        {
            Dictionary<string, bool> updatedCounterAdminRequestsDictionary = CounterAdminRequestsDictionary;

            if (updatedCounterAdminRequestsDictionary.ContainsKey(counterId))
            {
                updatedCounterAdminRequestsDictionary[counterId] = expanded;
            }
            else
            {
                updatedCounterAdminRequestsDictionary.Add(counterId, expanded);
            }

            // Reassigning the same instance is what triggers the settings write; the in-place edit
            // above is not saved on its own.
            CounterAdminRequestsDictionary = updatedCounterAdminRequestsDictionary;

            // Sent after the save, for both new and updated entries.
            _internalNotificationHubService.CounterAdminRequestExpandedChanged(new KeyValuePair<string, bool>(counterId, expanded));
        }

        public void RemoveCounterAdminRequestCollapsed(string counterId)
        {
            Dictionary<string, bool> updatedCounterAdminRequestsDictionary = CounterAdminRequestsDictionary;

            if (!updatedCounterAdminRequestsDictionary.ContainsKey(counterId))
            {
                // An unknown id writes nothing. Removal, unlike expansion, never sends a hub
                // notification.
                return;
            }

            updatedCounterAdminRequestsDictionary.Remove(counterId);
            
            CounterAdminRequestsDictionary = updatedCounterAdminRequestsDictionary;
        }

        public bool GetCounterAdminRequestExpanded(string counterId)
        {
            if (CounterAdminRequestsDictionary.TryGetValue(counterId, out var expanded))
            {
                return expanded;
            }

            // Default for counters that were never toggled: they are treated as expanded.
            return true;
        }
    }
}
