/*
 * Subscribes the user to a task through the customer service API and, on success, publishes the
 * new subscription state for that task on the internal notification hub.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.Implementations.CustomerService
{
    public class TaskSubscribeService : ITaskSubscribeService
    {
        private readonly ICustomerServiceApiService _customerServiceApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public TaskSubscribeService(
            ICustomerServiceApiService customerServiceApiService, 
            IInternalNotificationHubService internalNotificationHubService)
        {
            _customerServiceApiService = customerServiceApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task Subscribe(string taskId)
        {
            var result = await _customerServiceApiService.SubscribeTask(taskId);
            if (!result.OperationSucceeded)
            {
                // A failed call ends silently, with no notification and no error reported to the
                // caller.
                return;
            }

            // The subscribed flag and subscriber count come from the server response; the task id
            // comes from the argument so listeners can tell which task changed.
            var subscribeData = new SubscribeData
            {
                Subscribed = result.Result.Subscribed,
                SubscribersCount = result.Result.SubscribersCount,
                TaskId = taskId
            };
            _internalNotificationHubService.TaskSubscribersChanged(subscribeData);
        }
    }
}
