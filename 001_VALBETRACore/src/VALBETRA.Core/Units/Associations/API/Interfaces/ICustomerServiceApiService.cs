/*
 * Resident side of customer-service tasks: lists tasks, reads one in full, and manages categories,
 * subscriptions, comments and status. GetTasksList filters by category ids, statuses and ownOnly
 * and is paged like the comment and subscriber lists, page 0 of 20 by default.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Network.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface ICustomerServiceApiService
    {
        Task<TryApiResult<PageableResponse<SimpleTask>>> GetTasksList(string associationId, List<string> categories, List<CustomerTaskStatus> statuses, bool ownOnly, int page = 0, int count = 20);
        Task<TryApiResult<List<TaskCategory>>> GetTaskCategories(string associationId);
        Task<TryApiResult<List<TaskCategoryWithHash>>> GetTaskCategoryHashes(string associationId);
        Task<TryApiResult<FullTask>> GetFullCustomerTask(string taskId);
        Task<TryApiResult<SubscribeTaskResult>> SubscribeTask(string taskId);
        Task<TryApiResult<SimpleTask>> CreateTask(TaskCreateEditData taskCreateEditData);
        /// <summary>
        /// EditTask returns a FullTask, while CreateTask returns only a SimpleTask.
        /// </summary>
        Task<TryApiResult<FullTask>> EditTask(string taskId, TaskCreateEditData taskCreateEditData);
        Task<TryApiResult<ResponseStatus>> DeleteTask(string taskId);
        /// <summary>
        /// ProceedTask and the comment calls share CommentStatusData; ProceedTask returns the whole
        /// task, the comment calls a single TaskComment.
        /// </summary>
        Task<TryApiResult<FullTask>> ProceedTask(string taskId, CommentStatusData commentStatusData);
        Task<TryApiResult<TaskComment>> AddComment(string taskId, CommentStatusData commentStatusData);
        /// <summary>
        /// Edits by comment id, not by task id.
        /// </summary>
        Task<TryApiResult<TaskComment>> EditComment(string commentId, CommentStatusData commentStatusData);
        Task<TryApiResult<PageableResponse<SubscribedUser>>> GetSubscribedUsers(string taskId, int page = 0, int count = 20);
        Task<TryApiResult<PageableResponse<TaskComment>>> GetComments(string taskId, int page = 0, int count = 20);
    }
}
