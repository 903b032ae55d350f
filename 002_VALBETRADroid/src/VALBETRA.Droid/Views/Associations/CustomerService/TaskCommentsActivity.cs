/*
 * Presents TaskCommentsViewModel through the task_comments_view layout as a portrait-only
 * MvvmCross activity on BaseToolbarActivity; all behavior comes from the view model.
 */
using Android.App;
using Android.Content.PM;
using VALBETRA.Core.ViewModels.Associations.CustomerService;
using VALBETRA.Droid.Views.Abstract;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace VALBETRA.Droid.Views.Associations.CustomerService
{
    [MvxActivityPresentation, Activity(Label = "TaskCommentsActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Valbetra.MainTheme")]
    public class TaskCommentsActivity : BaseToolbarActivity<TaskCommentsViewModel>
    {
        protected override int LayoutId => Resource.Layout.task_comments_view;
    }
}
