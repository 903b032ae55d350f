/*
 * Shows the administrator's add-or-edit form for a service request and wires its buttons to
 * view-model commands once the base OnCreate has run. Four category buttons all run
 * SelectCategoryTypeCommand, each with its own category type. Three selection fields all run
 * OpenAutocompleteCommand with the kind of lookup to open: apartment, building or responsible
 * user.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    [MvxActivityPresentation, Activity(Label = "AdminAddEditTaskActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class AdminAddEditTaskActivity : BaseToolbarActivity<AdminAddEditTaskViewModel>
    {
        protected override int LayoutId => Resource.Layout.admin_add_edit_task_view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // All seven bindings share this one set and take effect together when Apply is called.
            var set = CreateBindingSet();

            // One command serves all four buttons and the parameter tells them apart; for example,
            // the common-building button passes COMMON_BUILDING.
            set.Bind(FindViewById<View>(Resource.Id.btnCategoryTypeApartment)).For("Click").To(vm => vm.SelectCategoryTypeCommand).CommandParameter(CustomerTaskCategoryType.APARTMENT);
            set.Bind(FindViewById<View>(Resource.Id.btnCategoryTypeCommon)).For("Click").To(vm => vm.SelectCategoryTypeCommand).CommandParameter(CustomerTaskCategoryType.COMMON);
            set.Bind(FindViewById<View>(Resource.Id.btnCategoryTypeCommonBuilding)).For("Click").To(vm => vm.SelectCategoryTypeCommand).CommandParameter(CustomerTaskCategoryType.COMMON_BUILDING);
            set.Bind(FindViewById<View>(Resource.Id.btnCategoryTypeInternal)).For("Click").To(vm => vm.SelectCategoryTypeCommand).CommandParameter(CustomerTaskCategoryType.INTERNAL);

            // A tap on a selected-value field opens the autocomplete of its own kind; for example,
            // tvSelectedBuilding passes TaskBuilding.
            set.Bind(FindViewById<View>(Resource.Id.tvSelectedApartment)).For("Click").To(vm => vm.OpenAutocompleteCommand).CommandParameter(AutocompleteType.TaskApartment);
            set.Bind(FindViewById<View>(Resource.Id.tvSelectedBuilding)).For("Click").To(vm => vm.OpenAutocompleteCommand).CommandParameter(AutocompleteType.TaskBuilding);
            set.Bind(FindViewById<View>(Resource.Id.tvSelectedResponsible)).For("Click").To(vm => vm.OpenAutocompleteCommand).CommandParameter(AutocompleteType.TaskResponsibleUser);

            set.Apply();
        }
    }
}
