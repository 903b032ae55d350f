using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    /// <summary>
    /// The service requests' filter over the list: the statuses and the categories shown.
    /// </summary>
    public class CustomerTasksFilterFragment : BaseBottomSheetFragment<CustomerTasksFilterViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_customer_tasks_filter;
    }
}
