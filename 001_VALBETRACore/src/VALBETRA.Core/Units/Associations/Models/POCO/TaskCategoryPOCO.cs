/*
 * Holds one task category for a selectable list. The constructor copies the hash, name and type
 * from the source category, and only Selected raises change notifications, so selection toggling
 * is the one change a bound view sees.
 */
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO
{
    public class TaskCategoryPOCO : MvxNotifyPropertyChanged
    {
        public TaskCategoryPOCO()
        {
        }

        public TaskCategoryPOCO(TaskCategoryWithHash taskCategory)
        {
            Hash = taskCategory.Hash;
            CategoryName = taskCategory.Name;
            Type = taskCategory.Type;
        }

        public string Hash { get; set; }
        public string CategoryName { get; set; }
        public CustomerTaskType Type { get; set; }

        private bool _selected;
        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }
    }
}
