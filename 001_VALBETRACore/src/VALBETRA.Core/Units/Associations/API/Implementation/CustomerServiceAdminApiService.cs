/*
 * Makes the administrator calls for customer service. Searches for responsible users and
 * apartments send a search body, while page and count go into the URL. Listing buildings is a GET,
 * and tasks are created with POST or edited with PUT. The calls are spread across API types: users
 * and buildings go to Associations, apartments to Organization, and tasks to Feedback.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.CustomerService;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.SearchAddress.DTO;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class CustomerServiceAdminApiService : ICustomerServiceAdminApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public CustomerServiceAdminApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }
        
        public Task<TryApiResult<PageableResponse<TaskResponsibleUser>>> GetResponsibleUsers(
            string associationId, string query = null, int page = 0, int count = 20)
        {
            // The query defaults to null and travels in the POST body, not the URL. A null query
            // still sends a search object, while paging stays in the URL, with page 0 and count 20
            // by default.
            var data = new AssociationSearchData {Query = query};

        	string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations,
        		CustomerServiceAdminApiCommand.GetResponsibleUsers, associationId, page, count);

            return _privateRestApiService.TryPostAsync<AssociationSearchData, PageableResponse<TaskResponsibleUser>>(data, url);
        }

        public Task<TryApiResult<AdminBuildingResponse>> GetBuildings(string associationId)
        {
        	string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Associations,
        		CustomerServiceAdminApiCommand.GetBuildings, associationId);

            return _privateRestApiService.TryGetAsync<AdminBuildingResponse>(url);
        }

        public Task<TryApiResult<PageableResponse<FullTaskPropertyData>>> GetApartments(
            string associationId, string query = null, int page = 0, int count = 20)
        {
            var data = new AssociationSearchData {Query = query};

	        // Apartments are looked up under the Organization API type, unlike the other
	        // association-scoped searches here.
	        string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization,
		        CustomerServiceAdminApiCommand.GetApartments, associationId, page, count);

	        return _privateRestApiService.TryPostAsync<AssociationSearchData, PageableResponse<FullTaskPropertyData>>(data, url);
        }

        public Task<TryApiResult<SimpleTask>> CreateTask(TaskCreateEditData taskCreateEditData)
        {
        	// The parameter type is TaskCreateEditData, so an instance of the derived
        	// TaskCreateEditAdminData can also be passed in here.
        	string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceAdminApiCommand.CreateTask);
        	return _privateRestApiService.TryPostAsync<TaskCreateEditData, SimpleTask>(taskCreateEditData, url);
        }

        public Task<TryApiResult<SimpleTask>> EditTask(string taskId, TaskCreateEditData taskCreateEditData)
        {
        	// The task id is in the URL and the full task data is in the PUT body, and the edited
        	// task comes back as a SimpleTask.
        	string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Feedback, CustomerServiceAdminApiCommand.EditTask, taskId);
        	return _privateRestApiService.TryPutAsync<TaskCreateEditData, SimpleTask>(taskCreateEditData, url);
        }
    }
}
