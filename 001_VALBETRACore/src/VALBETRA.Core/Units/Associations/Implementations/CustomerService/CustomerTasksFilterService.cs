/*
 * Keeps per-owner task filter settings in a dictionary persisted through the settings service. The
 * map is loaded once in the constructor. UpdateFilter and Clear change it in place and then
 * reassign the private FilterData property, whose setter writes the whole map back. GetFilter
 * hands out a fresh default filter when the owner id is null, empty or unknown.
 */
using System.Collections.Generic;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.Implementations.CustomerService
{
    public class CustomerTasksFilterService : ICustomerTasksFilterService
    {
        private readonly ISettingsBaseService _settingsBaseService;

        private Dictionary<string, CustomerServiceFilterData> _filterData;

        public CustomerTasksFilterService(ISettingsBaseService settingsBaseService)
        {
            _settingsBaseService = settingsBaseService;

            _filterData = _settingsBaseService.Get(new Dictionary<string, CustomerServiceFilterData>(),nameof(FilterData));
        }

        private Dictionary<string, CustomerServiceFilterData> FilterData
        {
            get => _filterData;
            set
            {
                _filterData = value;
                _settingsBaseService.Set(value, nameof(FilterData));
            }
        }

        public CustomerServiceFilterData GetFilter(string ownerId)
        {
            if (string.IsNullOrEmpty(ownerId))
            {
                // The default instance is not stored, so this owner still has no entry until
                // UpdateFilter runs.
                return new CustomerServiceFilterData();
            }

            if (FilterData.TryGetValue(ownerId, out CustomerServiceFilterData filter))
            {
                return filter;
            }

            return new CustomerServiceFilterData();
        }

        public bool UpdateFilter(string ownerId, bool showNew, bool showInProgress, bool showDone, bool showCanceled, List<TaskCategoriesFilterCategory> selectedCategories)
        {
            Dictionary<string, CustomerServiceFilterData> filterDictionary = FilterData;

            // The first update for an owner creates the entry and always reports true.
            if (!FilterData.TryGetValue(ownerId, out CustomerServiceFilterData filter))
            {
                var filterData = new CustomerServiceFilterData(showNew, showInProgress, showDone, showCanceled, selectedCategories);
                filterDictionary.Add(ownerId, filterData);

                FilterData = filterDictionary;

                return true;
            }


            // An existing owner's filter is updated in place. The return value comes from Update,
            // and the map is written back whether or not Update reports a change.
            bool update = filter.Update(showNew, showInProgress, showDone, showCanceled, selectedCategories);

            FilterData = filterDictionary;

            return update;
        }

        public void Clear()
        {
            Dictionary<string, CustomerServiceFilterData> filterDictionary = FilterData;

            // If the stored map is null it is written back as null; otherwise the emptied map is
            // saved.
            if (filterDictionary != null)
            {
                filterDictionary.Clear();
            }

            FilterData = filterDictionary;
        }
    }
}
