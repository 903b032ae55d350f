/*
 * Shows a bottom sheet of status buttons for a service request. After the base creates the view,
 * each of the four statuses NEW, IN_PROGRESS, DONE and CANCELED gets its button bound twice: its
 * click runs ChangeStatusCommand with that status, and its visibility follows the view model's
 * PrevStatus.
 */
using Android.OS;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Droid.Converters.CustomerService;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    /// <summary>
    /// The statuses a request may move to, over the opened request.
    /// </summary>
    public class ProceedTaskFragment : BaseBottomSheetFragment<ProceedTaskViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_proceed_task;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // These calls come after base.OnCreateView, because BindStatus looks its buttons up in
            // the view that call returns.
            BindStatus(view, Resource.Id.btnStatusNew, CustomerTaskStatus.NEW);
            BindStatus(view, Resource.Id.btnStatusInProgress, CustomerTaskStatus.IN_PROGRESS);
            BindStatus(view, Resource.Id.btnStatusDone, CustomerTaskStatus.DONE);
            BindStatus(view, Resource.Id.btnStatusCanceled, CustomerTaskStatus.CANCELED);

            return view;
        }

        /// <summary>The button of a status moves the request to it; the request's present status has none.</summary>
        private void BindStatus(View view, int buttonId, CustomerTaskStatus status)
        {
            var button = view.FindViewById<View>(buttonId);
            var set = CreateBindingSet();
            set.Bind(button).For("Click").To(vm => vm.ChangeStatusCommand).CommandParameter(status);
            // ProceedStatusVisibilityConverter gets PrevStatus as its value and this button's own
            // status, cast to long, as its parameter, so each button's visibility depends on both.
            set.Bind(button).For("Visibility").To(vm => vm.PrevStatus).WithConversion<ProceedStatusVisibilityConverter>((long)status);
            set.Apply();
        }
    }
}
