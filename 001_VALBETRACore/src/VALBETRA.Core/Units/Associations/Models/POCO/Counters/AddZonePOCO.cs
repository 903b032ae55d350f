/*
 * Holds one editable zone entry for adding counter readings. Its display name comes from a helper
 * that takes the zone number and the total zone count, and typed decimal commas are turned into
 * dots.
 */
using VALBETRA.Core.Units.Associations.Extensions;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Counters
{
    public class AddZonePOCO : MvxNotifyPropertyChanged
    {
        public AddZonePOCO(int zoneNumber, int zoneCount, int counterPrecision, bool canEdit)
        {
            CanEdit = canEdit;
            ZoneNumber = zoneNumber;
            CounterPrecision = counterPrecision;
            ZoneName = CounterExtensions.GetAddCounterZoneName(zoneNumber, zoneCount);
        }

        private string _currentValue;

        public int ZoneNumber { get; set; }
        public string ZoneName { get; set; }
        public bool CanEdit { get; set; }
        public int CounterPrecision { get; set; }

        public string CurrentValue
        {
            get => _currentValue;
            // Replace runs on every assignment, so value must not be null. For example, "12,5" is
            // stored and reported as "12.5".
            set => SetProperty(ref _currentValue, value.Replace(',', '.'));
        }
    }
}
