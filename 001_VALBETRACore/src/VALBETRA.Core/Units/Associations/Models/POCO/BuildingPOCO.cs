/*
 * Represents a building and its sections in a picker. At most one section is selected at a time
 * through SetSelectedSection. Changing the building's own selection clears whichever section was
 * picked, and through SectionPOCO that also clears the floors.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Units.Associations.Models.Neighbourhood;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class BuildingPOCO : MvxNotifyPropertyChanged
    {
        private SectionPOCO _selectedSections;

        public BuildingPOCO(BuildingSections buildingSections)
        {
            Id = buildingSections.Id;
            Name = buildingSections.Name;
            // Sections stays null when the source has no section list. The code that reads it
            // below uses null-conditional access.
            Sections = buildingSections.Sections?.Select(x => new SectionPOCO(x))
                .ToList();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public List<SectionPOCO> Sections { get; set; }

        public SectionPOCO SelectedSection
        {
            get => _selectedSections;
            set => SetProperty(ref _selectedSections, value);
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            // Runs on both select and deselect. Every section is reset and SelectedSection
            // cleared, so a newly chosen building always starts with no section picked.
            set
            {
                SetProperty(ref _isSelected, value);
                Sections?.ForEach(x => x.IsSelected = false);
                SelectedSection = null;
            }
        }

        /// <summary>
        /// Toggles single selection. With nothing selected, the item is selected. Tapping the
        /// selected item again deselects it. Tapping another item moves the selection to it. The
        /// item must not be null.
        /// </summary>
        public void SetSelectedSection(SectionPOCO item)
        {
            if (SelectedSection == null)
            {
                item.IsSelected = true;
                SelectedSection = item;
                return;
            }

            if (item.IsSelected)
            {
                item.IsSelected = !item.IsSelected;
                SelectedSection = null;
                return;
            }

            // The previous section is cleared first. SectionPOCO's IsSelected setter also clears
            // that section's floors.
            SelectedSection.IsSelected = false;
            SelectedSection = item;
            item.IsSelected = true;
        }
    }
}
