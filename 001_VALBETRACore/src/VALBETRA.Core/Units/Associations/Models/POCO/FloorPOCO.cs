/*
 * A selectable floor number in a section's floor picker. Selection here does not cascade to
 * anything else.
 */
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class FloorPOCO : MvxNotifyPropertyChanged
    {
        public int FloorNumber { get; set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public FloorPOCO(int floorNumber)
        {
            FloorNumber = floorNumber;
        }
    }
}
