/*
 * Represents a building section with its floors and keeps at most one floor selected. The floor
 * list is built once from the section's first and last floor numbers. Selecting or deselecting the
 * section itself clears every floor's selection.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.Models.Neighbourhood;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class SectionPOCO : MvxNotifyPropertyChanged
    {
        public string Id { get; set; }

        public string SectionName { get; set; }

        public int FirstFloor { get; set; }

        public int LastFloor { get; set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Runs on both true and false, so a section always starts with no floor picked
                // whenever its selection changes.
                SetProperty(ref _isSelected, value);

                Floors?.ForEach(x => x.IsSelected = false);
                SelectedFloor = null;
            }
        }
        
        private List<FloorPOCO> _floors;
        
        public List<FloorPOCO> Floors
        {
            get => _floors;
            set => SetProperty(ref _floors, value);
        }

        private FloorPOCO _selectedFloor;
        
        public FloorPOCO SelectedFloor
        {
            get => _selectedFloor;
            set => SetProperty(ref _selectedFloor, value);
        }

        public SectionPOCO(Section sectionInfo)
        {
            Id = sectionInfo.Id;
            SectionName = sectionInfo.SectionName;
            FirstFloor = sectionInfo.FirstFloor;
            LastFloor = sectionInfo.LastFloor;

            // Builds one floor for each number from FirstFloor to LastFloor inclusive. For
            // example, 1 and 5 give 5 − 1 + 1 = 5 floors, numbered 1 to 5. Equal values give one
            // floor. LastFloor one below FirstFloor gives none, and anything lower makes the count
            // negative, so Enumerable.Range throws.
            Floors = Enumerable.Range(FirstFloor, LastFloor - FirstFloor + 1).Select(x => new FloorPOCO(x))
                                    .ToList();
        }

        /// <summary>
        /// Toggles single selection. With nothing selected, the item is selected. Tapping the
        /// selected item again deselects it. Tapping another item moves the selection to it. The
        /// item must not be null.
        /// </summary>
        public void SetSelectedFloor(FloorPOCO item)
        {
            if (SelectedFloor == null)
            {
                item.IsSelected = true;
                SelectedFloor = item;
                return;
            }

            if (item.IsSelected)
            {
                item.IsSelected = !item.IsSelected;
                SelectedFloor = null;
                return;
            }

            // The old floor is cleared before the new one is marked, so at most one floor is
            // flagged at a time.
            SelectedFloor.IsSelected = false;
            SelectedFloor = item;
            item.IsSelected = true;
        }
    }
}
