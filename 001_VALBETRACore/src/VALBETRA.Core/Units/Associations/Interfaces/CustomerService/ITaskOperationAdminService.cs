/*
 * Admin counterpart of task creation and editing, using TaskCreateEditAdminData instead of the
 * user-side TaskCreateEditData; editing also takes the id of the task.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;

namespace VALBETRA.Core.Units.Associations.Interfaces.CustomerService
{
    public interface ITaskOperationAdminService
    {
        Task<TryResult<string>> AddTask(
            TaskCreateEditAdminData createEditData);

        Task<TryResult<string>> EditTask(
            string taskId,
            TaskCreateEditAdminData createEditData);
    }
}
