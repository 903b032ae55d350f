/*
 * Declares notification calls, all wrapped in TryApiResult. It gets one notification by id or a
 * page of them, and reads, deletes or reads all with a ResponseStatus result. It also returns
 * apartment approval details and a version history list.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Notifications.API.Interfaces
{
    public interface INotificationsApiService
    {
        Task<TryApiResult<Notification>> GetNotification(string id);

        /// <summary>
        /// The page size is named count here rather than size; omitted values give page 0 of 20.
        /// </summary>
        Task<TryApiResult<PageableResponse<Notification>>> GetNotifications(int page = 0, int count = 20);

        Task<TryApiResult<ResponseStatus>> ReadNotification(string id);

        Task<TryApiResult<ResponseStatus>> DeleteNotification(string id);

        Task<TryApiResult<ResponseStatus>> ReadAllNotifications();

        Task<TryApiResult<UserApartmentAprovalDetails>> GetUserApartmentsApprovalDetails(string userApartmentId);

        Task<TryApiResult<List<Version>>> GetVersionHistory();
    }
}
