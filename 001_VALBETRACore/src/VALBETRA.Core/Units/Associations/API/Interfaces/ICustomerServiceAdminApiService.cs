/*
 * Admin side of customer-service tasks: finds the responsible user, building and apartment for a
 * task, then creates or edits it. Both searches take an optional query and default to page 0 of
 * 20; GetBuildings returns one unpaged response.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.SearchAddress.DTO;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface ICustomerServiceAdminApiService
    {
        Task<TryApiResult<PageableResponse<TaskResponsibleUser>>> GetResponsibleUsers(string associationId, string query = null, int page = 0, int count = 20);
        Task<TryApiResult<AdminBuildingResponse>> GetBuildings(string associationId);
        Task<TryApiResult<PageableResponse<FullTaskPropertyData>>> GetApartments(string associationId, string query = null, int page = 0, int count = 20);
        Task<TryApiResult<SimpleTask>> CreateTask(TaskCreateEditData taskCreateEditData);
        /// <summary>
        /// Unlike ICustomerServiceApiService.EditTask, this returns a SimpleTask, not a FullTask.
        /// </summary>
        Task<TryApiResult<SimpleTask>> EditTask(string taskId, TaskCreateEditData taskCreateEditData);
    }
}
