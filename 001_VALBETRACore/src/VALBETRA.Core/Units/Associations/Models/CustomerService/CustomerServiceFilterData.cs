/*
 * Keeps the customer service list filter: four status switches and a list of category choices.
 * Update changes the state only when the new values differ and reports whether anything changed.
 * FiltersActive, GetSelectedCategories and CustomerTaskStatuses derive their results from that
 * same state.
 */
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class CustomerServiceFilterData
    {
        /// <summary>
        /// All four switches default to true, so a new filter shows every status, and FiltersActive
        /// is false while the category list is empty.
        /// </summary>
        public bool ShowNew { get; set; } = true;

        public bool ShowInProgress { get; set; } = true;

        public bool ShowDone { get; set; } = true;

        public bool ShowCanceled { get; set; } = true;

        public List<TaskCategoriesFilterCategory> SelectedCategories { get; set; } = new List<TaskCategoriesFilterCategory>();

        public CustomerServiceFilterData() { }
        /// <summary>
        /// The return value of Update is ignored here; when the arguments match the defaults, the
        /// state already equals them.
        /// </summary>
        public CustomerServiceFilterData(bool showNew, bool showInProgress, bool showDone, bool showCanceled, List<TaskCategoriesFilterCategory> selectedCategories)
        {
            Update(showNew, showInProgress, showDone, showCanceled, selectedCategories);
        }

        /// <summary>
        /// The comparison runs before any assignment, so an unchanged call returns false and
        /// mutates nothing. Categories are compared with UnorderedEqual, so the same choices in a
        /// different order count as no change.
        /// </summary>
        public bool Update(bool showNew, bool showInProgress, bool showDone, bool showCanceled, List<TaskCategoriesFilterCategory> selectedCategories)
        {
            if (ShowNew == showNew && ShowInProgress == showInProgress && ShowDone == showDone &&
                ShowCanceled == showCanceled &&
                selectedCategories.UnorderedEqual(SelectedCategories))
                return false;
            ShowNew = showNew;
            ShowInProgress = showInProgress;
            ShowDone = showDone;
            ShowCanceled = showCanceled;
            // A null category list is stored as an empty list, which keeps the LINQ members below
            // from working on null.
            SelectedCategories = selectedCategories ?? new List<TaskCategoriesFilterCategory>();
            return true;
        }

        /// <summary>
        /// True when any status is hidden or any category is unselected. For example, ShowDone =
        /// false alone makes it true.
        /// </summary>
        public bool FiltersActive =>
            ShowNew == false || ShowInProgress == false || ShowDone == false || ShowCanceled == false ||
            SelectedCategories.Any(x => x.Selected == false);

        /// <summary>
        /// Returns the CategoryHash of each selected category, or an empty list when none is
        /// selected.
        /// </summary>
        public List<string> GetSelectedCategories =>
            SelectedCategories.Where(x => x.Selected).Select(x => x.CategoryHash).ToList();

        public List<CustomerTaskStatus> CustomerTaskStatuses
        {
            get
            {
                // Statuses are added in the fixed order NEW, IN_PROGRESS, DONE, CANCELED. For
                // example, with only ShowNew and ShowDone true the result is [NEW, DONE]; with all
                // switches false it is empty.
                var result = new List<CustomerTaskStatus>();
                if (ShowNew)
                    result.Add(CustomerTaskStatus.NEW);
                if (ShowInProgress)
                    result.Add(CustomerTaskStatus.IN_PROGRESS);
                if (ShowDone)
                    result.Add(CustomerTaskStatus.DONE);
                if (ShowCanceled)
                    result.Add(CustomerTaskStatus.CANCELED);
                return result;
            }
        }
    }
}
