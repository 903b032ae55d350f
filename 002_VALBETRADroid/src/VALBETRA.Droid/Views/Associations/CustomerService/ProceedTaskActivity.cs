using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Droid.Converters.CustomerService;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    [MvxActivityPresentation, Activity(Label = "ProceedTaskActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class ProceedTaskActivity : BaseToolbarActivity<ProceedTaskViewModel>
    {
        protected override int LayoutId => Resource.Layout.proceed_task_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            BindStatus(Resource.Id.btnStatusNew, CustomerTaskStatus.NEW);
            BindStatus(Resource.Id.btnStatusInProgress, CustomerTaskStatus.IN_PROGRESS);
            BindStatus(Resource.Id.btnStatusDone, CustomerTaskStatus.DONE);
            BindStatus(Resource.Id.btnStatusCanceled, CustomerTaskStatus.CANCELED);
        }

        /// <summary>The button of a status moves the task to it; the task's present status has none.</summary>
        private void BindStatus(int buttonId, CustomerTaskStatus status)
        {
            var button = FindViewById<View>(buttonId);
            var set = CreateBindingSet();
            set.Bind(button).For("Click").To(vm => vm.ChangeStatusCommand).CommandParameter(status);
            set.Bind(button).For("Visibility").To(vm => vm.PrevStatus).WithConversion<ProceedStatusVisibilityConverter>((long)status);
            set.Apply();
        }
    }
}
