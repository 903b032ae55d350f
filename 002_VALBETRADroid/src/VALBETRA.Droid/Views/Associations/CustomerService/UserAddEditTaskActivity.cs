/*
 * Presents UserAddEditTaskViewModel through the user_add_edit_task_view layout as a portrait-only
 * MvvmCross activity on BaseToolbarActivity, with no bindings of its own, unlike the
 * administrator's form.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.CustomerService.AddEditTask;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    [MvxActivityPresentation, Activity(Label = "UserAddEditTaskActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class UserAddEditTaskActivity : BaseToolbarActivity<UserAddEditTaskViewModel>
    {
        protected override int LayoutId => Resource.Layout.user_add_edit_task_view;
    }
}
