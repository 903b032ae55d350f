/*
 * Customer task operations for a user: create, edit, delete, move a task to its next status with a
 * comment, and add, edit and page through comments.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Models.CustomerService;

namespace VALBETRA.Core.Units.Associations.Interfaces.CustomerService
{
    public interface ITaskOperationService
    {
        /// <summary>
        /// Takes the user-side TaskCreateEditData, written with its DTO prefix because only the
        /// Models namespace is imported here.
        /// </summary>
        Task<TryResult<string>> AddTask(
            DTO.CustomerService.TaskCreateEditData createEditData);

        Task<TryResult<string>> EditTask(
            string taskId,
            DTO.CustomerService.TaskCreateEditData createEditData);

        Task<TryResult<string>> DeleteTask(string taskId);

        /// <summary>
        /// Перейти в след статус задачи + коментарий задачи
        /// </summary>
        /// <param name="taskId">id задачи</param>
        /// <param name="commentStatusData">коментарий + новый статус</param>
        Task<TryResult<string>> ProceedTask(string taskId, CommentStatusData commentStatusData);
        /// <summary>
        /// Adding and editing a comment both return the resulting TaskComment; editing is keyed by
        /// the comment id, not the task id.
        /// </summary>
        Task<TryApiResult<TaskComment>> AddComment(string taskId, string comment);
        Task<TryApiResult<TaskComment>> EditComment(string commentId, string comment);


        /// <summary>
        /// Paged read, where page defaults to 0 and count defaults to 20 comments.
        /// </summary>
        Task<TryApiResult<PageableResponse<TaskComment>>> GetComments(string taskId, int page = 0, int count = 20);
    }
}
