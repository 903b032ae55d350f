/*
 * Lets the user move a customer-service task to a new status. Prepare reads the task id and
 * current status from the navigation parameter; ChangeStatusCommand calls ChangeStatus with the
 * chosen status, which asks for a reason when cancelling, sends status and comment through
 * ProceedTask, and closes the page on success.
 */
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.ViewModelParameters.CustomerService;
using VALBETRA.Core.ViewModels.Abstract;
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using MvvmCross.Navigation;

namespace VALBETRA.Core.ViewModels.Associations.CustomerService
{
    public class ProceedTaskViewModel : BaseViewModel
    {
        #region Services

        private readonly ITaskOperationService _taskOperationService;

        #endregion

        #region Private fields

        private string _taskId;

        #endregion

        #region Bindable

        public override String Title { get => GetText("CustomerService.ProceedTask.Title"); }

        /// <summary>
        /// Status the task had when the page opened, exposed for binding.
        /// </summary>
        public CustomerTaskStatus PrevStatus { get; set; }

        #endregion

        #region Commands

        public ICommand ChangeStatusCommand { get; }

        #endregion

        #region Constructor

        public ProceedTaskViewModel(ITaskOperationService taskOperationService)
        {
            _taskOperationService = taskOperationService;

            ChangeStatusCommand = ServerCommandWrapperService.GetParallelCommand<CustomerTaskStatus>(ChangeStatus);
        }

        #endregion

        #region Prepare

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var operationParameter = parameter.Deserialize<ProceedTaskViewModelParameter>();

            _taskId = operationParameter.TaskId;
            PrevStatus = operationParameter.Status;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The comment stays empty for every status except CANCELED.
        /// </summary>
        private async Task ChangeStatus(CustomerTaskStatus status)
        {
            string comment = string.Empty;
            if (status == CustomerTaskStatus.CANCELED)
            {
                // Dismissing the input aborts; a blank or whitespace-only reason is rejected with
                // an alert and nothing is sent.
                var response = await UserInteractionService.InputAsync(GetText("CustomerService.ProceedTask.CancellationAlert"), null, okText: "OK", cancelText: "Відмінити");

                if (!response.Ok)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(response.Text))
                {
                    await AsyncAlertFromResources("CustomerService.ProceedTask.EmptyTextAlert");
                    return;
                }

                comment = response.Text;
            }

            await ServerCommandWrapperService.InternetServerCommandWrapperWithBusy(async () =>
            {
                var commentStatusData = new CommentStatusData
                {
                    Status = status,
                    Comment = comment,
                };

                // On failure the result value is shown as a resource alert and the page stays open
                // for another attempt; on success it closes.
                var changeStatusResult = await _taskOperationService.ProceedTask(_taskId, commentStatusData);
                if (!changeStatusResult.OperationSucceeded)
                {
                    await AsyncAlertFromResources(changeStatusResult.Result);

                    return;
                }

                await NavigationService.Close(this);
            });
        }

        #endregion
    }
}
