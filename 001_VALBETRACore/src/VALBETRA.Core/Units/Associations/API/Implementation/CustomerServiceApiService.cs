using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    /// <summary>
    /// Client for the Feedback API. Every method builds its URL through ServerUrlFactory with
    /// ApiType.Feedback and passes string.Empty as the last argument to the private REST service.
    /// Failures come back inside TryApiResult rather than as thrown exceptions from this class.
    /// </summary>
    public class CustomerServiceApiService : ICustomerServiceApiService
    {
        /// <summary>
        /// a private instance of the <see cref="IPrivateRestApiService"/>
        /// </summary>
        private readonly IPrivateRestApiService _privateRestApiService;

        /// <summary>
        /// Constructor function
        /// </summary>
        /// <param name="privateRestAttemptService"></param>
        public CustomerServiceApiService(IPrivateRestApiService privateRestAttemptService)
        {
            // The service is stored without a null check, so a null argument only shows up as a
            // NullReferenceException on the first call.
            _privateRestApiService = privateRestAttemptService;
        }

        /// <summary>
        /// Get task list API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <param name="categories">List with categories ids</param>
        /// <param name="statuses">List with task statuses</param>
        /// <param name="ownOnly">Filter for showing own tasks</param>
        /// <param name="page">Page for showing</param>
        /// <param name="count">Max count elements on the page</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with List of tasks and paging fields</returns>
        public Task<TryApiResult<PageableResponse<SimpleTask>>> GetTasksList(string associationId, List<string> categories, List<CustomerTaskStatus> statuses, bool ownOnly, int page = 0, int count = 20)
        {
            // Filters go in the POST body and paging goes in the URL. The URL arguments follow the
            // order associationId, page, count. The defaults request page 0 with at most 20 items.
            return _privateRestApiService.TryPostAsync<GetTasksRequestData, PageableResponse<SimpleTask>>(new GetTasksRequestData(categories, statuses, ownOnly), ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.GetTasksList, associationId, page, count), string.Empty);
        }

        /// <summary>
        /// Get task categories list API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with list of task categories</returns>
        public Task<TryApiResult<List<TaskCategory>>> GetTaskCategories(string associationId)
        {
            // Same association id and URL shape as GetTaskCategoryHashes; only the command and the
            // result type differ.
            return _privateRestApiService.TryGetAsync<List<TaskCategory>>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.GetTaskCategories, associationId), string.Empty);
        }

        /// <summary>
        /// Get task categories with hash list API method
        /// </summary>
        /// <param name="associationId">SSOT id</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with list of task categories with Hash</returns>
        public Task<TryApiResult<List<TaskCategoryWithHash>>> GetTaskCategoryHashes(string associationId)
        {
            // Returns categories with a hash instead of the plain category list.
            return _privateRestApiService.TryGetAsync<List<TaskCategoryWithHash>>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.GetTaskCategoryHashes, associationId), string.Empty);
        }

        /// <summary>
        /// Get full task API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with full task</returns>
        public Task<TryApiResult<FullTask>> GetFullCustomerTask(string taskId)
        {
            // The URL carries a task id, not an association id.
            return _privateRestApiService.TryGetAsync<FullTask>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.GetFullCustomerTask, taskId), string.Empty);
        }

        /// <summary>
        /// Subscribe task client API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with result of subscription</returns>
        public Task<TryApiResult<SubscribeTaskResult>> SubscribeTask(string taskId)
        {
            // Subscription is sent as a GET with no body. The task id in the URL is all the server
            // receives.
            return _privateRestApiService.TryGetAsync<SubscribeTaskResult>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.SubscribeTask, taskId), string.Empty);
        }

        /// <summary>
        /// Create task client API method
        /// </summary>
        /// <param name="taskCreateEditData">Client task create data</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with created simple task</returns>
        public Task<TryApiResult<SimpleTask>> CreateTask(TaskCreateEditData taskCreateEditData)
        {
            // The URL has no id, so everything needed to create the task must be in
            // taskCreateEditData. The result is a SimpleTask, not a FullTask.
            return _privateRestApiService.TryPostAsync<TaskCreateEditData, SimpleTask>(taskCreateEditData, ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.CreateTask), string.Empty);
        }

        /// <summary>
        /// Edit task client API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="taskCreateEditData">Client task edit data</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with edited full task</returns>
        public Task<TryApiResult<FullTask>> EditTask(string taskId, TaskCreateEditData taskCreateEditData)
        {
            // Uses the same DTO type as CreateTask, sent by PUT to a URL keyed by taskId. The
            // result is the full task after the edit.
            return _privateRestApiService.TryPutAsync<TaskCreateEditData, FullTask>(taskCreateEditData, ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.EditTask, taskId), string.Empty);
        }

        /// <summary>
        /// Delete task client API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with server response</returns>
        public Task<TryApiResult<ResponseStatus>> DeleteTask(string taskId)
        {
            // A new empty object is sent as the DELETE body. The result is only a ResponseStatus,
            // with no task model.
            return _privateRestApiService.TryDeleteAsync<object>(new object(), ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.DeleteTask, taskId), string.Empty);
        }

        /// <summary>
        /// Proceed task client API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="commentStatusData">Client comment status data</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with edited full task</returns>
        public Task<TryApiResult<FullTask>> ProceedTask(string taskId, CommentStatusData commentStatusData)
        {
            // ProceedTask and AddComment send the same body type by PUT to a URL keyed by taskId.
            // They differ only in the command and the result type.
            return _privateRestApiService.TryPutAsync<CommentStatusData, FullTask>(commentStatusData, ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.ProceedTask, taskId), string.Empty);
        }

        /// <summary>
        /// Add comment on a task client API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="commentStatusData">Client comment status data</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with comment</returns>
        public Task<TryApiResult<TaskComment>> AddComment(string taskId, CommentStatusData commentStatusData)
        {
            // The comment is added with PUT, and only the created comment is returned, not the
            // updated task.
            return _privateRestApiService.TryPutAsync<CommentStatusData, TaskComment>(commentStatusData, ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.AddComment, taskId), string.Empty);
        }

        /// <summary>
        /// Edit comment on a task client API method
        /// </summary>
        /// <param name="commentId">Comment id</param>
        /// <param name="commentStatusData">Client comment data</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with edited comment</returns>
        public Task<TryApiResult<TaskComment>> EditComment(string commentId, CommentStatusData commentStatusData)
        {
            // The URL holds the comment id, not the task id. Passing a task id here would address
            // the wrong resource.
            return _privateRestApiService.TryPutAsync<CommentStatusData, TaskComment>(commentStatusData, ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.EditComment, commentId), string.Empty);
        }

        /// <summary>
        /// Get subscribed users on a task client API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="page">Page for showing</param>
        /// <param name="count">Max count elements on the page</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with List of subscribed users</returns>
        public Task<TryApiResult<PageableResponse<SubscribedUser>>> GetSubscribedUsers(string taskId, int page = 0, int count = 20)
        {
            // Paging goes in the URL after taskId, with the same defaults as the other list calls:
            // page 0, up to 20 items.
            return _privateRestApiService.TryGetAsync<PageableResponse<SubscribedUser>>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.GetSubscribedUsers, taskId, page, count), string.Empty);
        }

        /// <summary>
        /// Get task comments items API method
        /// </summary>
        /// <param name="taskId">Task id</param>
        /// <param name="page">Page for showing</param>
        /// <param name="count">Max count elements on the page</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with List of comments</returns>
        public Task<TryApiResult<PageableResponse<TaskComment>>> GetComments(string taskId, int page = 0, int count = 20)
        {
            // The command is GetTaskComments, although the method is named GetComments. Paging
            // follows the same URL order as GetSubscribedUsers.
            return _privateRestApiService.TryGetAsync<PageableResponse<TaskComment>>(ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceApiCommand.GetTaskComments, taskId, page, count), string.Empty);
        }
    }
}
