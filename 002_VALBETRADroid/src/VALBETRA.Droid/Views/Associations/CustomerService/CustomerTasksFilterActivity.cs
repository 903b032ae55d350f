using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    [MvxActivityPresentation, Activity(Label = "CustomerTasksFilterActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class CustomerTasksFilterActivity : BaseToolbarActivity<CustomerTasksFilterViewModel>
    {
        protected override int LayoutId => Resource.Layout.customer_tasks_filter_view;
    }
}
