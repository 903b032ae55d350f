/*
 * Creates and edits tasks through the admin customer service API and broadcasts the results on the
 * internal notification hub. Each method returns a TryResult with the API error key, and
 * notifications go out only after the API call succeeds.
 */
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
    public class TaskOperationAdminService : ITaskOperationAdminService
    {
        private readonly ICustomerServiceAdminApiService _customerServiceAdminApiService;

        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly ICustomerServiceApiService _customerServiceApiService;

        public TaskOperationAdminService(
            ICustomerServiceAdminApiService customerServiceAdminApiService, 
            IInternalNotificationHubService internalNotificationHubService,
            ICustomerServiceApiService customerServiceApiService)
        {
            _customerServiceAdminApiService = customerServiceAdminApiService;
            _internalNotificationHubService = internalNotificationHubService;
            _customerServiceApiService = customerServiceApiService;
        }

        public async Task<TryResult<string>> AddTask(TaskCreateEditAdminData createEditData)
        {
            // ConfigureAwait(false) lets the continuation, including the TaskAdded notification,
            // run off the caller's synchronization context.
            TryApiResult<SimpleTask> operationResult = await _customerServiceAdminApiService.CreateTask(createEditData)
                .ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            _internalNotificationHubService.TaskAdded(operationResult.Result);

            return TryResult.Create(true, operationResult.ErrorKey);
        }

        /// <summary>
        /// Editing takes two calls in order: the admin edit, then a fetch of the full task. A
        /// failed edit returns before the fetch.
        /// </summary>
        public async Task<TryResult<string>> EditTask(string taskId, TaskCreateEditAdminData createEditData)
        {
            TryApiResult<SimpleTask> operationResult = await _customerServiceAdminApiService
                .EditTask(taskId, createEditData).ConfigureAwait(false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            // The admin edit returns a SimpleTask, so the full task is fetched through the regular
            // customer service API to give TaskEdited complete data.
            TryApiResult<FullTask> fullTaskOperationResult = await _customerServiceApiService.GetFullCustomerTask(taskId);
            if (!fullTaskOperationResult.OperationSucceeded)
            {
                // If that fetch fails, the edit result is passed instead, converted with as, which
                // gives null when the returned object is not a FullTask.
                _internalNotificationHubService.TaskEdited(operationResult.Result as FullTask);
            }
            else
            {
                _internalNotificationHubService.TaskEdited(fullTaskOperationResult.Result);
            }

            // Success is reported even when only the fallback notification could be sent.
            return TryResult.Create(true, operationResult.ErrorKey);
        }
    }
}
