/*
 * Runs customer task operations against the customer service API and keeps other parts of the app
 * informed through the internal notification hub. Creating, editing, proceeding and deleting a
 * task map the API result to a TryResult with the error key, and they publish the added, edited or
 * deleted task only on success. Adding a comment returns the comment result at once and refreshes
 * the full task in the background. Editing and listing comments pass the API results through
 * without any notification.
 */
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.Implementations.CustomerService
{
    public class TaskOperationService : ITaskOperationService
    {
        private readonly ICustomerServiceApiService _customerServiceApiService;

        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public TaskOperationService(ICustomerServiceApiService customerServiceApiService, IInternalNotificationHubService internalNotificationHubService)
        {
            _customerServiceApiService = customerServiceApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task<TryResult<string>> AddTask(TaskCreateEditData createEditData)
        {
            TryApiResult<SimpleTask> operationResult = await _customerServiceApiService.CreateTask(createEditData)
                .ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _internalNotificationHubService.TaskAdded(operationResult.Result);

            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> EditTask(string taskId, TaskCreateEditData createEditData)
        {
            TryApiResult<FullTask> operationResult = await _customerServiceApiService.EditTask(taskId, createEditData)
                .ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // This edit already returns the full task, so no second fetch is needed, unlike the
            // admin edit path.
            _internalNotificationHubService.TaskEdited(operationResult.Result);

            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> DeleteTask(string taskId)
        {
            TryApiResult<Units.Network.Enums.ResponseStatus> operationResult = await _customerServiceApiService
                .DeleteTask(taskId).ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // Listeners get only the id, since delete returns a response status rather than a
            // task.
            _internalNotificationHubService.TaskDeleted(taskId);

            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> ProceedTask(string taskId, CommentStatusData commentStatusData)
        {
            TryApiResult<FullTask> operationResult = await _customerServiceApiService
                .ProceedTask(taskId, commentStatusData).ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // Proceeding a task with comment and status data returns the updated full task, which
            // is published as an edit.
            _internalNotificationHubService.TaskEdited(operationResult.Result);

            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryApiResult<TaskComment>> AddComment(string taskId, string comment)
        {
            TryApiResult<TaskComment> operationResult = await _customerServiceApiService
                .AddComment(taskId, new CommentStatusData { Comment = comment }).ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return operationResult;
            }

            // Not awaited: UpdateTask is async void, so the comment result returns before the
            // refreshed task is fetched and published.
            UpdateTask(taskId);

            return operationResult;
        }

        /// <summary>
        /// Because this is async void, an exception cannot reach any caller; the catch logs it so
        /// it does not escape onto the synchronization context.
        /// </summary>
        private async void UpdateTask(string taskId)
        {
            try
            {
                TryApiResult<FullTask> operationResult = await _customerServiceApiService.GetFullCustomerTask(taskId)
                    .ConfigureAwait(false);

                if (!operationResult.OperationSucceeded)
                {
                    // A failed refresh is dropped silently; the comment call has already succeeded
                    // by this point.
                    return;
                }

                _internalNotificationHubService.TaskEdited(operationResult.Result);
            }
            catch (Exception e)
            {
                // The logger is resolved from the MvvmCross container only when an error occurs,
                // since the constructor does not receive one.
                var logger = Mvx.IoCProvider.Resolve<ILogger<TaskOperationService>>();
                logger.LogError(e, nameof(UpdateTask));
            }
        }

        /// <summary>
        /// No notification follows a comment edit; the caller receives the API result as it is.
        /// </summary>
        public async Task<TryApiResult<TaskComment>> EditComment(string commentId, string comment)
        {
            return await _customerServiceApiService
                .EditComment(commentId, new CommentStatusData { Comment = comment }).ConfigureAwait(false);
        }

        /// <summary>
        /// Page and count go to the API unchanged; the defaults are page 0 and 20 items.
        /// </summary>
        public async Task<TryApiResult<PageableResponse<TaskComment>>> GetComments(string taskId, int page = 0, int count = 20)
        {
            return await _customerServiceApiService.GetComments(taskId, page, count).ConfigureAwait(false);
        }
    }
}
