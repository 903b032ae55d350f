/*
 * Holds customer task filters per owner id, made of status flags and selected categories, readable
 * back with GetFilter and reset by Clear.
 */
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.Interfaces.CustomerService
{
    public interface ICustomerTasksFilterService
    {
        CustomerServiceFilterData GetFilter(string ownerId);

        /// <summary>
        /// Takes one visibility flag per task status plus the chosen categories, and reports the
        /// outcome as a bool.
        /// </summary>
        bool UpdateFilter(
            string ownerId,
            bool showNew,
            bool showInProgress,
            bool showDone,
            bool showCanceled,
            System.Collections.Generic.List<TaskCategoriesFilterCategory> selectedCategories);

        void Clear();
    }
}
