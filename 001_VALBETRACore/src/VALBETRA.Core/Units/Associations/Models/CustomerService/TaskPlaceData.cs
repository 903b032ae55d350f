/*
 * Describes a selectable place for a task; only Selected notifies bindings.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class TaskPlaceData : MvxNotifyPropertyChanged
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public PlaceType PlaceType { get; set; }
        public AssociationsType AssociationsType { get; set; }
        
        private bool _selected;
        public bool Selected
        {
            get => _selected;
            // MvvmCross SetProperty stores the value and raises PropertyChanged only when it
            // differs from the current one. The other properties raise nothing, so UI bound to
            // them won't refresh when they change.
            set => SetProperty(ref _selected, value);
        }
    }
}
